// Scene "dialog": typed dialog with speakers, tap to advance, and a question pause with a Lanjut button.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("dialog")]
        static void DialogScene()
        {
            var canvas = Canvas();
            var selesai = Tmp("Selesai", canvas, 0, 200, "Dialog selesai!");
            // Selesai starts hidden and is shown only when the dialog completes.
            selesai.gameObject.SetActive(false);
            var manager = DialogPanel(canvas);
            var jeda = Image("PanelJeda", manager.transform, 0, -200, 400, 120, new Color(0.2f, 0.2f, 0.2f, 0.9f));
            // Lanjut calls the manager's LanjutkanSetelahJeda.
            Button("Lanjut", jeda.transform, 0, 0, manager.LanjutkanSetelahJeda, "Lanjut");
            manager.panelJeda = jeda.gameObject;
            var data = Dialog("perkenalan", (Bima, "Halo, aku Bima!"), (Tara, "Kamu suka apa?"), (Bima, "Ayo kita main!"));
            // The second line, "Kamu suka apa?", is the one marked for the question pause.
            data.lines[1].jedaTanyaJawab = true;
            manager.dialogData = data;
            manager.playOnStart = true;
            manager.onDialogComplete.AddListener(() => selesai.gameObject.SetActive(true));
        }
    }
}
