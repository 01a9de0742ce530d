/*
 * Virtual thumbstick that turns a pointer position over its background into a direction of length
 * at most 1, which the maze controllers read through Direction. Pressing and dragging both
 * recompute it, and releasing resets both it and the knob to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telrotor.MiniGames.MazeSpline
{
    /// <summary>
    /// Joystick virtual sederhana untuk Android & Editor.
    /// Memberikan arah gerak ternormalisasi lewat properti Direction.
    /// </summary>
    public class VirtualJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        [Header("Referensi")]
        [Tooltip("Area background joystick. Kosong = pakai RectTransform objek ini.")]
        [SerializeField] private RectTransform background;
        [Tooltip("Knob yang digeser.")]
        [SerializeField] private RectTransform handle;

        [Header("Pengaturan")]
        [Tooltip("Radius gerak knob (piksel).")]
        [SerializeField] private float handleRange = 75f;
        [Tooltip("Zona mati; input di bawah nilai ini dianggap 0.")]
        [SerializeField] private float deadZone = 0.1f;

        public Vector2 Direction { get; private set; }
        public float Horizontal => Direction.x;
        public float Vertical => Direction.y;

        private Canvas canvas;

        private void Awake()
        {
            if (background == null)
                background = transform as RectTransform;
            canvas = GetComponentInParent<Canvas>();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // Pressing runs the drag logic, so a tap sets the direction immediately.
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (background == null) return;

            Camera cam = null;
            // Screen Space Overlay canvases take a null camera in the screen-to-local conversion,
            // while other render modes use the canvas camera.
            if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
                cam = canvas.worldCamera;

            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    background, eventData.position, cam, out Vector2 localPos))
                return;

            Vector2 input = localPos - background.rect.center;
            // The offset from the rect center is scaled by handleRange, and Max guards against a
            // range under 1. Example: 150 px right with range 75 gives (2, 0), which is clamped to
            // (1, 0).
            input /= Mathf.Max(1f, handleRange);

            if (input.magnitude > 1f) input = input.normalized;
            // The dead zone is checked after the clamp: a 5 px offset with range 75 is about
            // 0.067, below 0.1, so it reads as zero.
            if (input.magnitude < deadZone) input = Vector2.zero;

            Direction = input;

            if (handle != null)
                handle.anchoredPosition = Direction * handleRange;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Direction = Vector2.zero;
            if (handle != null)
                handle.anchoredPosition = Vector2.zero;
        }
    }
}
