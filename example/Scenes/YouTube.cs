// Scene "youtube": open a YouTube video by its ID or address.
using Telrotor.Utilities;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("youtube")]
        static void YouTube()
        {
            var canvas = Canvas();
            var player = Ui("YouTubePlayer", canvas, 0, 200, 600, 100).AddComponent<YouTubePlayerController>();
            player.defaultVideoUrl = "https://youtu.be/Xy3_kL9-mQ0";
            player.startAtSeconds = 15;
            var status = Tmp("Status", canvas, 0, 0, "");
            // Both listeners write the same Status label, so it shows whichever of the two events
            // came last.
            player.OnVideoOpened.AddListener(() => status.text = "Video dibuka");
            player.OnVideoClosed.AddListener(() => status.text = "Video ditutup");
            // The two buttons call the controller's methods directly and sit left and right of
            // centre below the label.
            Button("PlayButton", canvas, -150, -200, player.PlayDefault, "Putar");
            Button("CloseButton", canvas, 150, -200, player.Close, "Tutup");
        }
    }
}
