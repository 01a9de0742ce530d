using System.Collections;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Events;

namespace Telrotor.Utilities
{
    /// <summary>
    /// Reusable video player controller. Attach to the same GameObject as VideoPlayer.
    /// Supports:
    ///   - Play from VideoClip asset OR from URL (http/https)
    ///   - Play/Pause toggle
    ///   - Stop
    ///   - Seek bar (normalized 0-1)
    ///   - Mute / Unmute
    ///   - Progress & duration tracking via events
    /// </summary>
    [RequireComponent(typeof(VideoPlayer))]
    public class VideoPlayerController : MonoBehaviour
    {
        // ── Source ────────────────────────────────────────────────────────────
        [Header("Video")]
        [Tooltip("Direct video URL to stream (mp4, webm, etc). Takes priority over Video Clip if set.")]
        public string videoUrl = "";
        [Tooltip("Video clip asset to play. Used when Video Url is empty.")]
        public VideoClip videoClip;

        // ── Behaviour ─────────────────────────────────────────────────────────
        [Header("Playback")]
        [Tooltip("Play automatically when the scene starts.")]
        public bool autoPlay = false;
        [Tooltip("Loop the video.")]
        public bool loop = false;

        // ── Audio ─────────────────────────────────────────────────────────────
        [Header("Audio")]
        [Range(0f, 1f)]
        public float volume = 1f;

        // ── Events ────────────────────────────────────────────────────────────
        [Header("Events")]
        public UnityEvent OnVideoStarted;
        public UnityEvent OnVideoPaused;
        public UnityEvent OnVideoStopped;
        public UnityEvent OnVideoFinished;
        public UnityEvent<float> OnProgressChanged; // 0-1

        // ── Public state ──────────────────────────────────────────────────────
        public bool  IsPlaying => _vp != null && _vp.isPlaying;
        public bool  IsPaused  => _vp != null && !_vp.isPlaying && _isReady;
        public bool  IsReady   => _isReady;
        /// <summary>
        /// Returns 0 until frameCount is known, which guards the division before the video has been
        /// prepared.
        /// </summary>
        public float Progress  => (_vp != null && _vp.frameCount > 0)
                                  ? (float)_vp.frame / _vp.frameCount : 0f;
        public double CurrentTime => _vp != null ? _vp.time : 0;
        public double Duration    => (_vp != null && _isReady) ? _vp.length : 0;

        // ── Private ───────────────────────────────────────────────────────────
        private VideoPlayer  _vp;
        private bool         _isReady;
        private Coroutine    _progressRoutine;
        private bool         _playRequested;

        // ── Unity lifecycle ───────────────────────────────────────────────────
        private void Awake()
        {
            _vp = GetComponent<VideoPlayer>();
            // Cleared here so playback only begins through Play, which also fires OnVideoStarted
            // and starts progress tracking.
            _vp.playOnAwake = false;
            _vp.isLooping   = loop;
            _vp.SetDirectAudioVolume(0, volume);

            // Handlers are attached before Prepare is called so the prepareCompleted callback is
            // not missed.
            _vp.prepareCompleted += OnPrepareCompleted;
            _vp.loopPointReached += OnLoopPointReached;
            _vp.errorReceived    += OnErrorReceived;

            // prefer URL over clip
            if (!string.IsNullOrEmpty(videoUrl))
                PrepareUrl(videoUrl);
            else if (videoClip != null)
                PrepareClip(videoClip);
        }

        private void OnDestroy()
        {
            if (_vp == null) return;
            _vp.prepareCompleted -= OnPrepareCompleted;
            _vp.loopPointReached -= OnLoopPointReached;
            _vp.errorReceived    -= OnErrorReceived;
        }

        // ── Public API ────────────────────────────────────────────────────────

        /// <summary>Load and prepare a new URL.</summary>
        public void LoadUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return;
            Stop();
            // Marked not ready before preparing, so a Play call during loading prepares again
            // instead of playing the old source.
            _isReady  = false;
            videoUrl  = url;
            videoClip = null;
            PrepareUrl(url);
        }

        /// <summary>Load and prepare a VideoClip asset.</summary>
        public void LoadClip(VideoClip clip)
        {
            if (clip == null) return;
            Stop();
            _isReady = false;
            videoClip = clip;
            videoUrl = "";
            PrepareClip(clip);
        }

        /// <summary>Start or resume playback from the current position.</summary>
        public void Play()
        {
            if (_vp == null) return;
            // Play during loading restarts preparation and is remembered, so OnPrepareCompleted
            // begins playback once the source is ready.
            if (!_isReady)
            {
                _playRequested = true;
                // not ready yet — prepare the current source again
                if (!string.IsNullOrEmpty(videoUrl))
                    PrepareUrl(videoUrl);
                else
                    PrepareClip(videoClip);
                return;
            }
            _playRequested = false;
            _vp.Play();
            OnVideoStarted?.Invoke();
            StartProgressTracking();
        }

