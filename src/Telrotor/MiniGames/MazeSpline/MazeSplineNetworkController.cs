/*
 * Moves a character through a maze made of separate spline segments that join where their ends lie
 * close together. The character keeps a segment index and a distance along that segment. Each
 * frame the input is projected onto the segment's world tangent, and overshooting either end hands
 * over to HandleJunction, which picks the connected segment end whose outgoing direction best
 * matches the input. Junction and goal distances are measured in referenceRect's local units, and
 * reaching goalMarker fires the success event once until ResetToStart.
 */
using System.Collections.Generic;
using Telrotor.Events;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Splines;

namespace Telrotor.MiniGames.MazeSpline
{
    /// <summary>
    /// Maze berbasis jaringan: tiap segmen (ruas jalan) punya SplineContainer sendiri
    /// (digambar di Inspector dari objek "UI Spline Renderer"), dan segmen SALING MENYAMBUNG
    /// di titik ujung. Input gerak disesuaikan dengan ARAH KONVERGENSI di persimpangan:
    /// di persimpangan kamu selalu berbelok ke cabang yang arahnya paling cocok dengan
    /// arah yang kamu tekan.
    /// </summary>
    public class MazeSplineNetworkController : MonoBehaviour
    {
        [Header("Jalur (segmen)")]
        [Tooltip("Tiap ruas jalan sebagai SplineContainer (dari objek UI Spline Renderer).")]
        public List<SplineContainer> segments = new List<SplineContainer>();

        [Tooltip("Indeks segmen tempat karakter mulai.")]
        public int startSegment = 0;

        [Header("Karakter & Input")]
        public Transform character;

        [Tooltip("Joystick virtual. Kosong = pakai panah/WASD (tes editor).")]
        public VirtualJoystick joystick;

        [Header("Gerak")]
        [Tooltip("Kecepatan menyusuri jalur (piksel per detik).")]
        public float moveSpeed = 300f;

        [Tooltip("Dorongan minimal joystick searah jalur agar bergerak.")]
        [Range(0f, 1f)] public float moveThreshold = 0.10f;

        [Tooltip("Kecocokan arah minimal untuk mengambil sebuah cabang di persimpangan.")]
        [Range(-1f, 1f)] public float turnThreshold = 0f;

        [Tooltip("Jarak antar ujung segmen (piksel) agar dianggap satu persimpangan.")]
        public float junctionRadius = 40f;

        [Header("Tampilan Karakter")]
        [Tooltip("Balik sprite horizontal sesuai arah gerak.")]
        public bool flipByDirection = true;

        [Header("Persimpangan & Goal")]
        [Tooltip("RectTransform acuan untuk mengukur jarak dalam piksel. Kosong = Canvas karakter.")]
        public RectTransform referenceRect;

        [Tooltip("Titik finish (opsional). Karakter dekat titik ini = menang.")]
        public Transform goalMarker;

        [Tooltip("Jarak ke goal (piksel) untuk dianggap sampai.")]
        public float goalRadius = 60f;

        [Header("Selesai")]
        public string miniGameId = "MazeSpline";

        public UnityEvent onReachGoal;

        // State runtime
        private int curSeg;
        private float dist;        // jarak sepanjang segmen aktif
        private float length;      // panjang segmen aktif
        private int facing = 1;
        private bool finished;

        private void Start()
        {
            // Defaults the measuring space to the character's nearest parent canvas, so
            // junctionRadius and goalRadius are in that canvas's units.
            if (referenceRect == null && character != null)
            {
                Canvas c = character.GetComponentInParent<Canvas>();
                if (c != null) referenceRect = c.transform as RectTransform;
            }

            // An empty list still gives index 0, and HasValidSegment then keeps Update from
            // running.
            curSeg = Mathf.Clamp(startSegment, 0, Mathf.Max(0, segments.Count - 1));
            dist = 0f;
            RecalcLength();
            Apply();
        }

