/*
 * Runs a maze mini-game on a UI canvas. Each frame it moves the character the same way the
 * joystick mover does, then measures the character's distance to every listed target zone in the
 * reference rect's local units. Reaching a safe zone sets finished, which stops movement and
 * further checks; it then plays that zone's dialog or the default win dialog, reports success
 * under miniGameId and fires onReachSafe. Reaching a wrong zone plays that zone's warning dialog
 * and fires onReachWrong, limited by a cooldown. ResetGame clears finished and the cooldown so
 * that checks and movement resume.
 */
using System.Collections.Generic;
using Telrotor.Dialog;
using Telrotor.Events;
using UnityEngine;
using UnityEngine.Events;

namespace Telrotor.MiniGames.MazeSpline
{
    /// <summary>
    /// Menggerakkan karakter dengan joystick virtual (pondasi proyek bergerak).
    /// Variasi mini-game dibangun DI ATASNYA tanpa mengubah fisik gerak:
    ///   tandai target (RectTransform) di alur mana saja; posisi karakter vs
    ///   target dicek tiap frame. Yang AMAN = menang; yang SALAH = peringatan.
    ///
    /// Jarak dibandingkan dalam piksel lokal canvas RectTransform agar akurat
    /// di layar berapa pun. Hanya gerak + dialog + event; tanpa cutscene.
    /// </summary>
    public class MazeGameController : MonoBehaviour
    {
        [Header("Karakter & Input")]
        public RectTransform character;
        public VirtualJoystick joystick;
        [Tooltip("Batas area agar karakter tidak keluar (opsional).")]
        public RectTransform bounds;

        [Header("Gerak")]
        public float moveSpeed = 400f;
        public bool flipByDirection = true;

        [Header("Dialog")]
        [Tooltip("DialogManager untuk memutar dialog gameplay (panduan/menang/salah).")]
        public DialogManager dialogManager;
        [Tooltip("Dialog panduan singkat saat mulai bermain (opsional).")]
        public DialogData guideDialog;
        [Tooltip("Mainkan panduan otomatis setelah delay. Matikan bila ingin dipicu manual (mis. dari onDialogComplete dialog intro).")]
        public bool playGuideOnStart = false;
        public float guideDelay = 0.5f;
        [Tooltip("Dialog menang bawaan bila sebuah target AMAN tidak punya dialog sendiri.")]
        public DialogData defaultWinDialog;

        /// <summary>
        /// Target radii are compared in this rect's local units, so they stay consistent however
        /// the canvas is scaled.
        /// </summary>
        [Tooltip("RectTransform acuan jarak (piksel). Kosong = Canvas karakter.")]
        public RectTransform referenceRect;
        [Header("Tujuan")]
        public List<MazeTarget> targets = new();
        [Tooltip("Jeda sebelum tujuan SALAH bisa memicu dialog lagi (detik).")]
        public float wrongCooldown = 1.5f;

        [Header("Selesai / Event")]
        public string miniGameId = "MazeSafePlace";
        [Tooltip("Dipanggil saat sampai tempat AMAN (untuk konfeti/hadiah/musik menang).")]
        public UnityEvent onReachSafe;
        [Tooltip("Dipanggil saat sampai tempat SALAH.")]
        public UnityEvent onReachWrong;

        int facing = 1;
        bool finished;
        /// <summary>
        /// Starts far in the past so the first wrong target fires at once instead of waiting out
        /// the cooldown.
        /// </summary>
        float lastWrongTime = -999f;

        [System.Serializable]
        public class MazeTarget
        {
            [Tooltip("Nama tempat, mis. Posko / Sungai (untuk memudahkan di editor).")]
            public string label;
            [Tooltip("Titik tujuan (posisi + radius). Buat RectTransform kosong di lokasi tujuan.")]
            public RectTransform zone;
            [Tooltip("Centang jika ini tempat AMAN (jawaban benar).")]
            public bool isSafe;
            [Tooltip("Dialog saat sampai di sini (menang bila aman, peringatan bila salah).")]
            public DialogData dialog;
            [Tooltip("Radius area tujuan (piksel).")]
            public float radius = 70f;
        }

