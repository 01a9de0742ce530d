// Scene "video": a clip played with controls, back to the menu at its end, the menu music faded meanwhile.
using System.Globalization;
using Telrotor.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the player object first, then the canvas, whose VideoPlayerUI is handed that same
        /// controller and every control it uses.
        /// </summary>
        [Scene("video")]
        static void Video()
        {
            Runner.AddDescriber(VideoWords);
            var player = new GameObject("VideoPlayer").AddComponent<VideoPlayerController>();
            player.videoClip = VideoClip.Create("video", 5, 30);
            player.autoPlay = true;
            var end = player.gameObject.AddComponent<VideoEndLoadScene>();
            // Reads the VideoPlayer from the controller's own object, so the end-of-clip loader
            // watches the very player that plays the clip.
            end.videoPlayer = player.GetComponent<VideoPlayer>();
            end.nextSceneName = "MainMenu";
            new GameObject("MusikLoading").AddComponent<MusikLoading>();

            var canvas = Canvas();
            var panel = Image("VideoPanel", canvas, 0, 0, 1600, 1000, new Color(0.1f, 0.1f, 0.1f));
            var ui = panel.gameObject.AddComponent<VideoPlayerUI>();
            ui.controller = player;
            ui.videoPanelRoot = panel.gameObject;
            Ui("Screen", panel.transform, 0, 80, 1280, 720).AddComponent<RawImage>();
            // Positions are offsets within the 1600 by 1000 panel. The play, stop, mute and volume
            // controls share one row at -420, the seek bar and time labels sit just above it at
            // -340, and the close button is near the top right corner.
            ui.playPauseButton = Button("PlayPause", panel.transform, -700, -420, null, null, 80, 80);
            // Both icons share the same centre and size inside the button, so they lie on top of
            // each other.
            ui.iconPlay = Image("IconPlay", ui.playPauseButton.transform, 0, 0, 40, 40).gameObject;
            ui.iconPause = Image("IconPause", ui.playPauseButton.transform, 0, 0, 40, 40).gameObject;
            ui.stopButton = Button("Stop", panel.transform, -600, -420, null, "Stop", 80, 80);
            ui.muteButton = Button("Mute", panel.transform, 400, -420, null, null, 80, 80);
            ui.iconMuted = Image("IconMuted", ui.muteButton.transform, 0, 0, 40, 40).gameObject;
            ui.iconUnmuted = Image("IconUnmuted", ui.muteButton.transform, 0, 0, 40, 40).gameObject;
            ui.volumeSlider = Slider("Volume", panel.transform, 600, -420, 200, 30);
            ui.closeButton = Button("Close", panel.transform, 740, 450, null, "X", 60, 60);
            ui.seekBar = Slider("SeekBar", panel.transform, 0, -340, 1200, 30);
            ui.currentTimeLabel = Tmp("CurrentTime", panel.transform, -720, -340, "00:00", 120, 40);
            ui.totalTimeLabel = Tmp("TotalTime", panel.transform, 720, -340, "00:00", 120, 40);
        }

        /// <summary>
        /// Gives null for any object without a VideoPlayer. Otherwise it joins the clip's name (or
        /// the URL when there is no clip), the time and length, the play state, and the volume and
        /// mute flag of audio track 0.
        /// </summary>
        static string VideoWords(GameObject go)
        {
            var vp = go.GetComponent<VideoPlayer>();
            if (vp == null) return null;
            var inv = CultureInfo.InvariantCulture;
            // Invariant culture keeps the dot as the separator. The state is "playing" first, else
            // "paused" once prepared, else "preparing". For example, with time 1.5, length 5,
            // playing, volume 1 and unmuted, the text ends "time=1.50/5 playing volume=1".
            return "video=" + (vp.clip != null ? vp.clip.name : vp.url) + " time=" + vp.time.ToString("0.00", inv)
                + "/" + vp.length.ToString("0.##", inv) + (vp.isPlaying ? " playing" : vp.isPrepared ? " paused" : " preparing")
                + " volume=" + vp.GetDirectAudioVolume(0).ToString("0.##", inv) + (vp.GetDirectAudioMute(0) ? " muted" : "");
        }
    }
}
