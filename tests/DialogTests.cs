/*
 * Drives the "dialog" scene with SceneTest commands and checks what the dialog shows after each
 * step. Typing is checked by how many characters appear after timed waits. A tap on DialogPanel
 * either completes the current line or moves on. One marked line ignores taps until Lanjut is
 * clicked and LanjutkanSetelahJeda is called. Some cases change autoAdvance or dialogData on the
 * DialogManager after Load, so the playing dialog must read those fields as it runs.
 */
using Example;
using Telrotor.Dialog;
using Xunit;

namespace Game.Tests
{
    public class DialogTests : SceneTest
    {
        [Fact]
        public void LinesTypeInTurnAndTheDialogEnds()
        {
            Load("dialog");
            // Just after Load only the first character shows, and 0.1 s later three do, so the
            // line grows over time instead of appearing at once.
            Assert.Contains("\"H\"", Line("DialogText"));
            Run("wait 0.1");
            Assert.Contains("\"Hal\"", Line("DialogText"));
            // The order of waits and clicks matters: on the marked line, taps on DialogPanel do
            // nothing until Lanjut is clicked. The last tap ends the dialog, so Selesai shows and
            // DialogPanel is gone.
            Run("wait 1"); Run("click DialogPanel"); Run("wait 1"); Run("click Lanjut"); Run("wait 1"); Run("click DialogPanel");
            Assert.NotNull(Line("Selesai"));
            Assert.Null(Line("DialogPanel"));
        }

        [Fact]
        public void ATapCompletesTheLineAndTheNextMovesOnWithTheSpeaker()
        {
            Load("dialog");
            Run("click DialogPanel");
            Assert.Contains("\"Halo, aku Bima!\"", Line("DialogText"));
            // The speaker name and its colour change with each line; the colour is read as an RGBA
            // hex from the listing.
            Assert.Contains("\"Bima\" color=#3366FFFF", Line("NameText"));
            // ContinueIndicator shows only while a fully typed line waits; once the next line
            // starts typing it is gone.
            Assert.NotNull(Line("ContinueIndicator"));
            Run("click DialogPanel");
            Assert.Contains("\"K\"", Line("DialogText"));
            Assert.Contains("\"Tara\" color=#FF6699FF", Line("NameText"));
            Assert.Null(Line("ContinueIndicator"));
        }

        [Fact]
        public void TheMarkedLineIgnoresTapsUntilLanjut()
        {
            Load("dialog");
            // After these three taps the PanelJeda overlay is up and no continue indicator shows,
            // which marks the paused line.
            Run("click DialogPanel"); Run("click DialogPanel"); Run("click DialogPanel");
            Assert.NotNull(Line("PanelJeda"));
            Assert.Null(Line("ContinueIndicator"));
            // These taps and the wait still leave the question on screen, so the pause takes them
            // without advancing.
            Run("click DialogPanel"); Run("wait 1"); Run("click DialogPanel");
            Assert.Contains("\"Kamu suka apa?\"", Line("DialogText"));
            // Lanjut hides the overlay and the next speaker takes over. The following line appears
            // only once LanjutkanSetelahJeda is called, and that still does not finish the dialog.
            Run("click Lanjut");
            Assert.Null(Line("PanelJeda"));
            Assert.Contains("\"Bima\"", Line("NameText"));
            Run("wait 1");
            Run("call DialogManager LanjutkanSetelahJeda");
            Assert.Contains("\"Ayo kita main!\"", Line("DialogText"));
            Assert.Null(Line("Selesai"));
        }

        [Fact]
        public void AutoAdvanceAfterATapDoesNotSkipTheQuestionPause()
        {
            Load("dialog");
            // autoAdvance is set after Load, so the running dialog must read it again for later
            // lines.
            Get<DialogManager>("DialogManager").autoAdvance = true;
            // One second lets the first line finish and the tap moves on. Two seconds of auto
            // advance must then stop at the question with PanelJeda showing, not run past it.
            Run("wait 1"); Run("click DialogPanel"); Run("wait 2");
            Assert.Contains("\"Kamu suka apa?\"", Line("DialogText"));
            Assert.NotNull(Line("PanelJeda"));
        }

        [Fact]
        public void ADialogWithoutLinesIsRefusedAndTheRunningOneGoesOn()
        {
            Load("dialog");
            // The "kosong" dialog has no lines, so Play must log the warning and refuse it.
            Get<DialogManager>("DialogManager").dialogData = Scenes.Dialog("kosong");
            Assert.Contains("[warning] [DialogManager] DialogData kosong atau null.", Run("call DialogManager Play"));
            // The dialog that was already playing keeps typing its first line after the refused
            // call.
            Run("wait 1");
            Assert.Contains("\"Halo, aku Bima!\"", Line("DialogText"));
        }
    }
}
