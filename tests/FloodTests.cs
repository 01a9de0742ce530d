/*
 * Plays the "flood" mini game by tapping falling items at their on-screen centres and waiting in
 * game time. It checks the score, the FloodSlider value, the water mesh and the end events. Items
 * picks the visible items of one kind in a field, lowest first, and Tap clicks the centre of one.
 * Until repeats a step until a condition holds, within 20 s of game time. MultiFloodTests reuses
 * Items and Tap with other field names.
 */
using System;
using System.Linq;
using Example;
using Telrotor.MiniGames.FloodCleanup;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class FloodTests : SceneTest
    {
        /// <summary>The falling or floating items of that kind that show on screen, the lowest first.</summary>
        internal static FallingItem[] Items(bool trash, string field = "PlayField") =>
            Runner.Listing().Select(e => e.go.GetComponent<FallingItem>())
                .Where(i => i != null && i.Data.isTrash == trash && i.transform.parent == Runner.Find(field).transform
                    && Runner.Centre(i.gameObject).y < 1000)
                .OrderBy(i => Runner.Centre(i.gameObject).y).ToArray();

        /// <summary>
        /// FormattableString.Invariant always writes the decimal point as a dot, so the click
        /// command gets the same coordinates in any culture.
        /// </summary>
        internal static string Tap(Component c) => Run(FormattableString.Invariant($"click {Runner.Centre(c.gameObject).x},{Runner.Centre(c.gameObject).y}"));

        /// <summary>Takes the step until done, for at most 20 s of play.</summary>
        static void Until(Func<bool> done, Action step)
        {
            // The deadline uses Time.time, so only game time that the step advances counts toward
            // the 20 s.
            for (float end = Time.time + 20; !done() && Time.time < end;) step();
            // If the deadline runs out before done() holds, this assertion fails the test.
            Assert.True(done());
        }

        static float Flood => Get<Slider>("FloodSlider").value;

        static int Score => Get<FloodCleanupController>("FloodGame").Score;

        [Fact]
        public void TappedTrashFliesIntoTheBinAndLowersTheWater()
        {
            Load("flood");
            string bin = Line("TrashBin");
            Run("wait 2");
            var trash = Items(true)[0];
            // After 0.4 s the tapped trash is parented to Hole at scale 0.4. The bin shows a scale
            // change, the score is 1 and the flood is 0.07.
            Tap(trash);
            Run("wait 0.4");
            Assert.Same(Runner.Find("Hole").transform, trash.transform.parent);
            Assert.Equal(0.4f, trash.transform.localScale.x, 3);
            Assert.Contains("scale=", Line("TrashBin"));
            Assert.Contains("\"1\"", Line("Score"));
            Assert.Equal(0.07f, Flood, 3);
            // Tapping an item that is not trash raises the flood from 0.07 to 0.13 and leaves the
            // score at 1.
            Tap(Items(false)[0]);
            Run("wait 0.4");
            Assert.Equal(0.13f, Flood, 3);
            Assert.Contains("\"1\"", Line("Score"));
            // 0.3 s later the bin's listing line matches the one read before any tap, so its scale
            // effect has ended.
            Run("wait 0.3");
            Assert.Equal(bin, Line("TrashBin"));
        }

        [Fact]
        public void TrashInTheWaterSplashesRaisesTheFloodAndFloatsUntilTapped()
        {
            Load("flood");
            var water = Get<UIWaterSurface>("Water");
            // The first item spawns with its centre at y 1180, above the 1000 cut-off that Items
            // uses.
            Assert.Equal(1180f, Runner.Centre(Runner.Find("FallingItem(Clone)")).y);
            Run("wait 1.5");
            Assert.Contains("\"14\"", Line("Timer"));
            // The first two clones spawn at different x positions.
            Assert.NotEqual(Runner.Centre(Runner.Find("FallingItem(Clone)#1")).x, Runner.Centre(Runner.Find("FallingItem(Clone)#2")).x);
            var trash = Items(true)[0];
            Until(() => Flood > 0.1f, () => Run("wait 0.02"));
            // Odd vertex indices are read as the top edge of the water mesh. A minimum more than
            // 20 below the average shows the splash dip where the trash landed.
            var tops = water.mesh.vertices.Where((v, i) => i % 2 == 1).Select(v => v.position.y).ToList();
            Assert.True(tops.Min() < tops.Average() - 20);
            Run("wait 2");
            Assert.Equal(0.22f, Flood, 3);
            float surface = water.BaselineSurfaceLocalY() + 540;
            // The Water line's surface= value must be within 10 of the baseline local y plus 540.
            // The floating trash's centre must be 5 to 25 below that.
            Assert.InRange(int.Parse(Line("Water").Split("surface=")[1]), surface - 10, surface + 10);
            Assert.InRange(Runner.Centre(trash.gameObject).y, surface - 25, surface - 5);
            // Trash floating in the water can still be tapped and still scores.
            Tap(trash);
            Run("wait 0.4");
            Assert.Equal(1, Score);
        }

        [Fact]
        public void RunningOutOfTimeWinsAndThenNothingCounts()
        {
            Load("flood");
            // Fifteen seconds runs the timer to zero. That must print the success event directly
            // followed by the onWin log.
            var log = Run("wait 15");
            Assert.Contains("[event] MiniGameSuccess FloodCleanup\n[log] onWin", log);
            Assert.Contains("\"0\"", Line("Timer"));
            Run("wait 1");
            Assert.Contains("\"Hebat, banjir surut!\"", Line("DialogText"));
            var trash = Items(true)[0];
            var at = Runner.Centre(trash.gameObject);
            string flood = Line("FloodSlider");
            // After the win a tap leaves the item in place, the score at 0 and the slider line
            // unchanged.
            Tap(trash);
            Run("wait 1");
            Assert.Equal(at, Runner.Centre(trash.gameObject));
            Assert.Equal(0, Score);
            Assert.Equal(flood, Line("FloodSlider"));
        }

        [Fact]
        public void AFullFloodLoses()
        {
            Load("flood");
            string log = "";
            // Each step taps the lowest non-trash item, if one shows, then waits 0.4 s. The logs
            // are collected until onLose appears, and no success event may appear on the way.
            Until(() => log.Contains("onLose"), () => log += (Items(false).Length > 0 ? Tap(Items(false)[0]) : "") + Run("wait 0.4"));
            Assert.DoesNotContain("MiniGameSuccess", log);
            Run("wait 1");
            // On a loss the flood ends at exactly 1.
            Assert.Equal(1f, Flood);
            Assert.Contains("\"Aduh, banjir!\"", Line("DialogText"));
        }

        [Fact]
        public void TargetScoreWinsAndALateCatchDoesNotCount()
        {
            Load("flood");
            // Reach a score of 4 by tapping trash, then wait until two trash items are visible so
            // two taps can land back to back.
            Until(() => Score >= 4, () => { if (Items(true).Length > 0) Tap(Items(true)[0]); Run("wait 0.4"); });
            Until(() => Items(true).Length > 1, () => Run("wait 0.2"));
            var two = Items(true);
            Tap(two[0]);
            // Both taps land before the wait, yet onWin appears once and the score stops at 5, so
            // the catch after the target is reached does not count.
            var log = Tap(two[1]) + Run("wait 0.5");
            Assert.Equal(1, log.Split("onWin").Length - 1);
            Assert.Contains("[event] MiniGameSuccess FloodCleanup", log);
            Assert.Equal(5, Score);
            Assert.Contains("\"Bima\"", Line("NameText"));
        }
    }
}
