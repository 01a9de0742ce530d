/*
 * Drives the puzzle scene through text commands: pieces are dragged onto slots, and results come
 * from printed output and from each object's show line, where the second space-separated word is
 * the position.
 */
using Xunit;

namespace Game.Tests
{
    public class PuzzleTests : SceneTest
    {
        /// <summary>
        /// Returns the position word after the label, so two objects on the same spot compare
        /// equal; a missing label makes Line return null and this throws.
        /// </summary>
        static string At(string label) => Line(label).Split(' ')[1];

        [Fact]
        public void PiecesOnTheirSlotsCompleteThePuzzle()
        {
            Load("puzzle");
            Run("drag Piece1 Slot1");
            // With two of three pieces placed nothing reports completion, and no Complete object
            // is shown yet.
            Assert.DoesNotContain("Complete", Run("drag Piece2 Slot2"));
            Assert.Null(Line("Complete"));
            Assert.Contains("[log] Puzzle is Complete!", Run("drag Piece3 Slot3"));
            Assert.NotNull(Line("Complete"));
        }

        [Fact]
        public void WrongSlotOrNoSlotSendsThePieceBackAndItsOwnSlotLocksIt()
        {
            Load("puzzle");
            string start = At("Piece1");
            // A wrong slot plays no sound, and half a second later the piece is back at its start.
            Assert.DoesNotContain("[sound]", Run("drag Piece1 Slot2"));
            Run("wait 0.5");
            Assert.Equal(start, At("Piece1"));
            Run("drag Piece1 0,0");
            Run("wait 0.5");
            Assert.Equal(start, At("Piece1"));
            Assert.Contains("[sound] pas", Run("drag Piece1 Slot1"));
            // After its own slot has taken it, a drag away leaves the piece on that slot.
            Run("drag Piece1 0,0");
            Run("wait 0.5");
            Assert.Equal(At("Slot1"), At("Piece1"));
        }
    }
}
