/*
 * Moves a character along a single spline by tracking a distance along it. Each frame the input
 * direction is projected onto the spline's tangent at the current point. The signed result moves
 * that distance forward or back within [0, length], and ApplyToCharacter turns the distance into a
 * position and a facing. Coming within goalThreshold of the far end fires the success event once,
 * until ResetToStart clears the finished flag.
 */
using Telrotor.Events;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Splines;

namespace Telrotor.MiniGames.MazeSpline
{
    /// <summary>
    /// Karakter ditarik mengikuti SATU Spline. Maju/mundur mengikuti arah spline.
    /// Bekerja di sistem koordinat UI Canvas (tanpa Rigidbody): letakkan sesuai posisi jalur,
    /// deteksi selesai, serta arah gerak dari joystick.
    /// </summary>
    public class MazeSplineController : MonoBehaviour
    {
        [Header("Jalur & Karakter")]
        [Tooltip("SplineContainer jalur maze (ada di objek UI Spline Renderer).")]
        public SplineContainer splineContainer;

        [Tooltip("Karakter yang digerakkan (RectTransform UI atau Transform biasa).")]
        public Transform character;

        [Header("Input")]
        [Tooltip("Joystick virtual. Kosong = pakai tombol panah/WASD (untuk tes di editor).")]
        public VirtualJoystick joystick;

        [Tooltip("Posisi awal karakter sepanjang jalur (piksel dari ujung awal).")]
        public float startDistance = 0f;

        [Header("Gerak")]
        [Tooltip("Kecepatan menyusuri jalur (piksel per detik).")]
        public float moveSpeed = 300f;

        [Tooltip("Perlu dorongan minimal joystick searah jalur agar bergerak (0..1).")]
        [Range(0f, 1f)] public float moveThreshold = 0.15f;

        [Header("Tampilan Karakter")]
        [Tooltip("Putar karakter menghadap arah jalan.")]
        public bool rotateToPath = false;

        [Tooltip("Balik sprite horizontal saat bergerak mundur.")]
        public bool flipByDirection = true;

        [Header("Selesai")]
        [Tooltip("Jarak dari ujung untuk dianggap sampai (piksel).")]
        public float goalThreshold = 5f;

        [Tooltip("ID minigame yang dikirim ke GameEventManager saat sampai.")]
        public string miniGameId = "MazeSpline";

        public UnityEvent onReachGoal;

        // State runtime
        private float dist;        // posisi karakter sepanjang jalur (0..length)
        private float length;      // panjang jalur total
        private int facing = 1;    // 1 = maju searah jalur, -1 = mundur
        private bool finished;

        private Spline Spline => splineContainer != null ? splineContainer.Spline : null;

        private void Start()
        {
            RecalculateLength();
            // Clamping stops a startDistance beyond the path from placing the character past its
            // end. If the start lies within goalThreshold of the end, the first Update finishes
            // the game.
            dist = Mathf.Clamp(startDistance, 0f, length);
            ApplyToCharacter();
        }

        private void Update()
        {
            if (finished || splineContainer == null || character == null) return;

            // Length is measured again here in case it was zero at Start, and a path of zero
            // length never moves.
            if (length <= 0f)
            {
                RecalculateLength();
                if (length <= 0f) return;
            }

            // Arah input (joystick) dipetakan ke arah jalan di titik saat ini
            float t = dist / length;
            Vector2 tangent = LocalTangent(t); // arah jalan di posisi ini
            Vector2 input = (joystick != null)
                ? joystick.Direction
                : new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

            // The tangent has unit length. Joystick input is at most length 1, but a keyboard
            // diagonal such as (1, 1) has length about 1.41, so proj can exceed 1.
            float proj = Vector2.Dot(input, tangent); // + maju searah jalur, - mundur
            // Below the threshold nothing moves and facing keeps its last value.
            if (Mathf.Abs(proj) >= moveThreshold)
            {
                // Example: proj 0.8, moveSpeed 300 and a 0.02 s frame advance dist by 4.8.
                dist = Mathf.Clamp(dist + proj * moveSpeed * Time.deltaTime, 0f, length);
                facing = proj >= 0f ? 1 : -1;
            }

            ApplyToCharacter();

            if (dist >= length - goalThreshold)
                ReachGoal();
        }

        private void RecalculateLength()
        {
            length = (Spline != null) ? Spline.GetLength() : 0f;
        }

        /// <summary>Arah jalan (tangent) di posisi normal t, dalam koordinat lokal Canvas.</summary>
        private Vector2 LocalTangent(float t)
        {
            if (Spline == null) return Vector2.right;
            float3 tan = SplineUtility.EvaluateTangent(Spline, Mathf.Clamp01(t));
            Vector2 v = new Vector2(tan.x, tan.y);
            // A near-zero tangent cannot be normalized reliably, so it falls back to +X.
            return (v.sqrMagnitude > 0.0001f) ? v.normalized : Vector2.right;
        }

        /// <summary>Letakkan karakter sesuai posisi & kontrol jalur.</summary>
        private void ApplyToCharacter()
        {
            if (Spline == null || character == null) return;

            // Distance is converted to the normalized t that the spline evaluation functions take.
            float t = (length > 0f) ? Mathf.Clamp01(dist / length) : 0f;

            // Posisi di ruang lokal container -> dunia
            float3 p = SplineUtility.EvaluatePosition(Spline, t);
            Vector3 world = splineContainer.transform.TransformPoint(new Vector3(p.x, p.y, p.z));
            world.z = character.position.z; // pertahankan kedalaman UI
            character.position = world;

            // Rotation and flipping are exclusive: with rotateToPath on, the scale is left
            // untouched.
            if (rotateToPath)
            {
                Vector2 dir = LocalTangent(t) * facing;
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                character.rotation = Quaternion.Euler(0f, 0f, angle);
            }
            else if (flipByDirection)
            {
                Vector3 s = character.localScale;
                // Using Abs stops any starting flip from inverting the result, so facing alone
                // decides the sign.
                s.x = Mathf.Abs(s.x) * facing;
                character.localScale = s;
            }
        }

        private void ReachGoal()
        {
            // Setting finished first stops Update, so the success event is not repeated while the
            // character sits at the end.
            finished = true;
            Telrotor.Events.GameEventManager.TriggerMiniGameSuccess(miniGameId);
            onReachGoal?.Invoke();
        }

        /// <summary>Kembali ke posisi awal (untuk tombol ulang).</summary>
        public void ResetToStart()
        {
            finished = false;
            facing = 1;
            // Length is measured again so that a spline changed since Start is used before
            // clamping.
            RecalculateLength();
            dist = Mathf.Clamp(startDistance, 0f, length);
            ApplyToCharacter();
        }
    }
}
