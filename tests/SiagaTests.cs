/*
 * Plays the siaga scene by tapping SiagaBagItem objects, split by their data's important flag.
 * Progress, reaction and name texts are read from show lines. Placement is checked through parent,
 * scale and screen centre after timed waits, since items move into the bag or bounce back over
 * time.
 */
using System.Linq;
using Example;
using Telrotor.MiniGames.SiagaBag;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SiagaTests : SceneTest
    {
        /// <summary>
        /// Collects the SiagaBagItem components under the named parent whose Data.isImportant
        /// matches the argument, as a snapshot taken at call time.
        /// </summary>
        static SiagaBagItem[] Items(bool important, string parent = "PlayField") =>
            Runner.Find(parent).GetComponentsInChildren<SiagaBagItem>().Where(i => i.Data.isImportant == important).ToArray();

        [Fact]
        public void TheFourImportantItemsFillTheBagAndWin()
        {
            Load("siaga");
            // Three important items are tapped first, then a wait lets them move into the bag.
            foreach (var item in Items(true).Take(3)) FloodTests.Tap(item);
            Run("wait 0.5");
            // Once the first three have left PlayField, index 0 picks an important item not yet
            // tapped, and this tap brings progress to 4/4.
            var log = FloodTests.Tap(Items(true)[0]);
            Assert.Contains("\"4/4\"", Line("Progress"));
            Assert.DoesNotContain("onComplete", log);
            // The fourth tap fills the counter, but onComplete is logged only during the following
            // wait.
            Assert.Contains("[log] onComplete", Run("wait 0.5"));
            Assert.Contains("\"Bima\"", Line("NameText"));
            var wrong = Items(false)[0];
            string text = Line("ReactionText");
            // After the win, tapping a wrong item changes neither its scale nor the reaction text.
            FloodTests.Tap(wrong);
            Assert.Equal(Vector3.one, wrong.transform.localScale);
            Assert.Equal(text, Line("ReactionText"));
        }

        [Fact]
        public void ImportantItemsGoIntoTheBagAndOthersBounceInPlace()
        {
            Load("siaga");
            // The six items sit at distinct centres, and no two are within 150 px of each other on
            // both axes at once.
            var at = Items(true).Concat(Items(false)).Select(i => Runner.Centre(i.gameObject)).ToList();
            Assert.Equal(6, at.Distinct().Count());
            Assert.DoesNotContain(at, a => at.Any(b => a != b && Mathf.Abs(a.x - b.x) < 150 && Mathf.Abs(a.y - b.y) < 150));

            var item = Items(true)[0];
            FloodTests.Tap(item);
            Assert.Contains("\"1/4\"", Line("Progress"));
            Assert.Equal(item.Data.reaction[0].text, Get<TMPro.TMP_Text>("ReactionText").text);
            // Two seconds after the tap, the item is a child of Bag at half scale.
            Run("wait 2");
            Assert.Same(Runner.Find("Bag").transform, item.transform.parent);
            Assert.Equal(0.5f, item.transform.localScale.x, 3);

            var wrong = Items(false)[0];
            var rest = Runner.Centre(wrong.gameObject);
            FloodTests.Tap(wrong);
            Assert.Equal(wrong.Data.reaction[0].text, Get<TMPro.TMP_Text>("ReactionText").text);
            // Mid-bounce the wrong item is off its rest centre. Half a second later it is back
            // there at full scale, and progress is still 1/4.
            Assert.NotEqual(rest, Runner.Centre(wrong.gameObject));
            Run("wait 0.5");
            Assert.Equal(rest, Runner.Centre(wrong.gameObject));
            Assert.Equal(Vector3.one, wrong.transform.localScale);
            Assert.Contains("\"1/4\"", Line("Progress"));
        }
    }
}
