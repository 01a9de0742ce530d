// Scene "joystick": move a character with the virtual joystick, and another with the arrow keys.
using Telrotor.MiniGames.MazeSpline;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        [Scene("joystick")]
        static void JoystickScene()
        {
            var canvas = Canvas();
            var bounds = Image("Bounds", canvas, 150, 100, 1300, 600, new Color(0.8f, 1f, 0.8f));
            bounds.raycastTarget = false;
            var mover = new GameObject("Mover").AddComponent<JoystickMover>();
            mover.character = Image("Karakter", bounds.transform, 0, 100, 100, 100).rectTransform;
            mover.joystick = Joystick(canvas, -750, -100);
            mover.bounds = bounds.rectTransform;
            var keyMover = new GameObject("KeyMover").AddComponent<JoystickMover>();
            keyMover.character = Image("Teman", bounds.transform, 0, -100, 100, 100).rectTransform;
            keyMover.bounds = bounds.rectTransform;
        }

        /// <summary>A VirtualJoystick: a 200 px background with its handle, at (x, y) from the canvas centre.</summary>
        public static VirtualJoystick Joystick(Transform canvas, float x, float y)
        {
            var bg = Image("Joystick", canvas, x, y, 200, 200, new Color(0.5f, 0.5f, 0.5f));
            var handle = Image("Handle", bg.transform, 0, 0, 80, 80);
            handle.raycastTarget = false;
            var stick = bg.gameObject.AddComponent<VirtualJoystick>();
            Set(stick, "background", bg.rectTransform);
            Set(stick, "handle", handle.rectTransform);
            return stick;
        }
    }
}
