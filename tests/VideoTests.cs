/*
 * Drives the video scene's controls by clicking and waiting. Player state (time, pause, volume,
 * mute) is read from the VideoPlayer show line and labels from text lines. The controller's
 * progress and finished events are also hooked directly. The last test goes through the loading
 * scene to check that menu music is silenced while the video plays and restored when it ends.
 */
using Example;
using Ricimi;
using Telrotor.Utilities;
using UnityEngine.Video;
using Xunit;

namespace Game.Tests
{
    public class VideoTests : SceneTest
    {
        [Fact]
        public void ClipPlaysWithTimeLabelsAndControls()
        {
            Load("video");
            Run("wait 1.5");
            // After 1.5 s of a 5 s clip, the label shows 00:01 and the seek bar 0.3, since 1.5 / 5
            // = 0.3.
            Assert.Contains("\"00:01\"", Line("CurrentTime"));
            Assert.Contains("\"00:05\"", Line("TotalTime"));
            Assert.Contains("value=0.3", Line("SeekBar"));
            Assert.NotNull(Line("IconPause"));
            Run("click PlayPause");
            Assert.Null(Line("IconPause"));
            Assert.NotNull(Line("IconPlay"));
            // A click 300 px to the right of the seek bar seeks to 3.73 s of 5, and the player
            // stays paused.
            Run("click SeekBar+300,0");
            Assert.Contains("time=3.73/5 paused", Line("VideoPlayer"));
            Run("click Stop");
            Assert.Contains("\"00:00\"", Line("CurrentTime"));
            // A click left of the volume control sets 0.25. Mute keeps that value and adds the
            // muted flag.
            Run("click Volume+-50,0");
            Run("click Mute");
            Assert.Contains("time=0.00/5 paused volume=0.25 muted", Line("VideoPlayer"));
            Assert.NotNull(Line("IconMuted"));
            // Play is pressed again, so the later paused state comes from Close.
            Run("click PlayPause");
            Run("click Close");
            Assert.Null(Line("VideoPanel"));
            Assert.Contains("time=0.00/5 paused", Line("VideoPlayer"));
            // LoadUrl prints the preparing line at once, and the ready line with a 0.0 s duration
            // follows after a short wait.
            Assert.Contains("Preparing URL: https://example.com/a.mp4", Run("call VideoPlayer LoadUrl https://example.com/a.mp4"));
            Assert.Contains("Ready: https://example.com/a.mp4  Duration: 0.0s", Run("wait 0.02"));
        }

        [Fact]
        public void PlayPressedWhileAClipPreparesStartsItOnceReady()
        {
            Load("video");
            var player = Get<VideoPlayerController>("VideoPlayer");
            // With autoPlay off, a Play call made while the clip is still preparing is kept. After
            // half a second the clip is playing at about 0.4 s.
            player.autoPlay = false;
            player.LoadClip(VideoClip.Create("b", 5, 30));
            player.Play();
            Run("wait 0.5");
            Assert.Contains("video=b time=0.4", Line("VideoPlayer"));
        }

        [Fact]
        public void MenuMusicIsSilentDuringTheVideoAndTheEndReturnsToTheMenu()
        {
            Load("loading");
            Run("wait 2.5");
            // Music is set to 0.8 so the restored volume can be told apart.
            Get<BackgroundMusic>("BackgroundMusic").SetVolume(0.8f);
            Run("call LoadingScreenManager LoadSceneByName video");
            Assert.Contains("[scene] video", Run("wait 2.7"));
            // During the video the music keeps playing at volume 0.
            Assert.EndsWith("playing volume=0", Line("BackgroundMusic"));
            var player = Get<VideoPlayerController>("VideoPlayer");
            float progress = 0;
            bool finished = false;
            player.OnProgressChanged.AddListener(p => progress = p);
            player.OnVideoFinished.AddListener(() => finished = true);
            // The 5 s clip ends within this wait: finished fires, the last progress is exactly 1,
            // MainMenu loads and the volume returns to 0.8.
            var output = Run("wait 5");
            Assert.True(finished);
            Assert.Equal(1f, progress);
            Assert.Contains("[scene] MainMenu", output);
            Assert.EndsWith("playing volume=0.8", Line("BackgroundMusic"));
        }
    }
}
