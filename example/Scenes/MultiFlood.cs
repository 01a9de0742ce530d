// Scene "multiflood": 1–4 players play the flood clean-up side by side, then see their scores and may play again.
using Telrotor.MiniGames.FloodCleanup;
using UnityEngine;
using UnityEngine.Events;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("multiflood")]
        static void MultiFlood()
        {
            var canvas = Canvas();
            var manager = Stretch("Multiplayer", canvas).AddComponent<MultiplayerFloodManager>();
            for (int i = 0; i < 4; i++)
            {
                manager.pemain[i] = FloodGame(Stretch("Pemain" + (i + 1), canvas), 10f, 0.5f);
                manager.panelPemain[i] = (RectTransform)manager.pemain[i].transform;
            }

            var choose = Image("PilihJumlah", canvas, 0, 0, 800, 300);
            Tmp("Judul", choose.transform, 0, 90, "Berapa pemain?", 400);
            var starts = new UnityAction[] { manager.Mulai1Pemain, manager.Mulai2Pemain, manager.Mulai3Pemain, manager.Mulai4Pemain };
            for (int i = 0; i < 4; i++)
                Button("Mulai" + (i + 1), choose.transform, -270 + 180 * i, -40, starts[i], (i + 1) + " Pemain");
            manager.panelPilihJumlah = choose.gameObject;

            var results = Image("Hasil", canvas, 0, 0, 600, 560);
            for (int i = 0; i < 4; i++)
            {
                var row = Ui("Baris" + (i + 1), results.transform, 0, 190 - 90 * i, 500, 80);
                Tmp("Nama", row.transform, -100, 0, "Pemain " + (i + 1), 200);
                manager.teksSkorHasil[i] = Tmp("Skor" + (i + 1), row.transform, 150, 0, "", 100);
                manager.barisHasil[i] = row;
            }
            Button("MainLagi", results.transform, 0, -220, manager.MainLagi, "Main Lagi");
            manager.panelHasil = results.gameObject;
        }
    }
}
