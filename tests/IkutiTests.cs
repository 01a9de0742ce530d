/*
 * Plays the "ikuti" scene, where footprints Jejak1 to Jejak5 must be clicked in order. It checks
 * which footprint is lit, the step sound, the hint and praise dialogs, and the delayed success
 * event. Each test first ends two dialogs, because footprint clicks do nothing while those run.
 * Walk clicks all five footprints and closes the praise dialog after every second step.
 */
using Xunit;

namespace Game.Tests
{
    public class IkutiTests : SceneTest
    {
        /// <summary>
        /// Lit is the colour of the footprint to click next; Done is the colour of a footprint
        /// already stepped on.
        /// </summary>
        const string Lit = "color=#4CE666FF", Done = "color=#73B28099";

        /// <summary>
        /// Two seconds lets the current dialog line finish typing, so the tap then closes it
        /// instead of completing it.
        /// </summary>
        static void EndDialog() { Run("wait 2"); Run("click DialogPanel"); }

        static void Walk()
        {
            for (int i = 1; i <= 5; i++)
            {
                Run("click Jejak" + i);
                // Praise follows steps 2 and 4 and must be closed before the next footprint
                // responds.
                if (i % 2 == 0) EndDialog();
            }
        }

        [Fact]
        public void TheLitFootprintsLeadToTheSafePlace()
        {
            Load("ikuti");
            EndDialog(); EndDialog();
            Walk();
            Assert.NotNull(Line("TempatAman"));
            Assert.Contains("[event] MiniGameSuccess ikuti", Run("wait 0.5"));
        }

        [Fact]
        public void OnlyTheLitFootprintAdvancesAndEverySecondStepIsPraised()
        {
            Load("ikuti");
            Assert.Contains(Lit, Line("Jejak1"));
            Assert.Null(Line("Jejak2"));
            Assert.Null(Line("TempatAman"));
            // While the opening dialogs run, clicking Jejak1 plays no step sound and lights
            // nothing new.
            Assert.DoesNotContain("langkah", Run("click Jejak1"));
            Assert.Null(Line("Jejak2"));
            EndDialog(); EndDialog();
            Assert.Contains("[sound] langkah", Run("click Jejak1"));
            Assert.Contains(Done, Line("Jejak1"));
            Assert.Contains(Lit, Line("Jejak2"));
            // The newly lit footprint has already grown past scale 0.8.
            Assert.True(Get<FootprintStep>("Jejak2").transform.localScale.x > 0.8f);
            Assert.Null(Line("DialogPanel"));
            Run("click Jejak2");
            Assert.Contains("\"H\"", Line("DialogText"));
            // While the praise dialog is open, clicking Jejak3 keeps it lit and does not reveal
            // Jejak4.
            Run("click Jejak3");
            Assert.Contains(Lit, Line("Jejak3"));
            Assert.Null(Line("Jejak4"));
        }

        [Fact]
        public void TouchingTheGroundHintsAtMostEveryFourSecondsAndKeepsTheStep()
        {
            Load("ikuti");
            EndDialog(); EndDialog();
            Run("click Jejak1");
            // Clicking the done Jejak1 again shows the "S" hint but keeps Jejak2 as the lit step.
            Run("click Jejak1");
            Assert.Contains("\"S\"", Line("DialogText"));
            Assert.Contains(Lit, Line("Jejak2"));
            Assert.Null(Line("Jejak3"));
            EndDialog();
            // A Tanah click right after the last hint shows nothing; after 4 s the hint may show
            // again.
            Run("click Tanah");
            Assert.Null(Line("DialogPanel"));
            Run("wait 4");
            Run("click Tanah");
            Assert.Contains("\"S\"", Line("DialogText"));
            Assert.Contains(Lit, Line("Jejak2"));
        }

        [Fact]
        public void TheEndComesLateAndRestartBringsBackTheStart()
        {
            Load("ikuti");
            EndDialog(); EndDialog();
            Walk();
            // The success event comes between 0.3 and 0.5 s after the last step.
            Assert.DoesNotContain("MiniGameSuccess", Run("wait 0.3"));
            Assert.Contains("MiniGameSuccess", Run("wait 0.2"));
            Run("click Ulangi");
            Assert.Contains(Lit, Line("Jejak1"));
            Assert.Null(Line("Jejak2"));
            Assert.Null(Line("TempatAman"));
            Walk();
            // Clicking Ulangi during that delay cancels the pending success and hides TempatAman.
            Run("click Ulangi");
            Assert.DoesNotContain("MiniGameSuccess", Run("wait 1"));
            Assert.Null(Line("TempatAman"));
        }
    }
}