        private void Update()
        {
            if (finished || character == null || !HasValidSegment()) return;
            RecalcLength();
            if (length <= 0f) return;

            // --- Input ---
            float t = Mathf.Clamp01(dist / length);
            Vector2 fwd = WorldTangent(curSeg, t); // arah "maju" di titik ini

            Vector2 input = joystick != null
                ? joystick.Direction
                : new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

            float proj = Vector2.Dot(input, fwd);
            // Input below the threshold is zeroed, so there is no movement and no junction change,
            // and facing is kept.
            if (Mathf.Abs(proj) < moveThreshold) proj = 0f;

            float nextDist = dist + proj * moveSpeed * Time.deltaTime;

            // Only a move that would pass an end consults the junction. The overshoot beyond the
            // end is dropped, so the character lands exactly on a segment end that frame.
            if (proj > 0f && nextDist > length)
            {
                HandleJunction(1, input);
            }
            else if (proj < 0f && nextDist < 0f)
            {
                HandleJunction(0, input);
            }
            else
            {
                dist = Mathf.Clamp(nextDist, 0f, length);
                if (proj > 0f) facing = 1;
                else if (proj < 0f) facing = -1;
            }

            Apply();
            CheckGoal();
        }

        /// <summary>
        /// Di ujung segmen, cari cabang lain yang terhubung di ujung ini.
        /// Pilih cabang yang ARAH KELUARNYA paling cocok dengan arah yang ditekan
        /// di atas joystick. Kalau pilihan terbaik masih di bawah turnThreshold,
        /// karakter tetap di ujung.
        /// </summary>
        private void HandleJunction(int end, Vector2 input)
        {
            // The junction point is the world position of the end being left: t 0 for end 0, t 1
            // for end 1.
            Vector3 juncWorld = WorldPos(curSeg, end == 0 ? 0f : 1f);

            int bestSeg = -1;
            int bestEnd = 0;
            float bestScore = float.NegativeInfinity;

            for (int s = 0; s < segments.Count; s++)
            {
                if (segments[s] == null || segments[s].Spline == null) continue;
                for (int e = 0; e <= 1; e++)
                {
                    // Every other segment end is a candidate, including the current segment's
                    // opposite end if it lies within the radius; only the end being left is
                    // skipped.
                    if (s == curSeg && e == end) continue;
                    Vector3 cand = WorldPos(s, e == 0 ? 0f : 1f);
                    // Candidates farther than junctionRadius in referenceRect units (40 by
                    // default) are not joined here.
                    if (PixelDistance(juncWorld, cand) > junctionRadius) continue;

                    // arah "keluar" dari kandidat: kalau ujung 0 keluar = tangent +, kalau ujung 1 = tangent -
                    Vector2 outDir = (e == 0) ? WorldTangent(s, 0f) : -WorldTangent(s, 1f);
                    // The score is the raw dot product, so it also grows with input length.
                    // Example: input (1, 0) scores 1 for a branch leaving rightward and 0 for one
                    // leaving upward, so the rightward branch wins.
                    float score = Vector2.Dot(input, outDir);
                    if (score > bestScore)
                    {
                        bestScore = score;
                        bestSeg = s;
                        bestEnd = e;
                    }
                }
            }

            // With the default turnThreshold of 0, a best branch pointing more than 90 degrees
            // away from the input is refused and the character waits at the end.
            if (bestSeg >= 0 && bestScore >= turnThreshold)
            {
                curSeg = bestSeg;
                RecalcLength();
                // Entering at end 0 starts at distance 0 facing forward. Entering at end 1 starts
                // at the full length facing backward, so continued input keeps moving the
                // character away from the junction.
                dist = bestEnd == 0 ? 0f : length;
                facing = (bestEnd == 0) ? 1 : -1; // ikuti arah hadap cabang
            }
            else
            {
                // When no branch is taken, the character is clamped to the end it reached.
                dist = (end == 0) ? 0f : length;
            }
        }

