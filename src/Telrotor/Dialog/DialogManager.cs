/*
 * Plays a DialogData line by line on a TextMeshPro text, revealing one character at a time with
 * either the line's voice clip or a periodic typing sound. Play resets the state and calls
 * ShowLine, which starts the TypeLine coroutine. When typing ends, OnLineFinishedTyping does one
 * of three things: it pauses for a question-and-answer break, or it shows the continue indicator,
 * or it schedules auto-advance. Taps polled in Update either finish the current line instantly or
 * call NextLine, which calls CompleteDialog after the last line. The flags isRunning, isTyping and
 * sedangJeda are shared by all these paths and decide which input is accepted.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System.Collections;

namespace Telrotor.Dialog
{
    /// <summary>
    /// Menampilkan dialog animasi (teks muncul huruf per huruf + suara).
    ///
    /// Pemakaian umum:
    ///   dialogManager.Play(dialogDataReference);   // main dialog langsung
    /// </summary>
    public class DialogManager : MonoBehaviour
    {
        [Header("UI References")]
        [Tooltip("Panel/root UI dialog. Akan di-nonaktifkan saat dialog selesai.")]
        public GameObject dialogPanel;
        public TextMeshProUGUI nameText;
        public TextMeshProUGUI dialogText;

        [Tooltip("Image untuk portrait pembicara (opsional).")]
        public Image portraitImage;

        [Tooltip("Indikator \"klik untuk lanjut\" (opsional). Muncul saat baris selesai diketik.")]
        public GameObject continueIndicator;

        [Header("Dialog Content")]
        [Tooltip("Dialog yang dimainkan otomatis saat Start (opsional). Bisa juga panggil Play() dari script lain.")]
        public DialogData dialogData;

        [Tooltip("Jika true, dialog lanjut sendiri setelah jeda. Jika false, tunggu klik pemain.")]
        public bool autoAdvance = false;

        [Tooltip("Mainkan dialogData otomatis ketika scene dimulai.")]
        public bool playOnStart = true;

        [Header("Typing Settings")]
        [Tooltip("Jeda antar huruf (detik). Semakin kecil semakin cepat.")]
        public float typingSpeed = 0.04f;

        [Tooltip("Jeda sebelum lanjut baris berikutnya saat autoAdvance aktif (detik).")]
        public float autoAdvanceDelay = 1.5f;

        [Header("Input")]
        [Tooltip("Izinkan klik/tap untuk mempercepat ketikan lalu lanjut ke baris berikutnya.")]
        public bool allowClickToAdvance = true;

        [Header("Jeda Tanya Jawab")]
        [Tooltip("Panel berisi tombol lanjut. Muncul saat baris yang ditandai 'Jeda Tanya Jawab' selesai diketik. Kosongkan bila tidak dipakai.")]
        public GameObject panelJeda;

        [Header("Audio")]
        public AudioSource audioSource;

        [Tooltip("Suara efek ketik per huruf (dipakai bila baris tidak punya voice over).")]
        public AudioClip typingSound;

        [Tooltip("Mainkan typingSound setiap N huruf, agar tidak terlalu ramai.")]
        public int typingSoundInterval = 2;

        [Header("Events")]
        public UnityEvent onDialogStart;

        [Tooltip("Dipanggil setelah baris terakhir selesai.")]
        public UnityEvent onDialogComplete;

        // -----------------------
        // Runtime state
        // -----------------------
        private int currentLineIndex = 0;
        private bool isTyping = false;
        private bool isRunning = false;
        /// <summary>
        /// True while a question-and-answer pause waits for LanjutkanSetelahJeda; Update ignores
        /// taps meanwhile.
        /// </summary>
        private bool sedangJeda = false;
        private Coroutine typingRoutine;
        private Coroutine autoAdvanceRoutine;
        /// <summary>
        /// The dialog being played, which differs from the inspector dialogData when
        /// Play(DialogData) is called with another asset.
        /// </summary>
        private DialogData activeDialog;

        void Start()
        {
            // Hides the indicator and pause panel up front so they start hidden even when nothing
            // plays on start.
            ShowContinueIndicator(false);
            if (panelJeda != null)
                panelJeda.SetActive(false);

            if (playOnStart && dialogData != null)
            {
                Play(dialogData);
            }
        }

        void Update()
        {
            // Input is read only while a dialog runs and is not paused; clicks are polled directly
            // rather than through UI events, so a click anywhere on screen counts.
            if (!isRunning || sedangJeda || !allowClickToAdvance) return;

            // A touch counts only in its Began phase, so a held finger advances once, just as
            // GetMouseButtonDown fires once per click.
            bool tapped = Input.GetMouseButtonDown(0) ||
                          (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began);

            if (tapped)
            {
                OnAdvanceInput();
            }
        }

        // -----------------------
        // Public API
        // -----------------------

        /// <summary>Putar dialog dari DialogData yang sudah ada di memori.</summary>
        public void Play(DialogData data)
        {
            // Empty or null data is rejected before any state changes, so a dialog already running
            // keeps playing.
            if (data == null || data.Count == 0)
            {
                Debug.LogWarning("[DialogManager] DialogData kosong atau null.");
                return;
            }

            activeDialog = data;
            currentLineIndex = 0;
            isRunning = true;
            sedangJeda = false;
            if (panelJeda != null)
                panelJeda.SetActive(false);

            if (dialogPanel != null)
                dialogPanel.SetActive(true);

            onDialogStart?.Invoke();
            ShowLine(currentLineIndex);
        }

        /// <summary>Putar dialog yang sama dengan dialogData bawaan inspector.</summary>
        public void Play()
        {
            Play(dialogData);
        }

        // -----------------------
        // Line flow
        // -----------------------
        private void OnAdvanceInput()
        {
            // A tap during typing only completes the line; a second tap is needed to move to the
            // next one.
            if (isTyping)
            {
                // Percepat: tampilkan baris sekarang langsung selesai.
                CompleteTypingInstantly();
            }
            else
            {
                NextLine();
            }
        }

        private void ShowLine(int index)
        {
            // There is no bounds check here; callers keep the index below Count, since Play
            // rejects empty data and NextLine checks the count first.
            DialogLine line = activeDialog.lines[index];

            // Nama karakter
            if (nameText != null)
            {
                nameText.text = line.SpeakerName;
                nameText.color = line.SpeakerColor;
            }

            // Portrait
            if (portraitImage != null)
            {
                Sprite p = line.Portrait;
                portraitImage.sprite = p;
                // The Image is disabled when the line has no portrait, so a blank rectangle is not
                // drawn in its place.
                portraitImage.enabled = p != null;
            }

            ShowContinueIndicator(false);

            // Only one typing coroutine may write maxVisibleCharacters at a time, and a pending
            // auto-advance of the previous line must not move this one on.
            if (typingRoutine != null) StopCoroutine(typingRoutine);
            if (autoAdvanceRoutine != null) StopCoroutine(autoAdvanceRoutine);
            typingRoutine = StartCoroutine(TypeLine(line));
        }

        private IEnumerator TypeLine(DialogLine line)
        {
            isTyping = true;
            // Null text is treated as empty, which gives zero characters, so the loop is skipped
            // and the line finishes at once.
            string text = line.text ?? "";

            // Isi teks dan bangun informasi mesh TextMeshPro agar jumlah
            // karakter bisa dibaca.
            if (dialogText != null)
            {
                dialogText.text = text;
                // ForceMeshUpdate fills textInfo now, so characterCount below describes this
                // line's text rather than the previous one.
                dialogText.ForceMeshUpdate();
                dialogText.maxVisibleCharacters = 0;
            }

            // A voice clip needs an AudioSource; the new clip replaces any clip still playing from
            // the previous line.
            bool hasVoiceOver = line.voiceOver != null && audioSource != null;
            if (hasVoiceOver)
            {
                audioSource.Stop();
                audioSource.clip = line.voiceOver;
                audioSource.Play();
            }

            // characterCount comes from the parsed text, so rich-text tags are not counted;
            // without a text component, the raw string length only sets how long typing lasts.
            int totalChars = dialogText != null
                ? dialogText.textInfo.characterCount
                : text.Length;

            // Each step reveals one more character and waits typingSpeed seconds, so a
            // 50-character line takes about 50 × 0.04 = 2 seconds at the default speed.
            for (int visible = 1; visible <= totalChars; visible++)
            {
                if (dialogText != null)
                    dialogText.maxVisibleCharacters = visible;

                // Suara ketik hanya kalau tidak ada voice over penuh.
                if (!hasVoiceOver && typingSound != null && audioSource != null
                    && typingSoundInterval > 0 && ((visible - 1) % typingSoundInterval == 0))
                {
                    audioSource.PlayOneShot(typingSound);
                }

                yield return new WaitForSeconds(typingSpeed);
            }

            OnLineFinishedTyping();
        }

        private void CompleteTypingInstantly()
        {
            // Stopping the coroutine first keeps it from overwriting maxVisibleCharacters or
            // calling OnLineFinishedTyping a second time.
            if (typingRoutine != null) StopCoroutine(typingRoutine);

            if (dialogText != null)
            {
                dialogText.text = activeDialog.lines[currentLineIndex].text ?? "";
                dialogText.ForceMeshUpdate();
                // Revealing characterCount characters shows the whole line at once; a voice clip
                // that is still playing is not stopped.
                dialogText.maxVisibleCharacters = dialogText.textInfo.characterCount;
            }

            OnLineFinishedTyping();
        }

        private void OnLineFinishedTyping()
        {
            isTyping = false;

            // The line is read from currentLineIndex because both the coroutine and the
            // instant-complete path end here.
            DialogLine selesai = activeDialog.lines[currentLineIndex];

            // A pause line hides the continue indicator and skips auto-advance, and the dialog
            // waits for LanjutkanSetelahJeda.
            if (selesai.jedaTanyaJawab)
            {
                sedangJeda = true;
                ShowContinueIndicator(false);
                if (panelJeda != null)
                {
                    panelJeda.SetActive(true);
                }
                else
                {
                    Debug.LogWarning("[DialogManager] Baris ditandai jeda tanya jawab, tapi 'Panel Jeda' belum di-assign. Dialog akan berhenti di sini.");
                }
                return;
            }

            ShowContinueIndicator(true);

            if (autoAdvance)
            {
                // The handle is kept so that ShowLine can cancel a pending advance when the player
                // taps on before the delay ends.
                autoAdvanceRoutine = StartCoroutine(AutoAdvanceRoutine());
            }
        }

        /// <summary>
        /// Dipanggil dari tombol lanjut pada panelJeda, setelah guru selesai
        /// membahas pertanyaan/interaksi dengan anak.
        /// </summary>
        public void LanjutkanSetelahJeda()
        {
            // Ignored unless a pause is active, so extra presses of the resume button cannot skip
            // lines.
            if (!sedangJeda) return;

            sedangJeda = false;
            if (panelJeda != null)
                panelJeda.SetActive(false);

            NextLine();
        }

        private IEnumerator AutoAdvanceRoutine()
        {
            yield return new WaitForSeconds(autoAdvanceDelay);
            // Rechecked after the delay because the dialog may have finished in the meantime.
            if (!isTyping && isRunning) NextLine();
        }

        private void NextLine()
        {
            // Incrementing past the last line ends the dialog: with 3 lines the index goes 0, 1,
            // 2, and then 3 calls CompleteDialog.
            currentLineIndex++;
            if (currentLineIndex < activeDialog.Count)
            {
                ShowLine(currentLineIndex);
            }
            else
            {
                CompleteDialog();
            }
        }

        private void ShowContinueIndicator(bool show)
        {
            if (continueIndicator != null)
            {
                // Jangan mengubah panel dialog utama bila indikator di-assign
                // ke objek yang sama, karena panel itu dipakai untuk menampilkan
                // dan menyembunyikan seluruh dialog.
                if (continueIndicator == dialogPanel)
                {
                    return;
                }

                // An indicator set to the text object would hide the dialog text each time
                // ShowLine hides the indicator, so that setup is refused with a warning.
                if (dialogText != null && continueIndicator == dialogText.gameObject)
                {
                    Debug.LogWarning("[DialogManager] 'Continue Indicator' salah di-assign ke objek Dialog Text. Diabaikan. Assign ke objek panah/ikon terpisah, atau kosongkan.");
                    return;
                }

                continueIndicator.SetActive(show);
            }
        }

        private void CompleteDialog()
        {
            isRunning = false;
            isTyping = false;
            sedangJeda = false;
            if (panelJeda != null)
                panelJeda.SetActive(false);
            ShowContinueIndicator(false);

            // onDialogComplete runs before dialogPanel is hidden, so listeners still find the
            // panel active.
            onDialogComplete?.Invoke();

            if (dialogPanel != null)
                dialogPanel.SetActive(false);
        }
    }
}
