/*
 * Steers the character through a branching spline network with joystick presses and moves held
 * across timed waits. It checks the position from the character's show line and looks for the
 * success event printed when the goal is reached.
 */
using Xunit;

namespace Game.Tests
{
    public class SplineNetTests : SceneTest
    {
        [Fact]
        public void PushingUpRightTurnsUpAtTheJunctionToTheGoal()
        {
            Load("splinenet");
            // An offset of 53,53 is a diagonal about 75 px long (√(53²+53²) ≈ 74.95), matching the
            // straight pushes of 75.
            Run("press Joystick+53,53");
            Assert.DoesNotContain("[event]", Run("wait 2"));
            // Two seconds in, the character is still on the horizontal leg and no event has fired.
            Assert.Equal("Karakter @788,540", Line("Karakter"));
            Assert.Contains("[event] MiniGameSuccess MazeSpline", Run("wait 3"));
            Assert.Equal("Karakter @960,833", Line("Karakter"));
        }

        [Fact]
        public void TheJunctionTakesTheBestMatchingBranchOrNone()
        {
            Load("splinenet");
            Run("press Joystick+75,0");
            Run("wait 3");
            // A straight push right stops at 960,540 and goes no further.
            Assert.Equal("Karakter @960,540", Line("Karakter"));
            Run("move Joystick+-75,0");
            Run("wait 0.5");
            // Moving left shows as scale=-1 in the show line.
            Assert.Equal("Karakter @805,540 scale=-1", Line("Karakter"));
            // A down-right diagonal takes the branch that ends at 960,374.
            Run("move Joystick+53,-53");
            Run("wait 1.5");
            Assert.Equal("Karakter @960,374", Line("Karakter"));
            Run("move Joystick+0,75");
            // Pushing up from there moves the character to 960,675 with no success event.
            Assert.DoesNotContain("[event]", Run("wait 1"));
            Assert.Equal("Karakter @960,675", Line("Karakter"));
        }
    }
}
