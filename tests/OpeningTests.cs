/*
 * Checks the "opening" scene's dialog. Lines type out with a sound and move on by themselves, and
 * a click either completes the current line or starts the next. After the last line it logs that
 * it finished and removes OpeningDialog.
 */
using Xunit;

namespace Game.Tests
{
    public class OpeningTests : SceneTest
    {
        [Fact]
        public void LinesTypeOneAfterAnotherAndThePanelCloses()
        {
            Load("opening");
            Assert.Contains("\"S\"", Line("DialogText"));
            // One second types the whole first line and plays the ketik sound.
            Assert.Contains("[sound] ketik (OpeningDialog)", Run("wait 1"));
            Assert.Contains("\"Selamat pagi!\"", Line("DialogText"));
            // Another 1.2 s later the next line has started on its own.
            Run("wait 1.2");
            Assert.Contains("\"H", Line("DialogText"));
            Assert.Contains("[log] Opening Dialog Selesai!", Run("wait 5"));
            Assert.Null(Line("OpeningDialog"));
        }

        [Fact]
        public void AClickCompletesTheLineAndAClickAfterItGoesOn()
        {
            Load("opening");
            // A click completes the line, which then stays at least 1.3 s without moving on.
            Run("click OpeningDialog");
            Run("wait 1.3");
            Assert.Contains("\"Selamat pagi!\"", Line("DialogText"));
            Run("click OpeningDialog");
            Assert.Contains("\"H\"", Line("DialogText"));
            Run("click OpeningDialog");
            Assert.Contains("\"Hari ini kita belajar.\"", Line("DialogText"));
            // These two clicks start the last line and complete it.
            Run("click OpeningDialog");
            Run("click OpeningDialog");
            Assert.Contains("\"Ayo mulai!\"", Line("DialogText"));
            Assert.Contains("[log] Opening Dialog Selesai!", Run("click OpeningDialog"));
            Assert.Null(Line("OpeningDialog"));
        }
    }
}
