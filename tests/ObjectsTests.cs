/*
 * Checks two ways of stepping through the objects in the "objects" scene. Manager wraps around
 * from first to last and back. Activator stops at the last object and refuses an index out of
 * range, each time with a log message, while the object shown stays the same.
 */
using Xunit;

namespace Game.Tests
{
    public class ObjectsTests : SceneTest
    {
        [Fact]
        public void ManagerLoopsAndActivatorStopsAtTheEnds()
        {
            Load("objects");
            // Prev on the first object wraps around to Cangkir, and Next wraps back to Apel.
            Run("click ManagerPrev");
            Assert.NotNull(Line("Cangkir"));
            Run("click ManagerNext");
            Assert.NotNull(Line("Apel"));
            Assert.Null(Line("Cangkir"));

            Run("click ActivatorNext");
            Run("click ActivatorNext");
            // Two Next clicks reach the last object; a third only logs.
            Assert.Contains("Already at the last object.", Run("click ActivatorNext"));
            Assert.NotNull(Line("Ikan"));
            Assert.Contains("Index 7 is out of range.", Run("call Activator GoTo 7"));
            Assert.NotNull(Line("Ikan"));
        }
    }
}
