/*
 * Draws lines from starts to goals in the "maze" scene with drag and press-and-move commands. It
 * checks locked starts, lives, popups, sounds and the number of Segment objects. Segments counts
 * listing lines whose trimmed text starts with Segment; a full start-to-goal line here has 9.
 */
using System.Linq;
using Example;
using Xunit;

namespace Game.Tests
{
    public class MazeTests : SceneTest
    {
        static int Segments() => Runner.Show().Split('\n').Count(l => l.Trim().StartsWith("Segment"));

        [Fact]
        public void DrawingEachStartToItsGoalWins()
        {
            Load("maze");
            Assert.Contains("[sound] lanjut", Run("drag StartA GoalA"));
            // A correct line locks its start, and no popup shows until both lines are done.
            Assert.Contains("locked", Line("StartA"));
            Assert.Null(Line("PopUpBenar(Clone)"));
            Assert.Contains("[sound] menang", Run("drag StartB GoalB"));
            Run("wait 1.5");
            Assert.NotNull(Line("PopUpBenar(Clone)"));
            // 1.5 s after the second line the PopUpBenar popup shows, and both lines stay: 2 × 9 =
            // 18 segments.
            Assert.Equal(18, Segments());
        }

        [Fact]
        public void WrongGoalsCostLivesUntilGameOverAndRestartGivesThemBack()
        {
            Load("maze");
            Run("drag StartA GoalB");
            // A wrong goal shows the wrong popup and drops lives from 3 to 2.
            Assert.NotNull(Line("PopUpSalah(Clone)"));
            Assert.Contains("lives=2/3", Line("MazeGameManager"));
            // The wrong line keeps its 9 segments at 0.9 s and is gone by 1.1 s.
            Run("wait 0.9");
            Assert.Equal(9, Segments());
            Run("wait 0.2");
            Assert.Equal(0, Segments());

            Run("drag StartA GoalB");
            // The third wrong goal brings lives to 0, plays kalah and replaces the wrong popup
            // with the lose popup.
            Assert.Contains("[sound] kalah", Run("drag StartA GoalB"));
            Assert.NotNull(Line("PopUpLose(Clone)"));
            Assert.Null(Line("PopUpSalah(Clone)"));
            // After game over a correct line locks nothing.
            Run("drag StartB GoalB");
            Run("wait 1");
            Assert.DoesNotContain("locked", Line("StartB"));
            Assert.NotNull(Line("PopUpLose(Clone)"));
            Assert.Contains("lives=0/3", Line("MazeGameManager"));

            // Restart hides the lose popup, restores three lives, and a correct line plays lanjut
            // again.
            Run("click RestartButton");
            Assert.Null(Line("PopUpLose(Clone)"));
            Assert.Contains("lives=3/3", Line("MazeGameManager"));
            Assert.Contains("[sound] lanjut", Run("drag StartB GoalB"));
        }

        [Fact]
        public void ALineDrawnAgainRightAfterAWrongGoalStays()
        {
            Load("maze");
            Run("drag StartA GoalB");
            Run("wait 0.5");
            // A new line starts 0.5 s after the wrong one. At 1.2 s, past the point where wrong
            // lines are removed, it must still exist with its single segment.
            Run("press StartA");
            Run("move StartA+40,0");
            Run("wait 0.7");
            Run("move StartA+80,0");
            Assert.NotNull(Line("MazeLine(Clone)"));
            Assert.Equal(1, Segments());
        }

        [Fact]
        public void AWallRemovesTheLineWithTheLosePopupAndRestartClearsLockedLines()
        {
            Load("maze");
            Run("drag StartA GoalA");
            Run("press StartB");
            Run("move StartB+40,0");
            // Touching Wall1 while drawing shows the lose popup but keeps three lives. 0.3 s after
            // release the second line is gone and only the first line's 9 segments remain.
            Run("move Wall1");
            Assert.NotNull(Line("PopUpLose(Clone)"));
            Run("move Wall1+200,0");
            Run("release");
            Assert.Contains("lives=3/3", Line("MazeGameManager"));
            Run("wait 0.3");
            Assert.Null(Line("MazeLine(Clone)#2"));
            Assert.Equal(9, Segments());

            // Restart removes every line, including the locked one, and unlocks StartA.
            Run("click RestartButton");
            Assert.Null(Line("MazeLine(Clone)"));
            Assert.DoesNotContain("locked", Line("StartA"));
            Assert.Null(Line("PopUpLose(Clone)"));
        }
    }
}
