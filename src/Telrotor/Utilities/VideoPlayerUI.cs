using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

namespace Telrotor.Utilities
{
    /// <summary>
    /// UI binding for VideoPlayerController.
    /// Wires up a standard set of playback control buttons and a seek bar
    /// to a VideoPlayerController component already in the scene.
    ///
    /// Buttons (all optional — leave null to hide them):
    ///   PlayPause  — toggles Play/Pause
    ///   Stop       — stops and rewinds
    ///   Mute       — toggles mute
    ///   Close      — stops playback and hides the entire video panel
    ///
    /// Seek bar (optional):
    ///   SeekBar    — Slider that tracks and controls playback progress (0–1)
    /// </summary>
    public class VideoPlayerUI : MonoBehaviour
    {
        [Header("Controller")]
        public VideoPlayerController controller;

        [Header("Buttons (optional)")]
        public Button playPauseButton;
        public Button stopButton;
        public Button muteButton;

        [Tooltip("Stops playback and hides the Video Panel Root.")]
        public Button closeButton;

        [Header("Play / Pause Icons (optional)")]
        [Tooltip("GameObject shown when video is playing (e.g. a Pause icon).")]
        public GameObject iconPause;
        [Tooltip("GameObject shown when video is paused/stopped (e.g. a Play icon).")]
        public GameObject iconPlay;

        [Header("Seek Bar (optional)")]
        [Tooltip("Slider that shows and controls playback progress.")]
        public Slider seekBar;

        [Header("Volume (optional)")]
        public Slider volumeSlider;
        public GameObject iconMuted;
        public GameObject iconUnmuted;

        [Header("Time Labels (optional)")]
        public TMP_Text currentTimeLabel;
        public TMP_Text totalTimeLabel;

        [Header("Panel")]
        [Tooltip("The root GameObject of the entire video player UI. ClosePanel() will deactivate this.")]
        public GameObject videoPanelRoot;

        private bool _seekBarDragging = false;
        private bool _isMuted         = false;

        // ── Unity lifecycle ───────────────────────────────────────────────────
        private void Start()
        {
            if (controller == null)
            {
                Debug.LogWarning("[VideoPlayerUI] No VideoPlayerController assigned.");
                return;
            }

            // Wire buttons
            playPauseButton?.onClick.AddListener(controller.TogglePlay);
            stopButton?.onClick.AddListener(controller.Stop);
            muteButton?.onClick.AddListener(ToggleMute);
            closeButton?.onClick.AddListener(ClosePanel);

            // Wire seek bar
            if (seekBar != null)
            {
                seekBar.minValue = 0f;
                seekBar.maxValue = 1f;
                // onValueChanged also fires for programmatic changes, which is why progress
                // updates use SetValueWithoutNotify and seeks are gated by _seekBarDragging.
                seekBar.onValueChanged.AddListener(OnSeekBarChanged);
                AddSeekBarTriggers();
            }

            // Wire volume slider directly to controller
            if (volumeSlider != null)
            {
                volumeSlider.minValue = 0f;
                volumeSlider.maxValue = 1f;
                // Set before the listener is added, so this initial value does not call SetVolume.
                volumeSlider.value    = controller.volume;
                volumeSlider.onValueChanged.AddListener(controller.SetVolume);
            }

            // Subscribe to controller events to keep icons and seekbar in sync
            controller.OnVideoStarted.AddListener(RefreshPlayPauseIcons);
            controller.OnVideoPaused.AddListener(RefreshPlayPauseIcons);
            controller.OnVideoStopped.AddListener(RefreshPlayPauseIcons);
            controller.OnVideoFinished.AddListener(RefreshPlayPauseIcons);
            controller.OnProgressChanged.AddListener(OnProgressChanged);

            // Syncs the icons once at startup, because a video set to autoplay may already be
            // playing before any event arrives here.
            RefreshPlayPauseIcons();
            RefreshMuteIcons();
        }

        // ── Seek bar ──────────────────────────────────────────────────────────
        private void OnSeekBarChanged(float value)
        {
            // Only seek when the user is dragging, not when we update the bar
            if (_seekBarDragging)
                controller.SeekNormalized(value);
        }

        private void AddSeekBarTriggers()
        {
            if (seekBar == null) return;

            // PointerDown on seek bar → user started dragging
            var trigger = seekBar.gameObject.GetComponent<EventTrigger>();
            // Reuses an existing EventTrigger so entries set up in the Inspector are kept
            // alongside these.
            if (trigger == null) trigger = seekBar.gameObject.AddComponent<EventTrigger>();

            var down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            down.callback.AddListener(_ => _seekBarDragging = true);
            trigger.triggers.Add(down);

            var up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
            up.callback.AddListener(_ =>
            {
                _seekBarDragging = false;
                // Seeks again on release so a tap without a drag still jumps to the value the
                // slider moved to.
                controller.SeekNormalized(seekBar.value);
            });
            trigger.triggers.Add(up);
        }

        private void OnProgressChanged(float progress)
        {
            // Update seek bar if not being dragged
            if (seekBar != null && !_seekBarDragging)
                seekBar.SetValueWithoutNotify(progress);

            if (currentTimeLabel != null)
                currentTimeLabel.text = FormatTime(controller.CurrentTime);

            if (totalTimeLabel != null)
                totalTimeLabel.text = FormatTime(controller.Duration);
        }

        // ── Play/Pause icons ──────────────────────────────────────────────────
        private void RefreshPlayPauseIcons()
        {
            bool playing = controller.IsPlaying;
            iconPlay? .SetActive(!playing);
            iconPause?.SetActive(playing);
        }

        // ── Mute ──────────────────────────────────────────────────────────────
        private void ToggleMute()
        {
            // Mute state is tracked here rather than read from the player, so muting through the
            // controller directly leaves these icons out of sync.
            _isMuted = !_isMuted;
            controller.SetMute(_isMuted);
            RefreshMuteIcons();
        }

        private void RefreshMuteIcons()
        {
            iconMuted?.SetActive(_isMuted);
            iconUnmuted?.SetActive(!_isMuted);
        }

        // ── Panel close ───────────────────────────────────────────────────────
        /// <summary>Stops playback and hides the video panel. Wire to the X / close button.</summary>
        public void ClosePanel()
        {
            // The controller is stopped before the panel is hidden, so playback and the progress
            // coroutine do not keep running while the panel is invisible.
            controller?.Stop();
            if (videoPanelRoot != null)
                videoPanelRoot.SetActive(false);
            else
                gameObject.SetActive(false);
        }

        /// <summary>Shows the video panel and optionally starts playback.</summary>
        public void OpenPanel(bool playImmediately = false)
        {
            if (videoPanelRoot != null)
                videoPanelRoot.SetActive(true);
            else
                gameObject.SetActive(true);

            if (playImmediately)
                controller?.Play();
        }

        // ── Utility ───────────────────────────────────────────────────────────
        private static string FormatTime(double seconds)
        {
            // Minutes are not capped at 60, so 3725 s shows as 62:05. Fractions are truncated, so
            // 59.9 s shows 00:59.
            int m = (int)(seconds / 60);
            int s = (int)(seconds % 60);
            return $"{m:D2}:{s:D2}";
        }
    }
}