        private void Apply()
        {
            if (!HasValidSegment() || character == null) return;
            float t = (length > 0f) ? Mathf.Clamp01(dist / length) : 0f;

            Vector3 world = WorldPos(curSeg, t);
            world.z = character.position.z;
            character.position = world;

            if (flipByDirection)
            {
                // facing is along the segment; the sprite follows the on-screen horizontal direction.
                float arahX = WorldTangent(curSeg, t).x * facing;
                Vector3 s = character.localScale;
                // Near-vertical motion (|x| no more than 0.01) leaves the previous flip in place.
                if (Mathf.Abs(arahX) > 0.01f) s.x = Mathf.Abs(s.x) * (arahX > 0f ? 1f : -1f);
                character.localScale = s;
            }
        }

        private void CheckGoal()
        {
            if (goalMarker == null) return;
            // Goal distance is measured in the same units as junctions, so a goalRadius of 60
            // counts as reached within 60 units of goalMarker.
            float d = PixelDistance(character.position, goalMarker.position);
            if (d <= goalRadius) ReachGoal();
        }

        private void ReachGoal()
        {
            // Setting finished stops Update, so the event fires once per run.
            finished = true;
            Telrotor.Events.GameEventManager.TriggerMiniGameSuccess(miniGameId);
            onReachGoal?.Invoke();
        }

        /// <summary>Kembali ke segmen awal / posisi awal (untuk tombol ulang).</summary>
        public void ResetToStart()
        {
            finished = false;
            curSeg = Mathf.Clamp(startSegment, 0, Mathf.Max(0, segments.Count - 1));
            dist = 0f;
            facing = 1;
            RecalcLength();
            Apply();
        }

        // ------------------------------------------------------------------
        // Helpers ruang koordinat (sama seperti versi satu-track, tapi per segmen)
        // ------------------------------------------------------------------
        private bool HasValidSegment()
        {
            // Guards against an out-of-range startSegment, a null list entry or a container
            // without a spline.
            return segments != null && curSeg >= 0 && curSeg < segments.Count
                   && segments[curSeg] != null && segments[curSeg].Spline != null;
        }

        private void RecalcLength()
        {
            length = HasValidSegment() ? segments[curSeg].Spline.GetLength() : 0f;
        }

        /// <summary>Posisi world pada segmen tertentu di normal t.</summary>
        private Vector3 WorldPos(int seg, float t)
        {
            SplineContainer sc = segments[seg];
            float3 p = SplineUtility.EvaluatePosition(sc.Spline, Mathf.Clamp01(t));
            return sc.transform.TransformPoint(new Vector3(p.x, p.y, p.z));
        }

        /// <summary>Arah jalan (tangent) world pada segmen tertentu di normal t.</summary>
        private Vector2 WorldTangent(int seg, float t)
        {
            SplineContainer sc = segments[seg];
            float3 tan = SplineUtility.EvaluateTangent(sc.Spline, Mathf.Clamp01(t));
            // TransformDirection applies the container's rotation but not its scale, and z is
            // dropped because movement happens on the canvas plane.
            Vector3 dir = sc.transform.TransformDirection(new Vector3(tan.x, tan.y, tan.z));
            Vector2 v = new Vector2(dir.x, dir.y);
            // A degenerate tangent falls back to +X rather than normalizing a near-zero vector.
            return (v.sqrMagnitude > 0.0001f) ? v.normalized : Vector2.right;
        }

        private Vector2 PixelPoint(Vector3 world)
        {
            if (referenceRect != null)
            {
                // Converting both points into referenceRect's local space makes the distances
                // independent of canvas scaling.
                Vector3 local = referenceRect.InverseTransformPoint(world);
                return new Vector2(local.x, local.y);
            }
            // Without a reference rect, raw world x and y are used, so the radii are in world
            // units.
            return new Vector2(world.x, world.y);
        }

        private float PixelDistance(Vector3 worldA, Vector3 worldB)
        {
            return Vector2.Distance(PixelPoint(worldA), PixelPoint(worldB));
        }
    }
}
