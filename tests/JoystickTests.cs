/*
 * Moves characters in the "joystick" scene by pressing, moving and releasing on the Joystick or by
 * setting key axes. Positions are then read from the listing after timed waits. Karakter starts at
 * x 1110 and the handle rests at x 210 with a 75 range, so the expected positions measure speed
 * against tilt.
 */
using Xunit;

namespace Game.Tests
{
    public class JoystickTests : SceneTest
    {
        [Fact]
        public void HoldingTheJoystickRightMovesTheCharacterRightUntilRelease()
        {
            Load("joystick");
            // Full tilt to the right moves Karakter 407 in one second (1110 to 1517), and the
            // handle stops 75 to the right of its rest.
            Run("press Joystick+75,0");
            Run("wait 1");
            Assert.Equal("Karakter @1517,740", Line("Karakter"));
            Assert.Equal("Handle @285,440", Line("Handle"));
            // After release the character stays where it is and the handle returns to 210.
            Run("release");
            Run("wait 1");
            Assert.Equal("Karakter @1517,740", Line("Karakter"));
            Assert.Equal("Handle @210,440", Line("Handle"));
        }

        [Fact]
        public void TiltScalesTheSpeedBetweenDeadZoneAndHandleRange()
        {
            Load("joystick");
            // Half tilt moves half as far, 1110 − 203 = 907, and scale=-1 turns the character to
            // face left.
            Run("press Joystick+-37.5,0");
            Run("wait 1");
            Assert.Equal("Karakter @907,740 scale=-1", Line("Karakter"));
            Assert.Equal("Handle @172,440", Line("Handle"));
            // An offset of 5 is inside the dead zone, so there is no movement and the handle reads
            // as centred at 210.
            Run("move Joystick+5,0");
            Run("wait 1");
            Assert.Equal("Karakter @907,740 scale=-1", Line("Karakter"));
            Assert.Equal("Handle @210,440", Line("Handle"));
            // An offset of 300 is clamped to the 75 range, which restores full speed: 907 + 406 =
            // 1313.
            Run("move Joystick+300,0");
            Run("wait 1");
            Assert.Equal("Karakter @1313,740", Line("Karakter"));
            Assert.Equal("Handle @285,440", Line("Handle"));
        }

        [Fact]
        public void KeysMoveAMoverWithoutJoystickAndBoundsHoldIt()
        {
            Load("joystick");
            // Keys move Teman about 250 per second. Two more seconds would pass 1760, so the bound
            // stops it there. The key input leaves Karakter at 1110.
            Run("keys 1 0");
            Run("wait 1");
            Assert.Equal("Teman @1510,540", Line("Teman"));
            Run("wait 2");
            Assert.Equal("Teman @1760,540", Line("Teman"));
            Run("keys 0 -1");
            Run("wait 1");
            Assert.Equal("Teman @1760,340", Line("Teman"));
            Assert.Equal("Karakter @1110,740", Line("Karakter"));
        }
    }
}
