/*
 * Checks the submit-style puzzle, where pieces stay where they are dropped until Submit is clicked
 * and the result is logged. Positions are compared through the second word of each show line.
 */
using Xunit;

namespace Game.Tests
{
    public class SubmitPuzzleTests : SceneTest
    {
        /// <summary>
        /// Returns the position word after the label; throws if no show line has that label.
        /// </summary>
        static string At(string label) => Line(label).Split(' ')[1];

        [Fact]
        public void CorrectPiecesPassSubmitAndLock()
        {
            Load("submitpuzzle");
            Run("drag Piece1 Slot1");
            Run("drag Piece2 Slot2");
            Assert.Contains("[log] Puzzle is Correct!", Run("click Submit"));
            Assert.NotNull(Line("Correct"));
            Run("drag Piece1 0,0");
            Run("wait 0.5");
            // After a correct submit, a piece dragged away stays on its slot.
            Assert.Equal(At("Slot1"), At("Piece1"));
        }

        [Fact]
        public void EmptySlotMovesNothingWrongPiecesAndKickedOutPiecesGoBack()
        {
            Load("submitpuzzle");
            string start1 = At("Piece1"), start2 = At("Piece2");
            Run("drag Piece1 Slot2");
            // With a slot empty, Submit logs a message, leaves Piece1 on Slot2, and an Incorrect
            // object is shown.
            Assert.Contains("[log] Not all slots are filled!", Run("click Submit"));
            Run("wait 0.5");
            Assert.Equal(At("Slot2"), At("Piece1"));
            Assert.NotNull(Line("Incorrect"));

            Run("drag Piece2 Slot1");
            // With both slots filled wrongly, both pieces go back to their own start positions.
            Assert.Contains("[log] Puzzle is Incorrect!", Run("click Submit"));
            Run("wait 0.5");
            Assert.Equal(start1, At("Piece1"));
            Assert.Equal(start2, At("Piece2"));

            Run("drag Piece1 Slot1");
            // Dropping Piece2 80 px right of Slot1 still lands it on Slot1 and sends Piece1 back
            // to its start, so Slot2 is empty again.
            Run("drag Piece2 Slot1+80,0");
            Run("wait 0.5");
            Assert.Equal(start1, At("Piece1"));
            Assert.Equal(At("Slot1"), At("Piece2"));
            Assert.Contains("Not all slots are filled!", Run("click Submit"));
        }
    }
}
