/*
 * Moves a UI character each frame from a virtual joystick, or from the Horizontal and Vertical
 * input axes when no joystick is assigned. It can mirror the character toward its travel direction
 * and keep its pivot inside an optional bounds rect. Update moves first, then flips, then clamps,
 * so the clamp always sees the new position.
 */
using UnityEngine;

namespace Telrotor.MiniGames.MazeSpline
{
    /// <summary>
    /// Penggerak karakter sederhana: hanya membaca joystick dan menggeser karakter.
    /// Tanpa dialog, tujuan, atau event. Cocok untuk pondasi gerak.
    /// </summary>
    public class JoystickMover : MonoBehaviour
    {
        [Header("Karakter & Input")]
        [Tooltip("Karakter yang digerakkan (RectTransform UI).")]
        public RectTransform character;
        [Tooltip("Joystick virtual. Kosong = pakai panah/WASD (tes editor).")]
        public VirtualJoystick joystick;

        [Header("Gerak")]
        [Tooltip("Kecepatan gerak (piksel per detik).")]
        public float moveSpeed = 400f;
        [Tooltip("Balik sprite horizontal sesuai arah gerak.")]
        public bool flipByDirection = true;

        [Header("Batas Area (opsional)")]
        [Tooltip("Karakter dijaga tetap di dalam RectTransform ini. Kosong = bebas.")]
        public RectTransform bounds;

        int facing = 1;

        void Update()
        {
            if (character == null) return;

            Vector2 dir = joystick != null
                ? joystick.Direction
                : new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            // Only vectors longer than 1 are shortened. Keyboard diagonal (1,1) has length about
            // 1.41 and becomes length 1, so diagonals are no faster than straight moves, while a
            // half-pushed stick keeps half speed.
            if (dir.sqrMagnitude > 1f) dir = dir.normalized;

            character.anchoredPosition += dir * moveSpeed * Time.deltaTime;

            // The 0.01 threshold leaves facing unchanged for purely vertical or idle input. Abs
            // keeps the existing scale size and only sets its sign.
            if (flipByDirection && Mathf.Abs(dir.x) > 0.01f)
            {
                facing = dir.x >= 0f ? 1 : -1;
                var s = character.localScale;
                s.x = Mathf.Abs(s.x) * facing;
                character.localScale = s;
            }

            ClampToBounds();
        }

        void ClampToBounds()
        {
            if (bounds == null) return;
            var corners = new Vector3[4];
            bounds.GetWorldCorners(corners);
            Vector3 p = character.position;
            // Index 0 is the bottom-left and index 2 the top-right world corner. Only the pivot
            // point is clamped, not the sprite's edges.
            p.x = Mathf.Clamp(p.x, corners[0].x, corners[2].x);
            p.y = Mathf.Clamp(p.y, corners[0].y, corners[2].y);
            character.position = p;
        }
    }
}
