/*
 * Checks the YouTube player controller, which turns a video address or a bare ID into a printed
 * watch URL with a start-time parameter. The tests count OnVideoOpened firings to show that input
 * without a parsable ID opens nothing.
 */
using Telrotor.Utilities;
using Xunit;

namespace Game.Tests
{
    public class YouTubeTests : SceneTest
    {
        /// <summary>
        /// Expected prefix of the printed line; each check appends the start parameter and the
        /// newline.
        /// </summary>
        const string Watch = "[url] https://www.youtube.com/watch?v=Xy3_kL9-mQ0";

        [Fact]
        public void DefaultVideoOpensAtItsStartAndCloses()
        {
            Load("youtube");
            // The default start is 15 s, so &t=15 follows the ID.
            Assert.Contains(Watch + "&t=15\n", Run("click PlayButton"));
            Assert.Contains("\"Video dibuka\"", Line("Status"));
            Run("click CloseButton");
            Assert.Contains("\"Video ditutup\"", Line("Status"));
        }

        [Fact]
        public void EachAddressFormGivesTheIdAndBadInputOpensNothing()
        {
            Load("youtube");
            var player = Get<YouTubePlayerController>("YouTubePlayer");
            int opened = 0;
            player.OnVideoOpened.AddListener(() => opened++);
            // Five forms give the same ID: a bare ID, a watch query with v after other parameters,
            // a short link with a query, an embed path and a shorts path. The input's own t=5 is
            // ignored in favour of the controller's start of 15.
            foreach (var input in new[] { "Xy3_kL9-mQ0", "https://www.youtube.com/watch?list=a&v=Xy3_kL9-mQ0&t=5",
                "https://youtu.be/Xy3_kL9-mQ0?si=b", "https://www.youtube.com/embed/Xy3_kL9-mQ0", "https://www.youtube.com/shorts/Xy3_kL9-mQ0" })
                Assert.Contains(Watch + "&t=15\n", Run("call YouTubePlayer Play " + input));
            // An address without an ID logs a warning and prints no URL. OnVideoOpened does not
            // fire, so the count stays at 5.
            var output = Run("call YouTubePlayer Play https://example.com/video");
            Assert.Contains("[warning] [YouTubePlayerController] Could not parse a video ID from: https://example.com/video", output);
            Assert.DoesNotContain("[url]", output);
            Assert.Equal(5, opened);
            // A start of 0 drops the t parameter entirely.
            player.startAtSeconds = 0;
            Assert.Contains(Watch + "\n", Run("call YouTubePlayer Play Xy3_kL9-mQ0"));
        }
    }
}
