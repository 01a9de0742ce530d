/*
 * Plays the "multiflood" scene: a player count is picked, each player plays a flood round in a
 * separate play field, and a results screen lists one row per player. MainLagi goes back to
 * picking a count.
 */
using Example;
using Xunit;

namespace Game.Tests
{
    public class MultiFloodTests : SceneTest
    {
        [Fact]
        public void TwoPlayersPlaySideBySideThenSeeTheirScores()
        {
            Load("multiflood");
            Run("click Mulai2");
            // With two players the areas sit side by side at x 480 and 1440, and no third one
            // exists.
            Assert.StartsWith("Pemain1 @480,540", Line("Pemain1"));
            Assert.StartsWith("Pemain2 @1440,540", Line("Pemain2"));
            Assert.Null(Line("Pemain3"));
            Run("wait 2");
            // One trash tap in the field listed as PlayField#1 later shows as a score of 1 for
            // player one and 0 for player two.
            FloodTests.Tap(FloodTests.Items(true, "PlayField#1")[0]);
            Run("wait 8.5");
            // The results screen is not up at 10.5 s after the start but is up by 11.3 s.
            Assert.Null(Line("Hasil"));
            Run("wait 0.8");
            Assert.Contains("\"1\"", Line("Skor1"));
            Assert.Contains("\"0\"", Line("Skor2"));
            Assert.Null(Line("Baris3"));
            Run("click MainLagi");
            Assert.NotNull(Line("PilihJumlah"));
            Assert.Null(Line("Hasil"));
        }

        [Fact]
        public void APlayerWhoPlayedBeforeStartsAndEndsANewRound()
        {
            Load("multiflood");
            Run("click Mulai2");
            Run("wait 11.5");
            Run("click MainLagi");
            Run("click Mulai1");
            // A new one-player round starts with the timer at 10 and a slider that cannot be used.
            // Within 10 s it ends by win or loss, and the results show a single row.
            Assert.Contains("\"10\"", Line("Timer"));
            Assert.Contains("interactable=off", Line("FloodSlider"));
            var log = Run("wait 10");
            Assert.Matches("onWin|onLose", log);
            Run("wait 1.3");
            Assert.NotNull(Line("Skor1"));
            Assert.Null(Line("Baris2"));
        }
    }
}
