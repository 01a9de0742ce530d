// Scene "mazetarget": walk the character with the joystick to the safe place (Posko); the river (Sungai) warns.
using System.Collections.Generic;
using Telrotor.MiniGames.MazeSpline;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("mazetarget")]
        static void MazeTarget()
        {
            var canvas = Canvas();
            var bounds = Image("Bounds", canvas, 150, 100, 1300, 600, new Color(0.8f, 1f, 0.8f));
            // Bounds takes no raycasts.
            bounds.raycastTarget = false;
            // The zones and the character are children of Bounds, placed relative to its centre at
            // 150,100: Sungai at -150, Posko at 400, and the character starting at -550.
            var sungai = Image("Sungai", bounds.transform, -150, 0, 140, 140, new Color(0.3f, 0.5f, 1f));
            var posko = Image("Posko", bounds.transform, 400, 0, 140, 140, new Color(1f, 0.8f, 0.3f));
            var game = new GameObject("MazeGame").AddComponent<MazeGameController>();
            game.character = Image("Karakter", bounds.transform, -550, 0, 100, 100).rectTransform;
            game.joystick = Joystick(canvas, -750, -100);
            game.bounds = bounds.rectTransform;
            game.dialogManager = DialogPanel(canvas);
            game.targets = new List<MazeGameController.MazeTarget>
            {
                new MazeGameController.MazeTarget { label = "Sungai", zone = sungai.rectTransform, dialog = Dialog("peringatan", (Bima, "Awas, sungai banjir!")) },
                new MazeGameController.MazeTarget { label = "Posko", zone = posko.rectTransform, isSafe = true, dialog = Dialog("menang", (Tara, "Hore, kita aman di posko!")) },
            };
            var audio = game.gameObject.AddComponent<AudioSource>();
            // Each clip is made once here; the listeners replay those same clips.
            AudioClip salah = Clip("salah"), menang = Clip("menang");
            game.onReachWrong.AddListener(() => audio.PlayOneShot(salah));
            game.onReachSafe.AddListener(() => audio.PlayOneShot(menang));
        }
    }
}
