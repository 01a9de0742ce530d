// Scene "opening": the opening lines type themselves one after another; a click skips; the panel closes at the end.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("opening")]
        static void Opening()
        {
            var canvas = Canvas();
            var panel = Image("OpeningDialog", canvas, 0, -350, 1600, 200, new Color(0, 0, 0, 0.8f));
            var opening = panel.gameObject.AddComponent<OpeningDialog>();
            opening.dialogText = Tmp("DialogText", panel.transform, 0, 0, "", 1500, 160);
            opening.dialogLines = new[] { "Selamat pagi!", "Hari ini kita belajar.", "Ayo mulai!" };
            opening.audioSource = panel.gameObject.AddComponent<AudioSource>();
            opening.typingSound = Clip("ketik", 0.05f);
        }
    }
}