        /// <summary>Pause at the current position.</summary>
        public void Pause()
        {
            if (_vp == null || !_vp.isPlaying) return;
            _vp.Pause();
            OnVideoPaused?.Invoke();
            StopProgressTracking();
        }

        /// <summary>Toggle between Play and Pause.</summary>
        public void TogglePlay()
        {
            if (_vp.isPlaying) Pause();
            else               Play();
        }

        /// <summary>Stop and rewind to the beginning.</summary>
        public void Stop()
        {
            if (_vp == null) return;
            _playRequested = false;
            _vp.Stop();
            OnVideoStopped?.Invoke();
            StopProgressTracking();
            OnProgressChanged?.Invoke(0f);
        }

        /// <summary>Seek to a normalized position (0 = start, 1 = end).</summary>
        public void SeekNormalized(float normalizedTime)
        {
            // frameCount 0 means there is nothing to seek. 1.0 on a 300-frame clip gives frame 299,
            // the last one.
            if (!_isReady || _vp.frameCount == 0) return;
            normalizedTime = Mathf.Clamp01(normalizedTime);
            _vp.frame = System.Math.Min((long)(normalizedTime * _vp.frameCount), (long)_vp.frameCount - 1);
        }

        /// <summary>Seek to a specific time in seconds.</summary>
        public void SeekToTime(double seconds)
        {
            if (!_isReady) return;
            // Clamped to 0 through length, for example -5 gives 0 and 500 on a 120 s clip gives
            // 120. Converting to float loses precision on very long clips.
            _vp.time = Mathf.Clamp((float)seconds, 0f, (float)_vp.length);
        }

        /// <summary>Set playback volume (0-1).</summary>
        public void SetVolume(float v)
        {
            volume = Mathf.Clamp01(v);
            _vp?.SetDirectAudioVolume(0, volume);
        }

        /// <summary>Mute or unmute audio (keeps volume value).</summary>
        public void SetMute(bool mute)
        {
            if (_vp != null) _vp.SetDirectAudioMute(0, mute);
        }

        /// <summary>Enable or disable looping.</summary>
        public void SetLoop(bool v)
        {
            loop = v;
            if (_vp != null) _vp.isLooping = v;
        }

        // ── Private helpers ───────────────────────────────────────────────────
        private void PrepareUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return;
            _vp.source = VideoSource.Url;
            _vp.url    = url;
            _vp.clip   = null;
            Debug.Log($"[VideoPlayerController] Preparing URL: {url}");
            _vp.Prepare();
        }

        private void PrepareClip(VideoClip clip)
        {
            if (clip == null) return;
            _vp.source = VideoSource.VideoClip;
            _vp.clip   = clip;
            _vp.url    = "";
            _vp.Prepare();
        }

        private void OnPrepareCompleted(VideoPlayer vp)
        {
            _isReady = true;
            string label = !string.IsNullOrEmpty(vp.url)
                         ? vp.url
                         : vp.clip?.name;
            Debug.Log($"[VideoPlayerController] Ready: {label}  Duration: {vp.length:F1}s");
            // The autoPlay check runs on every prepare, including after LoadUrl or LoadClip, so
            // new sources also start by themselves; a Play pressed while preparing starts it too.
            if (autoPlay || _playRequested) Play();
        }

        private void OnLoopPointReached(VideoPlayer vp)
        {
            // When looping is on the clip restarts, so there is no finished event and progress
            // tracking continues.
            if (!loop)
            {
                OnVideoFinished?.Invoke();
                StopProgressTracking();
                OnProgressChanged?.Invoke(1f);
                Debug.Log("[VideoPlayerController] Video finished.");
            }
        }

        private void OnErrorReceived(VideoPlayer vp, string message)
        {
            Debug.LogError($"[VideoPlayerController] Error: {message}");
        }

        private void StartProgressTracking()
        {
            // Stopping first keeps only one tracking coroutine running when Play is called again.
            StopProgressTracking();
            _progressRoutine = StartCoroutine(TrackProgress());
        }

        private void StopProgressTracking()
        {
            if (_progressRoutine != null)
            {
                StopCoroutine(_progressRoutine);
                _progressRoutine = null;
            }
        }

        private IEnumerator TrackProgress()
        {
            // The loop ends once the player stops playing; this may exit on its first frame if
            // isPlaying has not yet turned true right after Play.
            while (_vp.isPlaying)
            {
                OnProgressChanged?.Invoke(Progress);
                yield return null;
            }
        }
    }
}
