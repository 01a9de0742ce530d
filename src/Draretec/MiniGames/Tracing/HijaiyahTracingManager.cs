/*
 * Runs a Hijaiyah letter tracing screen. It keeps a list of letter entries filled in the Inspector
 * and an index into that list. DisplayLetter is the one path that applies an entry to the images,
 * name texts, tracing canvas mask, audio and button states. Start wires up the optional buttons
 * and shows the first entry; Next and Previous move the index by one through DisplayLetter. Reset,
 * audio replay and the progress query work on the current entry without changing it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Draretec.MiniGames.Tracing
{
    /// <summary>
    /// Class untuk menyimpan data visual dan audio dari setiap huruf Hijaiyah.
    /// </summary>
    [System.Serializable]
    public class HijaiyahLetterData
    {
        /// <summary>
        /// This sprite is also where the tracing mask comes from. If it is null, the display image
        /// is hidden and the canvas keeps the mask of the previously shown letter.
        /// </summary>
        [Tooltip("Sprite gambar huruf utama yang dijadikan latar belakang/pola tracing")]
        public Sprite letterSprite;
        
        [Tooltip("Sprite instruksi/panah panduan arah goresan (opsional)")]
        public Sprite guideSprite;
        
        [Tooltip("Audio pengucapan huruf (opsional)")]
        public AudioClip pronunciationAudio;

        /// <summary>
        /// Written to both the TextMeshPro and the legacy text, whichever of them is assigned.
        /// </summary>
        [Tooltip("Nama huruf Hijaiyah (contoh: Alif, Ba, Ta, Tsa)")]
        public string letterName = "Alif";
    }

    public class HijaiyahTracingManager : MonoBehaviour
    {
        [Header("Daftar Huruf Hijaiyah")]
        [Tooltip("List untuk menyimpan data sprite dan informasi setiap huruf Hijaiyah")]
        [SerializeField] private List<HijaiyahLetterData> hijaiyahList = new List<HijaiyahLetterData>();

        [Header("Referensi UI Canvas")]
        [Tooltip("UI Image tempat menampilkan sprite huruf aktif di latar belakang")]
        [SerializeField] private Image letterDisplayImage;
        
        [Tooltip("UI Image untuk menampilkan petunjuk/panah arah goresan (opsional)")]
        [SerializeField] private Image guideDisplayImage;
        
        [Tooltip("Komponen Kanvas Coretan Tracing")]
        [SerializeField] private UITracingCanvas tracingCanvas;
        
        [Tooltip("Teks UI untuk menampilkan nama huruf aktif (TextMeshPro)")]
        [SerializeField] private TMP_Text letterNameTMPText;
        
        [Tooltip("Teks UI legacy (jika tidak menggunakan TextMeshPro)")]
        [SerializeField] private Text letterNameLegacyText;

        [Header("Audio (Opsional)")]
        [SerializeField] private AudioSource audioSource;

        [Header("Tombol Navigasi (Opsional)")]
        [SerializeField] private Button nextButton;
        [SerializeField] private Button prevButton;
        [SerializeField] private Button resetButton;
        [SerializeField] private Button playAudioButton;

        /// <summary>
        /// Only DisplayLetter changes this index, and it clamps the value into the list's range.
        /// With an empty list it stays 0 and CurrentLetterData returns null.
        /// </summary>
        private int currentIndex = 0;
        public int CurrentIndex => currentIndex;
        public int TotalLetters => hijaiyahList != null ? hijaiyahList.Count : 0;
        /// <summary>
        /// Bounds-checked so callers such as PlayCurrentLetterAudio get null instead of an index
        /// exception.
        /// </summary>
        public HijaiyahLetterData CurrentLetterData 
        {
            get 
            {
                if (hijaiyahList != null && currentIndex >= 0 && currentIndex < hijaiyahList.Count)
                {
                    return hijaiyahList[currentIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// Shows the entry at index 0 and immediately plays its pronunciation, if one is set.
        /// </summary>
        void Start()
        {
            SetupButtonListeners();
            DisplayLetter(currentIndex);
        }

        private void SetupButtonListeners()
        {
            if (nextButton != null) nextButton.onClick.AddListener(NextLetter);
            if (prevButton != null) prevButton.onClick.AddListener(PreviousLetter);
            if (resetButton != null) resetButton.onClick.AddListener(ResetTracing);
            if (playAudioButton != null) playAudioButton.onClick.AddListener(PlayCurrentLetterAudio);
        }

        /// <summary>
        /// Menampilkan sprite dan nama huruf berdasarkan index di dalam list, serta menyetel mask pada canvas coretan.
        /// </summary>
        public void DisplayLetter(int index)
        {
            // Returns before touching the index or the UI, so whatever was already on screen stays
            // as it was.
            if (hijaiyahList == null || hijaiyahList.Count == 0)
            {
                Debug.LogWarning("[HijaiyahTracingManager] List Hijaiyah kosong! Tambahkan elemen pada Inspector.");
                return;
            }

            // For example, with 5 entries an index of 7 becomes 4 and an index of -2 becomes 0.
            currentIndex = Mathf.Clamp(index, 0, hijaiyahList.Count - 1);
            HijaiyahLetterData currentLetter = hijaiyahList[currentIndex];

            // 1. Perbarui sprite huruf di layar
            if (letterDisplayImage != null)
            {
                letterDisplayImage.sprite = currentLetter.letterSprite;
                // Hides the Image when there is no sprite, instead of leaving it drawn without
                // one.
                letterDisplayImage.enabled = currentLetter.letterSprite != null;
            }

            // 2. Perbarui sprite panduan navigasi arah (jika ada)
            if (guideDisplayImage != null)
            {
                guideDisplayImage.sprite = currentLetter.guideSprite;
                guideDisplayImage.enabled = currentLetter.guideSprite != null;
            }

            // 3. Perbarui nama huruf di UI Text
            if (letterNameTMPText != null)
            {
                letterNameTMPText.text = currentLetter.letterName;
            }
            if (letterNameLegacyText != null)
            {
                letterNameLegacyText.text = currentLetter.letterName;
            }

            // 4. Perbarui mask pada UITracingCanvas agar cocok dengan bentuk huruf aktif
            if (tracingCanvas != null)
            {
                // The mask is replaced only when a texture is available; otherwise the previous
                // mask stays.
                if (currentLetter.letterSprite != null && currentLetter.letterSprite.texture != null)
                {
                    tracingCanvas.SetMaskTexture(currentLetter.letterSprite.texture);
                }
                // Cleared after the mask change so strokes made on the previous letter do not
                // carry over to the new one.
                tracingCanvas.ClearCanvas();
            }

            // 5. Mainkan audio pengucapan huruf (jika ada)
            PlayCurrentLetterAudio();
            
            // 6. Update status tombol navigasi
            UpdateNavigationButtons();
        }

        /// <summary>
        /// Beralih ke huruf berikutnya.
        /// </summary>
        public void NextLetter()
        {
            // Does nothing at the last index, so there is no wrap-around; with 3 entries, index 2
            // stays at 2.
            if (currentIndex < hijaiyahList.Count - 1)
            {
                DisplayLetter(currentIndex + 1);
            }
        }

        /// <summary>
        /// Kembali ke huruf sebelumnya.
        /// </summary>
        public void PreviousLetter()
        {
            // Does nothing at index 0, matching NextLetter's behaviour at the other end.
            if (currentIndex > 0)
            {
                DisplayLetter(currentIndex - 1);
            }
        }

        /// <summary>
        /// Menghapus coretan anak pada kanvas tanpa mengganti huruf aktif.
        /// </summary>
        public void ResetTracing()
        {
            if (tracingCanvas != null)
            {
                // Only the strokes are cleared; the index, mask and texts stay as they are.
                tracingCanvas.ClearCanvas();
            }
        }

        /// <summary>
        /// Memutar audio pengucapan dari huruf yang sedang aktif.
        /// </summary>
        public void PlayCurrentLetterAudio()
        {
            HijaiyahLetterData current = CurrentLetterData;
            if (current != null && current.pronunciationAudio != null && audioSource != null)
            {
                // Stopping first cuts off any clip still playing on this source, so repeated
                // presses do not overlap pronunciations.
                audioSource.Stop();
                audioSource.PlayOneShot(current.pronunciationAudio);
            }
        }

        private void UpdateNavigationButtons()
        {
            // Mirrors the guards in NextLetter and PreviousLetter; with a single entry both
            // buttons end up non-interactive.
            if (prevButton != null) prevButton.interactable = currentIndex > 0;
            if (nextButton != null) nextButton.interactable = currentIndex < hijaiyahList.Count - 1;
        }

        /// <summary>
        /// Mendapatkan persentase penyelesaian tracing saat ini.
        /// </summary>
        public float GetCurrentTracingProgress()
        {
            if (tracingCanvas != null)
            {
                // Passes through whatever coverage value the canvas computes; 0 is returned when
                // no canvas is assigned.
                return tracingCanvas.CalculateCoveragePercentage();
            }
            return 0f;
        }
    }
}
