// Scene "ikuti": follow the officer's lit footprints across the ground to the safe place.
using Telrotor.Events;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("ikuti")]
        static void Ikuti()
        {
            var canvas = Canvas();
            var game = new GameObject("IkutiPetugasManager").AddComponent<IkutiPetugasManager>();
            // The ground covers the screen and is created before the footprints, so they sit above
            // it and take taps on them; a tap anywhere else reaches AreaKeluarJalur.
            var tanah = Image("Tanah", canvas, 0, 0, 1920, 1080, new Color(0.6f, 0.8f, 0.4f)).gameObject.AddComponent<AreaKeluarJalur>();
            tanah.manager = game;
            game.jejak = new FootprintStep[5];
            for (int i = 0; i < 5; i++)
            {
                // x runs -700, -400, -100, 200, 500; y alternates 0 and 120.
                game.jejak[i] = Image("Jejak" + (i + 1), canvas, -700 + i * 300, i % 2 == 0 ? 0 : 120, 120, 120).gameObject.AddComponent<FootprintStep>();
                game.jejak[i].gameObject.SetActive(i == 0); // the steps still to come are saved hidden
            }
            game.tempatAman = Image("TempatAman", canvas, 760, 330, 240, 200, new Color(0.9f, 0.6f, 0.2f)).gameObject;
            Button("Ulangi", canvas, -820, 470, game.UlangiDariAwal, "Ulangi");
            game.dialogManager = DialogPanel(canvas);
            game.dialogIntro = Dialog("intro", (Bima, "Ikuti jejak kakiku, ya!"), (Tara, "Baik, Pak!"));
            game.dialogBenar = Dialog("benar", (Bima, "Hebat, terus!"));
            game.dialogKeluarJalur = Dialog("keluar", (Bima, "Sentuh jejak yang menyala."));
            game.audioSource = game.gameObject.AddComponent<AudioSource>();
            game.suaraLangkah = Clip("langkah", 0.3f);
            game.suaraSelesai = Clip("sampai");
            // Runner prints this as "[event] MiniGameSuccess ikuti".
            game.OnSelesai.AddListener(() => GameEventManager.TriggerMiniGameSuccess("ikuti"));
        }
    }
}
