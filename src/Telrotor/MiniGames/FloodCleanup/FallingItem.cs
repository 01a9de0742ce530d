/*
 * Defines a data asset for one falling item and a UI component that moves that item down a canvas,
 * floats or removes it when it reaches the flood, and flies it to a trash bin when clicked. Setup
 * supplies the controller, the fall speed, the fallback threshold and the sprite that the
 * per-frame code reads. The controller pauses all motion and clicks through IsPlaying, and it
 * receives the splash, miss, collected and deposit calls. A three-value state keeps falling,
 * floating and collecting apart, and once the item is Collected, Update and clicks do nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Telrotor.MiniGames.FloodCleanup
{
    /// <summary>
    /// ScriptableObject berisi data satu benda yang jatuh, mis. "Busa Tisu".
    /// Buat asset-nya lewat menu: Telrotor > MiniGames > Falling Item Data.
    /// </summary>
    [CreateAssetMenu(menuName = "Telrotor/MiniGames/Falling Item Data", fileName = "NewFallingItem")]
    public class FallingItemData : ScriptableObject
    {
        public string id;
        public string itemName;

        [Tooltip("Gambar benda yang tampil saat jatuh.")]
        public Sprite sprite;

        [TextArea(2, 4)]
        [Tooltip("Catatan edukasi (opsional), mis. mengapa benda ini menyebabkan banjir.")]
        public string educationalNote;

        [Tooltip("Centang jika benda ini adalah SAMPAH/penyebab banjir yang harus dibuang. " +
                 "Kosongkan untuk benda yang seharusnya TIDAK dibuang.")]
        public bool isTrash = true;
    }

    /// <summary>
    /// Prefab benda jatuh. Prefab ini bersifat generik — sprite diisi otomatis dari
    /// FallingItemData lewat <see cref="Setup"/>.
    ///
    /// Setting prefab:
    ///  - RectTransform (di-require), Image (untuk sprite — bisa pakai Image di prefab langsung),
    ///    dan komponen ini.
    /// </summary>
    /// <remarks>
    /// Hilang ke air dilaporkan sebagai miss tepat sekali per item
    /// (lihat <see cref="FloodCleanupController.NotifyMissed"/>).
    /// Setelah menabrak air, benda TIDAK lagi mengikuti kecepatan jatuh
    /// — sebaliknya mengambang di atas permukaan banjir dan mengikuti naik-turunnya air.
    /// </remarks>
    [RequireComponent(typeof(RectTransform))]
    public class FallingItem : MonoBehaviour, IPointerClickHandler
    {
        [Header("UI")]
        [Tooltip("Image untuk sprite benda. Jika kosong, memakai Image di objek ini.")]
        public Image iconImage;

        [Header("Animasi Buang")]
        [Tooltip("Durasi animasi terbang ke tempat sampah (detik).")]
        public float collectDuration = 0.35f;

        [Header("Mengapung di Air")]
        [Tooltip("Jika true, benda yang menyentuh air akan mengapung mengikuti permukaan (bukan langsung hilang).")]
        public bool floatOnWater = true;
        [Tooltip("Seberapa dalam benda tenggelam dari garis permukaan (piksel). Perbesar jika terlihat terlalu ke atas.")]
        public float sinkDepth = 15f;
        [Tooltip("Kecepatan benda menyesuaikan diri ke garis air.")]
        public float settleSpeed = 5f;
        [Tooltip("Amplitudo naik-turun mengapung (piksel).")]
        public float bobHeight = 6f;
        [Tooltip("Kecepatan ayunan mengapung.")]
        public float bobSpeed = 1.5f;
        [Tooltip("Goyangan miring saat mengapung (derajat).")]
        public float bobRotation = 4f;

        public FallingItemData Data { get; private set; }

        private RectTransform rect;
        private FloodCleanupController controller;
        private float fallSpeed;
        /// <summary>
        /// Fallback threshold in anchoredPosition units, used only when the controller has no flood
        /// water surface.
        /// </summary>
        private float missY;

        private enum State { Falling, Floating, Collected }
        private State state = State.Falling;

        /// <summary>Apakah poin "miss" untuk item ini sudah dihitung.</summary>
        private bool missedReported;

        /// <summary>
        /// Random phase in the range 0 to 10, so items that spawn together do not bob in step.
        /// </summary>
        private float bobSeed;

        private void Awake()
        {
            rect = GetComponent<RectTransform>();
            if (iconImage == null) iconImage = GetComponent<Image>();

            bobSeed = Random.value * 10f;
        }

        /// <summary>
        /// The sprite is replaced only when both the image and the data sprite exist; otherwise the
        /// prefab's own sprite stays.
        /// </summary>
        public void Setup(FallingItemData data, FloodCleanupController owner, float speed, float missYThreshold)
        {
            Data = data;
            controller = owner;
            fallSpeed = speed;
            missY = missYThreshold;

            if (iconImage != null && data != null && data.sprite != null)
            {
                iconImage.sprite = data.sprite;
            }
        }

        private void Update()
        {
            if (state == State.Collected) return;
            // When the controller reports it is not playing, both falling and floating items
            // freeze in place; with no controller they keep moving.
            if (controller != null && !controller.IsPlaying) return;

            switch (state)
            {
                case State.Falling:
                    UpdateFalling();
                    break;

                case State.Floating:
                    UpdateFloating();
                    break;
            }
        }

        // ===================== Falling =====================

        private void UpdateFalling()
        {
            var pos = rect.anchoredPosition;
            // For example, a speed of 200 and a deltaTime of 0.02 lower the item by 4 units this
            // frame.
            pos.y -= fallSpeed * Time.deltaTime;
            rect.anchoredPosition = pos;

            // Deteksi menyentuh permukaan banjir — pakai permukaan banjir aktif di controller.
            var water = controller != null ? controller.FloodWaterUI : null;
            // With water present, the check compares world-space y against the surface sampled at
            // the item's own world point; without water, it compares anchored y with missY
            // instead.
            bool reached = water != null
                ? transform.position.y <= water.SurfaceWorldYAtWorldPoint(transform.position)
                : pos.y <= missY;

            if (reached)
            {
                // EnterWater moves the state out of Falling, so this branch fires only once per
                // item.
                EnterWater(water);
            }
        }

        private void EnterWater(UIWaterSurface water)
        {
            if (controller != null)
            {
                controller.SplashWater(transform.position);

                // Jamin poin: laporkan miss sekali saja.
                if (!missedReported)
                {
                    // The flag keeps NotifyMissed to a single call for this item.
                    controller.NotifyMissed(this);
                    missedReported = true;
                }
            }

            // Floating needs a surface to follow, so under the missY fallback the item is removed
            // instead.
            if (floatOnWater && water != null)
            {
                // Mengapung: tinggal & bergoyang di atas permukaan banjir sampai disentuh/hilang.
                state = State.Floating;
            }
            else
            {
                // Tidak mau mengapung: langsung hilang.
                state = State.Collected;
                // State is set before Destroy, which takes effect at the end of the frame, so
                // clicks in the meantime are ignored.
                Destroy(gameObject);
            }
        }

        private void UpdateFloating()
        {
            var water = controller != null ? controller.FloodWaterUI : null;
            // If the water disappears, a floating item holds its last position and tilt.
            if (water == null) return;

            float surfaceY = water.BaselineSurfaceLocalY();

            float bob = Mathf.Sin(Time.time * bobSpeed + bobSeed) * bobHeight;
            // Example: a surface of 100, sinkDepth 15 and bob ±6 give a target between 79 and 91.
            float targetY = surfaceY - sinkDepth + bob;

            var pos = rect.anchoredPosition;
            // Easing moves the item a fraction of the remaining gap each frame; 5 × 0.02 closes a
            // tenth of it, and a product of 1 or more snaps it straight to the target.
            pos.y = Mathf.Lerp(pos.y, targetY, settleSpeed * Time.deltaTime);
            rect.anchoredPosition = pos;

            float bobRot = Mathf.Sin(Time.time * bobSpeed + bobSeed) * bobRotation;
            // Uses the same sine phase as the vertical bob, so the tilt swings ±bobRotation
            // degrees in time with the height.
            transform.localRotation = Quaternion.Euler(0f, 0f, bobRot);
        }

        // ===================== Disentuh / Dibuang =====================

        public void OnPointerClick(PointerEventData eventData)
        {
            // Boleh disentuh lagi walau state Floating.
            if (state == State.Collected) return;
            // A floating item that was already reported as missed can still be collected, so one
            // item may produce both a miss and a collected call.
            if (controller != null && !controller.IsPlaying) return;

            // Setting Collected before the flight starts blocks repeated clicks and stops Update
            // from moving the item during the animation.
            state = State.Collected;
            StartCoroutine(CollectRoutine());
        }

        private IEnumerator CollectRoutine()
        {
            Vector3 start = transform.position;
            Quaternion startRot = transform.localRotation;
            Vector3 startScale = transform.localScale;
            // Without a bin, the target equals the start, so the item only rotates upright and
            // shrinks in place.
            Vector3 target = controller != null && controller.TrashBin != null
                ? controller.TrashBin.position
                : start;

            float t = 0f;
            // The 0.01 floor prevents division by zero when collectDuration is zero or negative.
            float dur = Mathf.Max(0.01f, collectDuration);
            while (t < dur)
            {
                t += Time.deltaTime;
                // Clamp01 makes the last step land exactly on the target at 20% of the starting
                // scale.
                float a = Mathf.Clamp01(t / dur);
                transform.position = Vector3.Lerp(start, target, a);
                transform.localRotation = Quaternion.Lerp(startRot, Quaternion.identity, a);
                transform.localScale = Vector3.Lerp(startScale, startScale * 0.2f, a);
                yield return null;
            }

            // When a controller exists, this method does not destroy the object; it passes the
            // item to the controller's calls instead.
            if (controller != null)
            {
                controller.NotifyCollected(this);
                controller.DepositToPile(this);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>Membuatnya "non-aktif" — dipakai saat controller mengatur keadaan akhir.</summary>
        public void MakeInert()
        {
            state = State.Collected;
            // A running CollectRoutine is not stopped here, so an item already in flight still
            // finishes and reports.
            if (iconImage != null) iconImage.raycastTarget = false;
        }
    }
}
