/*
 * Plays the "matching" scene, where three TermNode clones are joined by dragged lines to
 * DefinitionNode clones. Terms keep their order while definitions are shuffled, so Def finds which
 * definition node shows a given text. The tests check the completion event, line colours, the
 * benar and salah sounds, and the short tilt after a wrong drop.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MatchingTests : SceneTest
    {
        /// <summary>The show name of the definition node that shows this text.</summary>
        static string Def(string text) => "DefinitionNode(Clone)#" + Enumerable.Range(1, 3).First(k => Line("DefText#" + k).Contains(text));

        [Fact]
        public void MatchingEveryTermToItsDefinitionCompletes()
        {
            Load("matching");
            Run("drag TermNode(Clone)#1 " + Def("Air meluap"));
            Run("drag TermNode(Clone)#2 " + Def("Tanah bergoyang"));
            // Nothing about DefinitionMatch is printed after two of the three matches.
            Assert.DoesNotContain(Runner.Printed, l => l.Contains("DefinitionMatch"));
            Assert.Null(Line("Selesai"));
            Assert.Contains("[event] MiniGameSuccess DefinitionMatch", Run("drag TermNode(Clone)#3 " + Def("Api membakar")));
            Assert.NotNull(Line("Selesai"));
            // Three green lines stay, one per match.
            Assert.Equal(3, Runner.Show().Split('\n').Count(l => l.Contains("Line(Clone)") && l.Contains("color=#00FF00FF")));
        }

        [Fact]
        public void TermsKeepTheirOrderAndDefinitionsAreShuffled()
        {
            var firsts = new HashSet<string>();
            // Eight seeds go through Random.InitState. For each seed the terms keep their order
            // and the definitions are some order of the same three texts.
            for (int seed = 1; seed <= 8; seed++)
            {
                Random.InitState(seed);
                Load("matching");
                Assert.Equal(new[] { "Banjir", "Gempa", "Kebakaran" }, Enumerable.Range(1, 3).Select(k => Line("TermText#" + k).Split('"')[1]));
                var defs = Enumerable.Range(1, 3).Select(k => Line("DefText#" + k).Split('"')[1]).ToList();
                Assert.Equal(new[] { "Air meluap", "Api membakar", "Tanah bergoyang" }, defs.OrderBy(d => d));
                firsts.Add(defs[0]);
            }
            // Across the eight seeds each definition comes first at least once, so the order is
            // not fixed.
            Assert.Equal(3, firsts.Count);
        }

        [Fact]
        public void ALineFollowsThePointerAndStaysOnlyOnItsOwnDefinition()
        {
            Load("matching");
            Run("press TermNode(Clone)#1");
            // While pressed, the line runs from the term at 680,740 to the pointer.
            Run("move 700,500");
            Assert.Contains("from=680,740 to=700,500", Line("Line(Clone)"));
            Run("move 900,400");
            Assert.Contains("to=900,400", Line("Line(Clone)"));
            // A release over empty space prints nothing, removes the line and does not tilt the
            // term.
            Assert.Equal("", Run("release"));
            Assert.Null(Line("Line(Clone)"));
            Assert.DoesNotContain("tilt", Line("TermNode(Clone)#1"));

            // A wrong drop plays salah and removes the line, and the term tilts briefly: the tilt
            // shows at 0.05 s and is gone by 0.55 s.
            Assert.Contains("[sound] salah", Run("drag TermNode(Clone)#1 " + Def("Api membakar")));
            Assert.Null(Line("Line(Clone)"));
            Run("wait 0.05");
            Assert.Contains("tilt=", Line("TermNode(Clone)#1"));
            Run("wait 0.5");
            Assert.DoesNotContain("tilt", Line("TermNode(Clone)#1"));

            Assert.Contains("[sound] benar", Run("drag TermNode(Clone)#1 " + Def("Air meluap")));
            // A matched term draws no more; another term's dropped line leaves the green one in place.
            Assert.Equal("", Run("drag TermNode(Clone)#1 " + Def("Air meluap")));
            // Term 2's line dropped on empty space leaves only term 1's green line.
            Run("drag TermNode(Clone)#2 900,400");
            Assert.Contains("color=#00FF00FF from=680,740 to=", Line("Line(Clone)"));
            Assert.Null(Line("Line(Clone)#2"));
        }
    }
}
