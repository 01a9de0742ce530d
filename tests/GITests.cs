/*
 * Drags the four foods of the "gi" scene into LowGI and HighGI and clicks Submit. It checks where
 * each item ends up, the success event and the feedback popup. Item finds the listing label of the
 * DraggableFoodItem with a given itemName, and ParentOf reads the name of that object's parent.
 * Drags and checks therefore follow food names, whatever labels the listing uses.
 */
using System.Linq;
using Example;
using Telrotor.MiniGames.GIClassification;
using Xunit;

namespace Game.Tests
{
    public class GITests : SceneTest
    {
        /// <summary>The show name of the food item that shows this name.</summary>
        static string Item(string food) =>
            Runner.Listing().First(e => e.go.GetComponent<DraggableFoodItem>()?.ItemData.itemName == food).label;

        static string ParentOf(string food) => Runner.Find(Item(food)).transform.parent.name;

        [Fact]
        public void FoodsSortedRightRaiseSuccess()
        {
            Load("gi");
            // All four items start under Items.
            Assert.Equal(4, Runner.Find("Items").transform.childCount);
            Run($"drag {Item("Apel")} LowGI");
            Assert.Equal("LowGI", ParentOf("Apel"));
            Run($"drag {Item("Kacang")} LowGI");
            Run($"drag {Item("Nasi Putih")} HighGI");
            Run($"drag {Item("Roti Putih")} HighGI");
            // With every food sorted right, Submit raises the event and no feedback popup remains.
            Assert.Contains("[event] MiniGameSuccess GIMiniGame", Run("click Submit"));
            Assert.Null(Line("FeedbackPopup"));
        }

        [Fact]
        public void SubmitReturnsWrongFoodsAndNextStepsThroughTheMistakes()
        {
            Load("gi");
            Run($"drag {Item("Apel")} HighGI");
            Run($"drag {Item("Kacang")} LowGI");
            Run($"drag {Item("Nasi Putih")} LowGI");
            Run($"drag {Item("Roti Putih")} HighGI");
            // With two foods misplaced, Submit raises no event. Only the wrong ones go back under
            // Items; the correct ones stay where they were dropped.
            Assert.DoesNotContain("[event]", Run("click Submit"));
            Assert.Equal("Items", ParentOf("Apel"));
            Assert.Equal("Items", ParentOf("Nasi Putih"));
            Assert.Equal("LowGI", ParentOf("Kacang"));
            Assert.Equal("HighGI", ParentOf("Roti Putih"));

            // The mistakes are taken in allGameItems order, and the popup is expected to step
            // through them in that order, one per NextButton click.
            var mistakes = Get<GIMiniGameController>("GIMiniGame").allGameItems
                .Where(d => d.itemName == "Apel" || d.itemName == "Nasi Putih").ToList();
            foreach (var m in mistakes)
            {
                // The note names the category the food belongs in, not the one it was dropped in.
                // The \n pairs in the expected text are the newlines as the listing prints them.
                string where = m.correctCategory == GICategory.LowGI ? "Rendah" : "Tinggi";
                Assert.Contains($"\"Ayuk coba lagi, kamu dapat menaruh {m.itemName} di indeks glikemik {where}!\\n\\n{m.educationalNote}\"", Line("Note"));
                Assert.Contains($"\"{m.itemName}\"", Line("ItemName"));
                Assert.Same(m.itemImage, Get<UnityEngine.UI.Image>("ItemImage").sprite);
                Run("click NextButton");
            }
            Assert.Null(Line("FeedbackPopup"));
        }
    }
}
