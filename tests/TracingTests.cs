/*
 * Tests letter tracing: pointer drags paint a 64×64 texture that the test reads back pixel by
 * pixel. Progress comes from calling the manager's GetCurrentTracingProgress and parsing the
 * number after the arrow. The letter sprite's texture acts as a mask that bounds where paint lands
 * and what coverage counts. The navigation buttons swap the letter, its name, its guide and its
 * sound, and clear the paint.
 */
using System.Globalization;
using System.Linq;
using Draretec.MiniGames.Tracing;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The canvas is 320 screen px wide at (800..1120, 440..760) over a 64×64 drawing texture: 5 px a texture pixel.
    // Alif's mask is 32×32 with its opaque block at x 12..19, y 4..27, so it reaches texture x 24..40, y 8..56.
    public class TracingTests : SceneTest
    {
        /// <summary>
        /// Reads the RawImage's texture on every access instead of caching it.
        /// </summary>
        static Texture2D Paint => (Texture2D)Get<RawImage>("TracingCanvas").texture;
        /// <summary>
        /// Any alpha above zero counts as painted, whatever the colour.
        /// </summary>
        static bool Painted(int x, int y) => Paint.GetPixel(x, y).a > 0f;

        /// <summary>
        /// Parsing with the invariant culture keeps a comma-decimal locale from misreading the
        /// value.
        /// </summary>
        static float Progress() =>
            float.Parse(Run("call HijaiyahTracingManager GetCurrentTracingProgress").Split("-> ")[1], CultureInfo.InvariantCulture);

        [Fact]
        public void TraceALetterThenMoveOnToTheNext()
        {
            Load("tracing");
            Assert.Contains("[sound] alif (HijaiyahTracingManager)", Runner.Printed);
            Assert.Contains("\"Alif\"", Line("LetterName"));
            Assert.Contains("interactable=off", Line("PrevButton"));
            // A vertical stroke through the canvas centre covers only part of Alif's mask, so
            // progress falls strictly between 1 and 99.
            Run("drag TracingCanvas+0,-100 TracingCanvas+0,100");
            Assert.InRange(Progress(), 1f, 99f);

            Assert.Contains("[sound] ba", Run("click NextButton"));
            Assert.Contains("\"Ba\"", Line("LetterName"));
            Assert.Contains("sprite=Ba", Line("Letter"));
            Assert.Contains("hidden", Line("Guide"));
            Assert.Contains("painted=0/", Line("TracingCanvas"));
            // Moving to the next letter hides the guide and clears the paint, so progress goes
            // back to 0.
            Assert.Equal(0f, Progress());
        }

        [Fact]
        public void StrokesFollowThePointerAndStayInsideTheMask()
        {
            Load("tracing");
            var mask = Get<Image>("Letter").sprite.texture;
            // Across the whole canvas at texture row 48 (upper part): only the block's columns take paint.
            Run("drag TracingCanvas+-150,80 TracingCanvas+150,80");
            var row = Enumerable.Range(0, 64).Where(x => Painted(x, 48)).ToArray();
            // Columns 24 to 40 make 17 columns, exactly the mask block's width.
            Assert.Equal(Enumerable.Range(24, 17), row);
            Assert.Equal(new Color(0.2f, 0.8f, 0.4f, 1f), Paint.GetPixel(32, 48));
            Assert.False(Painted(32, 16));
            // Every painted pixel is checked against the mask's bilinear alpha at the same
            // fraction of the texture, with 0.1 as the bar.
            for (int y = 0; y < 64; y++)
                for (int x = 0; x < 64; x++)
                    if (Painted(x, y)) Assert.True(mask.GetPixelBilinear(x / 64f, y / 64f).a >= 0.1f, $"paint outside the mask at {x},{y}");

            // One long move is joined from the press point, leaving no gap; reset clears it and keeps the letter.
            Run("click ResetButton");
            Assert.Contains("painted=0/", Line("TracingCanvas"));
            Run("press TracingCanvas+0,-100");
            Run("move TracingCanvas+0,100");
            Run("release");
            // The press and move points map to rows (500 − 440) / 5 = 12 and (700 − 440) / 5 = 52,
            // so paint at row 32 proves the two points were joined.
            Assert.True(Painted(32, 12) && Painted(32, 32) && Painted(32, 52));
            Assert.Contains("\"Alif\"", Line("LetterName"));
        }

        [Fact]
        public void CoverageCountsTheMaskAndNeedsOne()
        {
            Load("tracing");
            Assert.Equal(0f, Progress());
            // The stroke at x −20 maps to texture column (940 − 800) / 5 = 28 and runs from row 4
            // to row 60, past the mask's rows 8 to 56.
            Run("drag TracingCanvas+-20,-140 TracingCanvas+-20,140");
            float one = Progress();
            // The second stroke at column 36 completes the coverage, so the total reads exactly
            // 100.
            Run("drag TracingCanvas+20,-140 TracingCanvas+20,140");
            Assert.InRange(one, 1f, 99f);
            Assert.Equal(100f, Progress());

            // Without a mask, the canvas logs a warning and progress reports 0.
            Get<UITracingCanvas>("TracingCanvas").SetMaskTexture(null);
            var output = Run("call HijaiyahTracingManager GetCurrentTracingProgress");
            Assert.Contains("[warning] [UITracingCanvas] ActiveMaskTexture null", output);
            Assert.Contains("-> 0", output);
        }

        [Fact]
        public void NavigationStopsAtBothEnds()
        {
            Load("tracing");
            // Prev prints nothing at the first letter.
            Assert.Equal("", Run("click PrevButton"));
            // Index 7 shows Ta, where Next is disabled and prints nothing while Prev is enabled.
            Run("call HijaiyahTracingManager DisplayLetter 7");
            Assert.Contains("\"Ta\"", Line("LetterName"));
            Assert.Contains("interactable=off", Line("NextButton"));
            Assert.DoesNotContain("interactable=off", Line("PrevButton"));
            Assert.Equal("", Run("click NextButton"));
            // An index of -1 ends on Alif with its sound and its guide sprite.
            Assert.Contains("[sound] alif", Run("call HijaiyahTracingManager DisplayLetter -1"));
            Assert.Contains("\"Alif\"", Line("LetterName"));
            Assert.Contains("sprite=PanahAlif", Line("Guide"));
        }
    }
}
