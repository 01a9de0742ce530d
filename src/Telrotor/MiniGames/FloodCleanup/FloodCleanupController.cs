/*
 * Runs a catch-the-falling-trash minigame. A spawn coroutine drops random items from above a play
 * field, and results come back through NotifyCollected and NotifyMissed, which change the score
 * and a target flood level. Update eases the shown flood level toward that target, drives
 * whichever water visuals are assigned, and counts the timer down. Reaching the target score or
 * running out of time calls Win, and a target flood of 1 calls Lose; both stop spawning and check
 * IsPlaying, so only the first outcome takes effect. DepositToPile keeps caught trash in a capped
 * pile inside the bin and shakes the bin, while throttled reaction bubbles respond to successes,
 * misses and low time.
 */
using System.Collections;
using System.Collections.Generic;
using Telrotor.Dialog;
using Telrotor.Events;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Telrotor.MiniGames.FloodCleanup
{
    /// <summary>
    /// Satu baris reaksi karakter (nama pembicara dan teks).
    /// </summary>
    [System.Serializable]
    public class ReactionLine
    {
        /// <summary>
        /// FindCharacter matches this against DialogCharacter.characterName by exact string
        /// equality, so a spelling difference leaves the bubble without a portrait or name color.
        /// </summary>
        public string speaker;
        [TextArea(1, 3)] public string text;

        public ReactionLine() { }
        public ReactionLine(string speaker, string text)
        {
            this.speaker = speaker;
            this.text = text;
        }
    }

    /// <summary>
    /// Controller minigame "Flood Cleanup":
    /// benda-benda jatuh dari atas, pemain menangkap sampah & membuangnya ke tempat sampah.
    /// Jika salah ketuk / sampah lewat, air banjir naik.
    /// </summary>
    public class FloodCleanupController : MonoBehaviour
    {
        [Header("Data")]
        [Tooltip("Kumpulan jenis benda yang bisa muncul (sampah & bukan sampah).")]
        public List<FallingItemData> itemPool = new List<FallingItemData>();

        [Header("Spawning")]
        public FallingItem fallingItemPrefab;
        [Tooltip("Container tempat benda jatuh (biasanya RectTransform full-screen).")]
        public RectTransform playField;
        [Tooltip("Jeda antar spawn benda (detik).")]
        public float spawnInterval = 1f;
        [Tooltip("Rentang kecepatan jatuh (min, max) dalam piksel/detik.")]
        public Vector2 fallSpeedRange = new Vector2(150f, 300f);
        [Tooltip("Jarak aman dari tepi kiri/kanan saat spawn.")]
        public float horizontalMargin = 80f;
        [Tooltip("Tinggi garis 'tanah' dari bawah playField. Benda yang lewat garis ini dianggap terlewat.")]
        public float groundOffset = 120f;

        [Header("Target")]
        [Tooltip("Tempat sampah utama — objek yang BERGETAR saat sampah masuk.")]
        public RectTransform trashBin;
        [Tooltip("Lubang tempat sampah — TARGET benda terbang & lokasi menumpuk. Kosong = pakai Trash Bin.")]
        public RectTransform trashBinHole;

        [Header("Flood (Air Banjir)")]
        [Tooltip("Image/RectTransform air. Tingginya berubah sesuai level air (0..1).")]
        public RectTransform floodWater;
        [Range(0f, 1f)] public float startFloodLevel = 0.1f;
        public float floodMinHeight = 60f;
        /// <summary>
        /// ApplyFloodVisual lerps between the min and max heights by level, so level 0.5 gives 60 +
        /// 0.5 * 840 = 480.
        /// </summary>
        public float floodMaxHeight = 900f;
        [Tooltip("Kenaikan level air saat SAMPAH terlewat (0..1).")]
        public float floodRiseOnMissedTrash = 0.12f;
        [Tooltip("Kenaikan level air saat salah membuang benda BUKAN sampah.")]
        public float floodRiseOnWrongTap = 0.06f;
        [Tooltip("Penurunan level air saat berhasil membuang sampah.")]
        public float floodDropOnCorrect = 0.03f;
        [Tooltip("Kecepatan animasi naik/turun air.")]
        public float floodLerpSpeed = 3f;
        [Tooltip("Slider indikator ketinggian banjir (opsional). Nilai 0..1 mengikuti level air.")]
        public Slider floodSlider;

        [Header("Flood - Air World-Space (opsional)")]
        [Tooltip("Transform objek air world-space (mis. ZippyWater2D). Posisi Y-nya dinaikkan sesuai level banjir. Pakai ini jika airnya berbasis Sprite/Mesh, bukan UI Image.")]
        public Transform floodWaterObject;
        [Tooltip("Posisi Y dunia saat level 0 (air paling rendah).")]
        public float waterWorldLowY = 0f;
        [Tooltip("Posisi Y dunia saat level 1 (banjir penuh / menutupi layar).")]
        public float waterWorldHighY = 5f;

        [Header("Flood - Air Interaktif UI (opsional)")]
        [Tooltip("Air interaktif berbasis UI (UIWaterSurface). FillLevel-nya mengikuti level banjir, dan memantul saat benda jatuh menyentuhnya.")]
        public UIWaterSurface floodWaterUI;
        [Tooltip("Atur ketinggian air UI lewat POSISI (geser objek naik/turun), bukan stretch. Lebih bagus karena tekstur & gelombang tidak melar. Air jadi blok berukuran tetap.")]
        public bool waterUIUsePosition = true;
        [Tooltip("anchoredPosition.y air UI saat level 0 (air paling rendah, biasanya di bawah layar).")]
        public float waterUILowY = -650f;
        [Tooltip("anchoredPosition.y air UI saat level 1 (banjir penuh).")]
        public float waterUIHighY;
        [Tooltip("Kekuatan cipratan saat benda menyentuh air.")]
        public float splashForce = 90f;

        [Header("Tempat Sampah (tumpukan & getar)")]
        [Tooltip("Wadah tempat sampah menumpuk. Kosongkan untuk pakai Trash Bin.")]
        public RectTransform pileContainer;
        [Tooltip("Jumlah maksimum sampah yang menumpuk (paling tua dihapus).")]
        public int maxPileItems = 20;
        [Tooltip("Skala sampah saat menumpuk di tempat sampah.")]
        public float pileItemScale = 0.4f;
        [Tooltip("Kekuatan getaran tempat sampah (piksel).")]
        public float binShakeStrength = 12f;
        [Tooltip("Durasi getaran tempat sampah (detik).")]
        public float binShakeDuration = 0.25f;

        [Header("Game")]
        [Tooltip("Durasi permainan (detik). 0 = tanpa batas waktu.")]
        public float gameDuration = 60f;
        [Tooltip("Skor untuk menang lebih awal. 0 = cukup bertahan sampai waktu habis.")]
        public int targetScore = 0;
        [Tooltip("ID minigame yang dikirim ke GameEventManager saat menang.")]
        public string miniGameId = "FloodCleanup";

        [Header("UI")]
        public TextMeshProUGUI scoreText;
        public TextMeshProUGUI timerText;

        [Header("Events")]
        public UnityEvent onWin;
        public UnityEvent onLose;

        [Header("Reaksi Dalam Game (bubble)")]
        [Tooltip("Panel bubble reaksi. Aktif sesaat lalu disembunyikan otomatis.")]
        public GameObject reactionBubble;
        [Tooltip("Teks nama pembicara di bubble (opsional).")]
        public TextMeshProUGUI reactionNameText;
        [Tooltip("Teks isi reaksi di bubble.")]
        public TextMeshProUGUI reactionText;
        [Tooltip("Gambar karakter di bubble reaksi (opsional).")]
        public Image reactionImage;
        [Tooltip("Berapa lama bubble tampil (detik).")]
        public float reactionSeconds = 2f;
        [Tooltip("Jeda minimal antar reaksi 'berhasil' agar tidak terlalu ramai (detik).")]
        public float reactionCooldown = 3f;
        [Range(0f, 1f), Tooltip("Peluang muncul reaksi saat berhasil membuang sampah.")]
        public float successReactionChance = 0.5f;
        [Tooltip("Sisa waktu (detik) yang memicu reaksi 'waktu hampir habis'.")]
        public float timeLowThreshold = 10f;
        [Tooltip("Karakter untuk mencocokkan nama pembicara -> portrait & warna. Isi: Char_Bima, Char_Tara.")]
        public DialogCharacter[] reactionCharacters;

        [Tooltip("Reaksi saat berhasil memasukkan sampah (dipilih acak).")]
        public ReactionLine[] successLines =
        {
            new ReactionLine("Bima", "Hebat!"),
            new ReactionLine("Bima", "Lingkungan jadi lebih bersih!"),
            new ReactionLine("Tara", "Bagus sekali!"),
            new ReactionLine("Tara", "Ayo, tangkap benda berikutnya!"),
            new ReactionLine("Bima", "Cepat sekali!"),
            new ReactionLine("Tara", "Kalian luar biasa!"),
        };
        [Tooltip("Reaksi saat ada sampah terlewat (dipilih acak).")]
        public ReactionLine[] missLines =
        {
            new ReactionLine("Bima", "Oh tidak..."),
            new ReactionLine("Bima", "Masih ada benda yang tertinggal."),
            new ReactionLine("Tara", "Ayo, kita coba lagi!"),
            new ReactionLine("Tara", "Kita pasti bisa menjaga lingkungan!"),
        };
        [Tooltip("Reaksi saat waktu hampir habis (dipilih acak).")]
        public ReactionLine[] timeLowLines =
        {
            new ReactionLine("Bima", "Sedikit lagi!"),
            new ReactionLine("Tara", "Ayo... semangat!"),
        };

        [Header("Dialog Akhir (opsional)")]
        [Tooltip("DialogManager untuk memainkan dialog akhir. Kosong = dilewati.")]
        public DialogManager endDialogManager;
        [Tooltip("Dialog saat MENANG (mis. selamat + tips edukasi).")]
        public DialogData winDialog;
        [Tooltip("Dialog saat KALAH (mis. ayo coba lagi).")]
        public DialogData loseDialog;

        /// <summary>
        /// Kept oldest first, so DepositToPile can trim from index 0.
        /// </summary>
        private readonly List<RectTransform> pile = new List<RectTransform>();
        private int score;
        private float timeLeft;
        /// <summary>
        /// currentFlood is the level being shown, and targetFlood is the level the game logic uses;
        /// losing is checked on targetFlood, so the game can end before the water is drawn at the
        /// top.
        /// </summary>
        private float currentFlood;
        private float targetFlood;
        private Coroutine spawnRoutine;

        // Simpan transform asli tempat sampah agar getaran tidak menumpuk.
        private Vector2 binHomePos;
        private Vector3 binHomeScale;
        /// <summary>
        /// Set once and never reset, so later restarts and shakes keep using the first captured
        /// transform as home.
        /// </summary>
        private bool binHomeCaptured;
        private Coroutine binShakeRoutine;
        private bool timeLowShown;
        private Coroutine reactionRoutine;
        /// <summary>
        /// Starting far in the past lets the first non-forced reaction pass the cooldown check
        /// right away.
        /// </summary>
        private float lastReactionAt = -999f;

        /// <summary>Lokasi target benda terbang: lubang tempat sampah bila ada, kalau tidak sampah utama.</summary>
        public RectTransform TrashBin => trashBinHole != null ? trashBinHole : trashBin;
        public int Score => score;
        public UIWaterSurface FloodWaterUI => floodWaterUI;
        public bool IsPlaying { get; private set; }

        private void Start()
        {
            // The game starts as soon as the component starts, without any outside call.
            StartGame();
        }

        public void StartGame()
        {
            score = 0;
            timeLeft = gameDuration;
            // Both levels start equal, so the water starts at rest instead of animating in from
            // the previous game's level.
            currentFlood = targetFlood = Mathf.Clamp01(startFloodLevel);
            IsPlaying = true;

            // Capturing only once means a restart while the bin is mid-shake cannot record a
            // shaken position as home.
            if (trashBin != null && !binHomeCaptured)
            {
                binHomePos = trashBin.anchoredPosition;
                binHomeScale = trashBin.localScale;
                binHomeCaptured = true;
            }

            // Bersihkan tumpukan sampah hasil dari game sebelumnya.
            for (int i = 0; i < pile.Count; i++)
            {
                if (pile[i] != null) Destroy(pile[i].gameObject);
            }
            pile.Clear();

            timeLowShown = false;
            if (reactionBubble != null) reactionBubble.SetActive(false);

            if (floodSlider != null)
            {
                floodSlider.minValue = 0f;
                floodSlider.maxValue = 1f;
                floodSlider.interactable = false;
            }

            UpdateScoreUI();
            UpdateTimerUI();
            ApplyFloodVisual(currentFlood);

            // Stopping the old loop before starting a new one keeps a restart from running two
            // spawn loops at the same time.
            if (spawnRoutine != null) StopCoroutine(spawnRoutine);
            spawnRoutine = StartCoroutine(SpawnLoop());
        }

        private IEnumerator SpawnLoop()
        {
            // IsPlaying is only checked after each wait, so Win and Lose also stop the coroutine
            // directly to prevent one more spawn.
            while (IsPlaying)
            {
                // The first item spawns right away, and later ones follow every spawnInterval
                // seconds.
                SpawnOne();
                yield return new WaitForSeconds(spawnInterval);
            }
        }

        private void SpawnOne()
        {
            if (fallingItemPrefab == null || playField == null || itemPool == null || itemPool.Count == 0)
                return;

            FallingItemData data = itemPool[Random.Range(0, itemPool.Count)];
            FallingItem item = Instantiate(fallingItemPrefab, playField);
            RectTransform rt = item.GetComponent<RectTransform>();

            // Spawn di area atas playField agar tidak langsung lewat batas bawah.
            rt.pivot = rt.anchorMax = rt.anchorMin = new Vector2(0.5f, 0.5f);
            // With pivot and anchors centered, anchoredPosition is measured from the field center,
            // so a 1080x1920 field gives x between -460 and 460 and a start y of 1060, above the
            // top edge.
            float halfW = playField.rect.width / 2f;
            float halfH = playField.rect.height / 2f;
            float x = Random.Range(-halfW + horizontalMargin, halfW - horizontalMargin);
            float startY = halfH + 100f; // di luar atas
            rt.anchoredPosition = new Vector2(x, startY);

            float bottomY = -halfH + groundOffset;
            float speed = Random.Range(fallSpeedRange.x, fallSpeedRange.y);
            // The controller passes itself in, along with the speed and the ground line that the
            // item is measured against.
            item.Setup(data, this, speed, bottomY);
        }

        /// <summary>Dipanggil FallingItem saat ditangkap (ketuk / masuk tempat sampah).</summary>
        public void NotifyCollected(FallingItem item)
        {
            // Reports that arrive after the game has ended are ignored, so they cannot change the
            // score or the flood.
            if (!IsPlaying || item == null || item.Data == null) return;

            if (item.Data.isTrash)
            {
                score++;
                // A correct drop lowers the flood by 0.03 by default, clamped so it never goes
                // below 0.
                targetFlood = Mathf.Clamp01(targetFlood - floodDropOnCorrect);
                UpdateScoreUI();

                // This reaction is not forced, so it must pass both the random chance and the
                // cooldown.
                if (Random.value <= successReactionChance)
                    ShowReaction(successLines);

                if (targetScore > 0 && score >= targetScore)
                {
                    // Returning right after Win skips any further handling once the game is over.
                    Win();
                    return;
                }
            }
            else
            {
                // Salah ketuk benda bukan sampah -> banjir naik.
                targetFlood = Mathf.Clamp01(targetFlood + floodRiseOnWrongTap);
                // Catching something that is not trash raises the flood and can end the game.
                CheckFloodLose();
            }
        }

        /// <summary>Dipanggil FallingItem saat terlewat (jatuh ke tanah).</summary>
        public void NotifyMissed(FallingItem item)
        {
            if (!IsPlaying || item == null || item.Data == null) return;

            // Items that are not trash can fall past the ground line without any penalty.
            if (item.Data.isTrash)
            {
                targetFlood = Mathf.Clamp01(targetFlood + floodRiseOnMissedTrash);
                // Forced, so a miss always shows a reaction even during the cooldown.
                ShowReaction(missLines, true);
                CheckFloodLose();
            }
        }

        private void Update()
        {
            // Animasi level air mengikuti target.
            currentFlood = Mathf.MoveTowards(currentFlood, targetFlood, floodLerpSpeed * Time.deltaTime);
            ApplyFloodVisual(currentFlood);

            if (!IsPlaying) return;

            if (gameDuration > 0f)
            {
                timeLeft -= Time.deltaTime;
                // Time running out counts as a win, which fits surviving until the end with the
                // flood below 1.
                if (timeLeft <= 0f)
                {
                    timeLeft = 0f;
                    UpdateTimerUI();
                    Win();
                    return;
                }

                // Shown at most once per game because StartGame resets timeLowShown.
                if (!timeLowShown && timeLeft <= timeLowThreshold)
                {
                    timeLowShown = true;
                    ShowReaction(timeLowLines, true);
                }

                UpdateTimerUI();
            }
        }

        private void CheckFloodLose()
        {
            // Only the clamped target can reach exactly 1, so a loss happens when a rise hits the
            // upper clamp.
            if (targetFlood >= 1f) Lose();
        }

        private void Win()
        {
            // This guard makes the first outcome final, so a late Lose cannot follow a Win.
            if (!IsPlaying) return;
            IsPlaying = false;
            if (spawnRoutine != null) StopCoroutine(spawnRoutine);

            // Only a win is reported to GameEventManager; Lose has no matching call.
            GameEventManager.TriggerMiniGameSuccess(miniGameId);
            onWin?.Invoke();
            if (endDialogManager != null && winDialog != null)
            {
                // The dialog manager's object is activated first so it can run even if it was
                // hidden in the scene.
                endDialogManager.gameObject.SetActive(true);
                endDialogManager.Play(winDialog);
            }
        }

        private void Lose()
        {
            if (!IsPlaying) return;
            IsPlaying = false;
            if (spawnRoutine != null) StopCoroutine(spawnRoutine);
            onLose?.Invoke();
            if (endDialogManager != null && loseDialog != null)
            {
                endDialogManager.gameObject.SetActive(true);
                endDialogManager.Play(loseDialog);
            }
        }

        private void UpdateScoreUI()
        {
            if (scoreText != null) scoreText.text = score.ToString();
        }

        private void UpdateTimerUI()
        {
            // Rounding up keeps the display from showing 0 while time remains, so 0.2 seconds left
            // shows 1.
            if (timerText != null) timerText.text = Mathf.CeilToInt(timeLeft).ToString();
        }

        /// <summary>
        /// Each assigned visual is driven on its own, so any combination of stretched UI, slider,
        /// world-space object and interactive UI water follows the same level.
        /// </summary>
        private void ApplyFloodVisual(float level)
        {
            if (floodWater != null)
            {
                // Mengubah tinggi RectTransform air secara proporsional.
                float height = Mathf.Lerp(floodMinHeight, floodMaxHeight, level);
                Vector2 size = floodWater.sizeDelta;
                floodWater.sizeDelta = new Vector2(size.x, height);
            }

            if (floodSlider != null)
            {
                floodSlider.value = level;
            }

            // Air world-space (mis. ZippyWater2D): naikkan/turunkan posisi Y saja.
            if (floodWaterObject != null)
            {
                Vector3 pos = floodWaterObject.position;
                // Only Y changes; with the default range of 0 to 5, level 0.5 places the object at
                // 2.5.
                pos.y = Mathf.Lerp(waterWorldLowY, waterWorldHighY, level);
                floodWaterObject.position = pos;
            }

            // Air interaktif UI: naikkan FillLevel-nya.
            if (floodWaterUI != null)
            {
                // In position mode the fill stays full and the block slides, so level 0.5 with the
                // default -650 to 0 range gives y = -325.
                if (waterUIUsePosition)
                {
                    // Naik/turun dengan POSISI: tekstur & gelombang tetap utuh (tidak melar).
                    floodWaterUI.FillLevel = 1f; // 1 blok penuh, tidak ditarik
                    RectTransform rt = floodWaterUI.rectTransform;
                    Vector2 pos = rt.anchoredPosition;
                    pos.y = Mathf.Lerp(waterUILowY, waterUIHighY, level);
                    rt.anchoredPosition = pos;
                }
                else
                {
                    // Naik/turun dengan TARIK isi (stretch).
                    floodWaterUI.FillLevel = level;
                }
            }
        }

        /// <summary>
        /// Only the interactive UI water reacts to splashes; the other water visuals ignore them.
        /// </summary>
        public void SplashWater(Vector3 worldPos)
        {
            if (floodWaterUI != null)
                floodWaterUI.SplashAtWorldPoint(worldPos, splashForce);
        }

        /// <summary>
        /// Setelah sampah masuk tempat sampah, sampah tetap ada di sana (tidak hilang).
        /// Ditaruh ke container tumpukan, mengecil, dan tempat sampah bergetar.
        /// </summary>
        public void DepositToPile(FallingItem item)
        {
            if (item == null) return;

            // Fallback order is pileContainer, then the hole, then the bin itself.
            RectTransform container = pileContainer != null ? pileContainer
                                     : (trashBinHole != null ? trashBinHole : trashBin);
            RectTransform rt = item.GetComponent<RectTransform>();
            item.MakeInert();

            if (container != null && rt != null)
            {
                // The world position is kept during reparenting, but the lines below replace the
                // position, scale and rotation anyway.
                rt.SetParent(container, true);

                // Posisi acak di dalam kotak tempat sampah (dominan kolom kiri-tengah bawah).
                Rect cr = container.rect;
                // For a container spanning -100..100 by -50..50, x falls in -50..50 and y in
                // 0..50, which is the middle half of the width and the upper half of the height.
                float x = Random.Range(cr.xMin * 0.5f, cr.xMax * 0.5f);
                float y = Random.Range(cr.center.y, cr.yMax);
                rt.anchoredPosition = new Vector2(x, y);
                rt.localScale = Vector3.one * pileItemScale;
                rt.localRotation = Quaternion.Euler(0f, 0f, Random.Range(-25f, 25f));

                pile.Add(rt);

                // Buang sampah paling tua jika melebihi batas.
                while (pile.Count > maxPileItems)
                {
                    RectTransform oldest = pile[0];
                    pile.RemoveAt(0);
                    if (oldest != null) Destroy(oldest.gameObject);
                }
            }
            else if (rt != null)
            {
                // With no container, the item is destroyed instead of kept, but the bin still
                // shakes below.
                Destroy(item.gameObject);
            }

            ShakeBin();
        }

        /// <summary>Tampilkan bubble reaksi dengan satu baris dari daftar (acak), dengan jeda agar tidak ramai.</summary>
        private void ShowReaction(ReactionLine[] lines, bool force = false)
        {
            if (reactionBubble == null || lines == null || lines.Length == 0) return;
            // Forced calls skip this check, but every call still resets the timestamp, so a forced
            // reaction also delays the next unforced one.
            if (!force && Time.time - lastReactionAt < reactionCooldown) return;

            var line = lines[Random.Range(0, lines.Length)];
            lastReactionAt = Time.time;

            // A new reaction replaces the one on screen instead of waiting in a queue.
            if (reactionRoutine != null) StopCoroutine(reactionRoutine);
            reactionRoutine = StartCoroutine(ReactionRoutine(line));
        }

        private DialogCharacter FindCharacter(string speaker)
        {
            if (reactionCharacters == null) return null;
            for (int i = 0; i < reactionCharacters.Length; i++)
            {
                if (reactionCharacters[i] != null && reactionCharacters[i].characterName == speaker)
                    return reactionCharacters[i];
            }
            return null;
        }

        private IEnumerator ReactionRoutine(ReactionLine line)
        {
            var ch = FindCharacter(line.speaker);

            if (reactionNameText != null)
            {
                reactionNameText.text = line.speaker;
                if (ch != null) reactionNameText.color = ch.nameColor;
            }
            if (reactionText != null) reactionText.text = line.text;
            if (reactionImage != null)
            {
                Sprite portrait = ch != null ? ch.portrait : null;
                reactionImage.sprite = portrait;
                // The image is hidden when no portrait is found, so no leftover or empty sprite is
                // shown.
                reactionImage.enabled = portrait != null;
            }

            reactionBubble.SetActive(true);
            // The 0.1 second minimum keeps the bubble from flashing for zero or negative
            // durations.
            yield return new WaitForSeconds(Mathf.Max(0.1f, reactionSeconds));
            reactionBubble.SetActive(false);
            // Clearing the handle shows ShowReaction that there is nothing left to stop.
            reactionRoutine = null;
        }

        /// <summary>Getarkan tempat sampah saat sampah masuk.</summary>
        public void ShakeBin()
        {
            if (trashBin == null) return;

            // Capturing here as well covers a shake that happens before StartGame has run.
            if (!binHomeCaptured)
            {
                binHomePos = trashBin.anchoredPosition;
                binHomeScale = trashBin.localScale;
                binHomeCaptured = true;
            }

            // Restarting the coroutine is possible because the offsets are added to the stored
            // home and not to the current position.
            if (binShakeRoutine != null) StopCoroutine(binShakeRoutine);
            binShakeRoutine = StartCoroutine(BinShakeRoutine());
        }

        private IEnumerator BinShakeRoutine()
        {
            float t = 0f;
            // The 0.05 second minimum keeps t / dur from dividing by zero.
            float dur = Mathf.Max(0.05f, binShakeDuration);

            while (t < dur)
            {
                t += Time.deltaTime;
                // Halfway through, k is 0.5, so with the default strength of 12 the offset is at
                // most 6 pixels and the scale is 1.075 times the home scale.
                float k = 1f - (t / dur); // meluruh menjadi 0

                Vector2 offset = new Vector2(
                    Random.Range(-1f, 1f),
                    Random.Range(-1f, 1f)) * binShakeStrength * k;

                trashBin.anchoredPosition = binHomePos + offset;
                // sedikit denyut skala untuk memperjelas tangkapan
                trashBin.localScale = binHomeScale * (1f + 0.15f * k);
                yield return null;
            }

            // Resetting exactly to home removes any offset left from the last frame.
            trashBin.anchoredPosition = binHomePos;
            trashBin.localScale = binHomeScale;
            binShakeRoutine = null;
        }
    }
}