        void Start()
        {
            // GetComponentInParent also checks the character itself. If no Canvas is found,
            // distances fall back to raw world x and y.
            if (referenceRect == null && character != null)
            {
                var c = character.GetComponentInParent<Canvas>();
                if (c != null) referenceRect = c.transform as RectTransform;
            }

            // Invoke calls PlayGuide by name after the delay, and a negative delay is clamped to
            // 0.
            if (playGuideOnStart && guideDialog != null)
                Invoke(nameof(PlayGuide), Mathf.Max(0f, guideDelay));
        }

        public void PlayGuide() { PlayDialog(guideDialog); }

        void Update()
        {
            if (character == null) return;
            // Movement stops once finished is set, so after reaching the safe zone the character
            // stays put until ResetGame is called.
            if (!finished) MoveCharacter();
            CheckTargets();
        }

        void MoveCharacter()
        {
            Vector2 dir = joystick != null
                ? joystick.Direction
                : new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            if (dir.sqrMagnitude > 1f) dir = dir.normalized;

            character.anchoredPosition += dir * moveSpeed * Time.deltaTime;

            if (flipByDirection && Mathf.Abs(dir.x) > 0.01f)
            {
                facing = dir.x >= 0f ? 1 : -1;
                var s = character.localScale;
                s.x = Mathf.Abs(s.x) * facing;
                character.localScale = s;
            }

            ClampToBounds();
        }

        void CheckTargets()
        {
            if (finished || targets == null) return;

            for (int i = 0; i < targets.Count; i++)
            {
                var tg = targets[i];
                if (tg == null || tg.zone == null) continue;

                // Targets are checked in list order and the first zone containing the character's
                // pivot wins, so an earlier entry takes precedence where zones overlap.
                if (PixelDistance(character.position, tg.zone.position) <= tg.radius)
                {
                    if (tg.isSafe) ReachSafe(tg);
                    else ReachWrong(tg);
                    // Returning after one hit means a single frame never triggers two targets.
                    return;
                }
            }
        }

        void ReachSafe(MazeTarget tg)
        {
            // Set first so that later frames skip both movement and target checks.
            finished = true;
            PlayDialog(tg.dialog != null ? tg.dialog : defaultWinDialog);
            GameEventManager.TriggerMiniGameSuccess(miniGameId);
            onReachSafe?.Invoke();
        }

        void ReachWrong(MazeTarget tg)
        {
            // While the character stays inside a wrong zone, this check passes again every
            // wrongCooldown seconds, so the warning repeats at that interval. A zone with no
            // dialog still fires onReachWrong.
            if (Time.time - lastWrongTime < wrongCooldown) return;
            lastWrongTime = Time.time;
            PlayDialog(tg.dialog);
            onReachWrong?.Invoke();
        }

        void PlayDialog(DialogData data)
        {
            // The manager's GameObject is activated before Play so a manager left inactive in the
            // scene can still show the dialog. A null manager or null data is skipped silently.
            if (dialogManager != null && data != null)
            {
                dialogManager.gameObject.SetActive(true);
                dialogManager.Play(data);
            }
        }

        void ClampToBounds()
        {
            if (bounds == null) return;
            var corners = new Vector3[4];
            bounds.GetWorldCorners(corners);
            Vector3 p = character.position;
            p.x = Mathf.Clamp(p.x, corners[0].x, corners[2].x);
            p.y = Mathf.Clamp(p.y, corners[0].y, corners[2].y);
            character.position = p;
        }

        Vector2 PixelPoint(Vector3 world)
        {
            if (referenceRect != null)
            {
                // The point is expressed in referenceRect's local space, which removes any scaling
                // above it. A radius of 70 therefore means 70 canvas units on any screen size.
                var lp = referenceRect.InverseTransformPoint(world);
                return new Vector2(lp.x, lp.y);
            }
            return new Vector2(world.x, world.y);
        }

        float PixelDistance(Vector3 a, Vector3 b)
        {
            return Vector2.Distance(PixelPoint(a), PixelPoint(b));
        }

        public void ResetGame()
        {
            // Does not move the character or stop a dialog that is already playing. It only
            // reopens target checks and lets the next wrong hit fire immediately.
            finished = false;
            lastWrongTime = -999f;
        }
    }
}
