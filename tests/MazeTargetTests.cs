/*
 * Holds the joystick right in the "mazetarget" scene and expects a warning at the river, then one
 * win at the post. It also checks how often the warning repeats while the character stays at the
 * river.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class MazeTargetTests : SceneTest
    {
        [Fact]
        public void WalkingPastTheRiverToThePostWarnsThenWinsAndStops()
        {
            Load("mazetarget");
            Run("press Joystick+75,0");
            Assert.Contains("[sound] salah", Run("wait 1"));
            Assert.Contains("\"Bima\"", Line("NameText"));
            var won = Run("wait 2");
            // Within these 2 s there is exactly one success event and one win sound.
            Assert.Single(Regex.Matches(won, @"\[event\] MiniGameSuccess MazeSafePlace"));
            Assert.Single(Regex.Matches(won, @"\[sound\] menang"));
            Assert.Contains("\"Tara\"", Line("NameText"));
            var at = Line("Karakter");
            // After the win no bracketed log lines appear, and the character stays put although
            // the joystick is still held.
            Assert.DoesNotContain("[", Run("wait 1"));
            Assert.Equal(at, Line("Karakter"));
        }

        [Fact]
        public void StayingAtTheRiverWarnsAgainOnlyAfterTheCooldown()
        {
            Load("mazetarget");
            Run("press Joystick+75,0");
            Assert.Contains("[sound] salah", Run("wait 1"));
            Run("release");
            // After release no warning comes for 1.2 s, then exactly one in the following 0.5 s.
            Assert.DoesNotContain("salah", Run("wait 1.2"));
            Assert.Single(Regex.Matches(Run("wait 0.5"), "salah"));
        }
    }
}
