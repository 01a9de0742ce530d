/*
 * Runs a packing mini-game. At Start it spawns one tappable item for each non-null entry of
 * itemPool inside playField, either spread at random or laid out on a non-overlapping grid, and
 * counts the important items. Each tap comes back from the item to OnItemTapped, which shows the
 * item's reaction lines in a bubble, then either sends an important item flying into the bag or
 * makes a wrong one bounce. The progress counter rises at tap time, but completion is checked only
 * in the callback after each flight ends, so onComplete and the win dialog follow the last
 * landing.
 */
using System.Collections;
using System.Collections.Generic;
using Telrotor.Dialog;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Telrotor.MiniGames.SiagaBag
{
    /// <summary>
    /// Mini-game "Tas Siaga": banyak benda muncul di area main (playField).
    /// Ketuk benda penting -> melayang ke tas, muncul reaksi Bima/Tara di bubble.
    /// Ketuk benda tidak penting -> goyang (salah).
    /// Semua benda penting terkumpul -> dialog menang.
    ///
    /// Isi itemPool di Inspector.
    /// </summary>
    public class SiagaBagController : MonoBehaviour
    {
        [Header("Data & Spawn")]
        [Tooltip("Semua benda yang muncul (penting & salah).")]
        public List<SiagaItemData> itemPool = new();
        public SiagaBagItem itemPrefab;
        [Tooltip("Wadah tempat benda dimunculkan (RectTransform area main).")]
        public RectTransform playField;
        public bool shuffle = true;
        [Tooltip("Jarak aman dari tepi playField saat menaruh benda (piksel).")]
        public float margin = 140f;
        [Tooltip("Skala benda saat muncul. Dipakai sebagai batas ATAS bila 'Susun Grid' aktif.")]
        public float itemScale = 1f;

        [Header("Tata Letak")]
        [Tooltip("Tempatkan benda pada kisi rapi agar tidak pernah saling menindih. Matikan hanya bila memang ingin posisi acak bebas.")]
        public bool susunGrid = true;
        [Tooltip("Seberapa jauh benda boleh bergeser dari titik tengah selnya (0 = rapi sekali, 1 = mepet tepi sel). Sedikit geseran membuat susunan terlihat alami tanpa menindih.")]
        [Range(0f, 1f)] public float acakPosisi = 0.35f;
        [Tooltip("Perkecil benda otomatis bila jumlahnya terlalu banyak untuk area main. Tanpa ini benda pasti bertumpuk dan yang tertindih tidak bisa disentuh.")]
        public bool kecilkanOtomatis = true;
        [Tooltip("Batas terkecil saat diperkecil otomatis, agar tetap mudah disentuh anak.")]
        public float skalaMinimum = 0.45f;

        [Header("Tas Siaga")]
        [Tooltip("Titik tas; benda penting terbang ke sini.")]
        public RectTransform bag;
        public float flyDuration = 0.4f;
        [Tooltip("Skala benda saat sudah berada di dalam tas.")]
        public float bagItemScale = 0.5f;

        [Header("Reaksi (bubble)")]
        public GameObject reactionBubble;
        public TextMeshProUGUI reactionNameText;
        public TextMeshProUGUI reactionText;
        public Image reactionImage;
        [Tooltip("Karakter untuk mencocokkan nama -> portrait & warna. Isi: Char_Bima, Char_Tara.")]
        public DialogCharacter[] reactionCharacters;
        [Tooltip("Lama tiap baris reaksi tampil (detik).")]
        public float reactionSeconds = 2.5f;

        [Header("UI Progress (opsional)")]
        [Tooltip("Teks kemajuan, mis. \"2/5\".")]
        public TextMeshProUGUI progressText;

        [Header("Dialog Selesai")]
        public DialogManager dialogManager;
        public DialogData winDialog;

        [Header("Events")]
        public UnityEvent onItemCorrect;
        public UnityEvent onItemWrong;
        public UnityEvent onComplete;

        int importantTotal;
        int importantCollected;
        bool finished;
        /// <summary>
        /// Holds the running reaction coroutine so that a new tap can stop it and restart the
        /// bubble.
        /// </summary>
        Coroutine reactionRoutine;

        void Start()
        {
            if (reactionBubble != null) reactionBubble.SetActive(false);
            SpawnItems();
            UpdateProgress();
        }

        // ----- spawn -----

        void SpawnItems()
        {
            if (itemPrefab == null || playField == null || itemPool == null) return;

            // Works on a copy so shuffling and null removal never reorder or shrink the Inspector
            // list.
            var data = new List<SiagaItemData>(itemPool);
            if (shuffle) Shuffle(data);
            data.RemoveAll(d => d == null);

            importantTotal = 0;
            foreach (var d in data) if (d.isImportant) importantTotal++;

            int count = data.Count;
            // With no items, importantTotal stays 0, so progress reads 0/0 and CheckComplete can
            // never finish the game.
            if (count == 0) return;

            // The margin is taken from both sides, and at least 1 unit is kept so the cell sizes
            // below are never zero or negative.
            float usableW = Mathf.Max(1f, playField.rect.width  - margin * 2f);
            float usableH = Mathf.Max(1f, playField.rect.height - margin * 2f);

            // MODE LAMA: sebar acak bebas (boleh bertumpuk) - dipertahankan bila susunGrid dimatikan.
            if (!susunGrid)
            {
                // In free mode, positions are measured from playField's centre and drawn uniformly
                // within margin of each edge, with no check against overlap.
                float hw = playField.rect.width  / 2f;
                float hh = playField.rect.height / 2f;
                foreach (var d in data)
                {
                    var item = Buat(d);
                    item.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                        Random.Range(-hw + margin, hw - margin),
                        Random.Range(-hh + margin, hh - margin));
                    item.GetComponent<RectTransform>().localScale = Vector3.one * itemScale;
                }
                return;
            }

            // MODE GRID: susun rapi sehingga tidak pernah saling menindih.
            // Banyak kolom/baris dipilih dari rasio area main,
            // agar sel hampir bujursangkar di banyak ukuran layar.
            int columns = Mathf.Max(1, Mathf.RoundToInt(Mathf.Sqrt(count * usableW / usableH)));
            // For example, 10 items on an 800 by 400 usable area give sqrt(10*800/400) ≈ 4.47,
            // which rounds to 4 columns. The cap means there are never more columns than items,
            // and rows = ceil(10/4) = 3, giving cells 200 wide and about 133 tall.
            columns = Mathf.Min(columns, count);
            int rows = Mathf.CeilToInt((float)count / columns);

            float cellW = usableW / columns;
            float cellH = usableH / rows;

            var rt = itemPrefab.GetComponent<RectTransform>();
            // The larger side of the prefab's sizeDelta stands for the item's footprint, so a wide
            // or tall sprite is sized by its longest edge.
            float baseW = Mathf.Max(1f, Mathf.Max(rt.sizeDelta.x, rt.sizeDelta.y));

            // Perkecil otomatis bila terlalu banyak, agar satu sel muat satu benda tanpa bertumpuk.
            float scale = itemScale;
            if (kecilkanOtomatis)
            {
                // The fit leaves 15% of the smaller cell side free: a 200-unit prefab in a 200 by
                // 133 cell gives 133*0.85/200 ≈ 0.57. The result never goes above itemScale or
                // below skalaMinimum, so when the minimum applies, items may be larger than their
                // cells.
                float fit = Mathf.Min(cellW, cellH) * 0.85f / baseW;
                scale = Mathf.Clamp(Mathf.Min(itemScale, fit), skalaMinimum, itemScale);
            }

            float itemSize = baseW * scale;
            // Jitter is a share of the free space on each side of an item within its cell. With an
            // item size of 113 in a 200 by 133 cell and acakPosisi at 0.35, x can shift up to
            // about 15 and y up to about 3.5.
            float jitterX = Mathf.Max(0f, (cellW - itemSize) * 0.5f) * acakPosisi;
            float jitterY = Mathf.Max(0f, (cellH - itemSize) * 0.5f) * acakPosisi;

            for (int i = 0; i < count; i++)
            {
                int col = i % columns;
                int row = i / columns;

                // Baris terakhir mungkin tidak penuh; pusatkan agar tidak menempel kiri.
                int inRow = Mathf.Min(columns, count - row * columns);
                // In the example, the last row holds 10 - 2*4 = 2 items, so it shifts right by
                // (4-2)*200/2 = 200 to sit centred.
                float rowOffset = (columns - inRow) * cellW * 0.5f;

                // Cell centres run left to right from the usable area's left edge, and rows run
                // top down from its top edge, both relative to playField's centre.
                float cx = -usableW * 0.5f + cellW * (col + 0.5f) + rowOffset;
                float cy =  usableH * 0.5f - cellH * (row + 0.5f);

                var item = Buat(data[i]);
                var irt = item.GetComponent<RectTransform>();
                irt.localScale = Vector3.one * scale;
                irt.anchoredPosition = new Vector2(
                    cx + Random.Range(-jitterX, jitterX),
                    cy + Random.Range(-jitterY, jitterY));
            }
        }

        SiagaBagItem Buat(SiagaItemData data)
        {
            var item = Instantiate(itemPrefab, playField);
            var irt = item.GetComponent<RectTransform>();
            // Centring the anchors and pivot makes anchoredPosition measure from playField's
            // centre to the item's centre, which both layout modes assume.
            irt.pivot = irt.anchorMax = irt.anchorMin = new Vector2(0.5f, 0.5f);
            item.Setup(data, this);
            return item;
        }

        // ----- interaksi -----

        public void OnItemTapped(SiagaBagItem item)
        {
            // Taps after completion, or on items without data, are ignored. The reaction shows for
            // right and wrong items alike.
            if (finished || item == null || item.Data == null) return;

            ShowReaction(item.Data.reaction);

            if (item.Data.isImportant)
            {
                // Counted before the flight so the progress text updates at once. Further taps on
                // the same item are dropped by the item's click handler once it is collecting.
                importantCollected++;
                UpdateProgress();
                onItemCorrect?.Invoke();
                // CheckComplete is passed as the callback, so completion is judged only after this
                // item reaches the bag.
                item.CollectIntoBag(bag, flyDuration, bagItemScale, CheckComplete);
            }
            else
            {
                onItemWrong?.Invoke();
                item.RejectBounce();
            }
        }

        void CheckComplete()
        {
            // A pool with no important items never completes. The finished flag stops a second
            // landing from replaying the win.
            if (finished || importantTotal <= 0) return;
            if (importantCollected >= importantTotal)
            {
                finished = true;
                onComplete?.Invoke();
                if (dialogManager != null && winDialog != null)
                {
                    dialogManager.gameObject.SetActive(true);
                    dialogManager.Play(winDialog);
                }
            }
        }

        void ShowReaction(SiagaSpeech[] lines)
        {
            if (reactionBubble == null || lines == null || lines.Length == 0) return;
            // A stopped routine never reaches its closing lines, so the bubble stays shown and the
            // new routine takes it over from the first line.
            if (reactionRoutine != null)
                StopCoroutine(reactionRoutine);
            reactionRoutine = StartCoroutine(ReactionRoutine(lines));
        }

        IEnumerator ReactionRoutine(SiagaSpeech[] lines)
        {
            reactionBubble.SetActive(true);

            for (int i = 0; i < lines.Length; i++)
            {
                var line = lines[i];
                var ch = FindCharacter(line.speaker);

                if (reactionNameText != null)
                {
                    reactionNameText.text = line.speaker;
                    if (ch != null) reactionNameText.color = ch.nameColor;
                }
                if (reactionText != null)
                    reactionText.text = line.text;

                if (reactionImage != null)
                {
                    var portrait = ch != null ? ch.portrait : null;
                    reactionImage.sprite = portrait;
                    // A speaker with no matching character or portrait hides the image instead of
                    // keeping the previous line's sprite.
                    reactionImage.enabled = portrait != null;
                }

                // Each line stays at least 0.2 s, even if reactionSeconds is zero or negative.
                yield return new WaitForSeconds(Mathf.Max(0.2f, reactionSeconds));
            }

            reactionBubble.SetActive(false);
            reactionRoutine = null;
        }

        DialogCharacter FindCharacter(string speaker)
        {
            if (reactionCharacters == null) return null;
            // The speaker must match characterName exactly, case included, and the first match
            // wins.
            for (int i = 0; i < reactionCharacters.Length; i++)
                if (reactionCharacters[i] != null && reactionCharacters[i].characterName == speaker)
                    return reactionCharacters[i];
            return null;
        }

        void UpdateProgress()
        {
            if (progressText != null)
                progressText.text = importantCollected + "/" + importantTotal;
        }

        void Shuffle<T>(List<T> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // This is a Fisher-Yates shuffle. The int overload of Random.Range excludes its
                // maximum, so j runs from i to the last index.
                int j = Random.Range(i, list.Count);
                var t = list[i]; list[i] = list[j]; list[j] = t;
            }
        }
    }
}
