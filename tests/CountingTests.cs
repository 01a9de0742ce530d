/*
 * Drives the counting scene by host commands: pressing button 2 first plays salah and keeps the
 * count at 0; buttons 1 to 5 bring it to 5 and turn button 5 off; two seconds later the count is
 * 0, button 1 is back on and there is no button 6.
 */
using Xunit;

namespace Game.Tests
{
    public class CountingTests : SceneTest
    {
        [Fact]
        public void NumbersCountOnlyInOrderAndAFullCountRestarts()
        {
            Load("counting");
            Assert.Contains("[sound] salah", Run("click NumberButton(Clone)#2"));
            Assert.Contains("\"0\"", Line("Count"));
            for (int i = 1; i <= 5; i++) Run("click NumberButton(Clone)#" + i);
            Assert.Contains("\"5\"", Line("Count"));
            Assert.Contains("interactable=off", Line("NumberButton(Clone)#5"));
            Run("wait 2");
            Assert.Contains("\"0\"", Line("Count"));
            Assert.DoesNotContain("interactable=off", Line("NumberButton(Clone)#1"));
            Assert.Null(Line("NumberButton(Clone)#6"));
        }
    }
}
