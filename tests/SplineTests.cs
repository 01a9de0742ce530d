/*
 * Moves the character along the L-shaped path with key axes held across waits. Printed event and
 * sound lines are counted with regular expressions, so a success that fires more than once fails
 * the test.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class SplineTests : SceneTest
    {
        [Fact]
        public void KeysAlongTheLShapedPathReachItsEndOnce()
        {
            Load("spline");
            Assert.Equal("Karakter @560,340", Line("Karakter"));
            // Holding right for three seconds brings the character to the corner at 1260,345.
            Run("keys 1 0");
            Run("wait 3");
            Assert.Equal("Karakter @1260,345", Line("Karakter"));
            Run("keys 0 1");
            // The output of both waits is joined, so a success repeated in the later second is
            // still counted.
            var end = Run("wait 2") + Run("wait 1");
            Assert.Single(Regex.Matches(end, @"\[event\] MiniGameSuccess MazeSpline"));
            Assert.Single(Regex.Matches(end, @"\[sound\] menang"));
            Assert.Equal("Karakter @1260,835", Line("Karakter"));
        }

        [Fact]
        public void AcrossStandsAgainstGoesBackAndResetReturnsToStartDistance()
        {
            Load("spline");
            // Input that is mostly vertical (0.1 right, 1 up) leaves the character at its start on
            // the horizontal first leg.
            Run("keys 0.1 1");
            Run("wait 1");
            Assert.Equal("Karakter @560,340", Line("Karakter"));
            Run("keys -1 0");
            Run("wait 1");
            // One second left ends at 460,340 with scale=-1. The next second right ends at
            // 760,340.
            Assert.Equal("Karakter @460,340 scale=-1", Line("Karakter"));
            Run("keys 1 0");
            Run("wait 1");
            Assert.Equal("Karakter @760,340", Line("Karakter"));
            Run("keys 0 0");
            // Clicking Ulang puts the character back at 560,340 at once, with no wait.
            Run("click Ulang");
            Assert.Equal("Karakter @560,340", Line("Karakter"));
        }
    }
}
