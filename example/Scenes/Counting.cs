// Scene "counting": tap the numbers in order.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("counting")]
        static void Counting()
        {
            var canvas = Canvas();
            // The prefab has no parent, handler or label of its own; the Number text added next
            // goes into every copy.
            var prefab = Prefab(Button("NumberButton", null, 0, 0, null, null, 140, 140).gameObject);
            Tmp("Number", prefab.transform, 0, 0, "", 140, 140);
            var container = Ui("Buttons", canvas, 0, 0, 1000, 160);
            container.AddComponent<Row>();
            var game = new GameObject("CountingGame").AddComponent<CountingGame>();
            game.buttonPrefab = prefab;
            game.buttonContainer = container.transform;
            game.countText = Tmp("Count", canvas, 0, 300, "0");
            game.audioSource = game.gameObject.AddComponent<AudioSource>();
            // Names and sounds pair by index: five of each, in the same order.
            game.numberNames = new[] { "Satu", "Dua", "Tiga", "Empat", "Lima" };
            game.numberSounds = new[] { Clip("satu"), Clip("dua"), Clip("tiga"), Clip("empat"), Clip("lima") };
            game.errorSound = Clip("salah");
        }
    }
}
