using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;

namespace Telrotor.Utilities
{
    /// <summary>
    /// Sends the video to the system's URL handler instead of playing it inside the scene. Open and
    /// closed state are reported only through the two events.
    /// </summary>
    public class YouTubePlayerController : MonoBehaviour
    {
        [Header("Default Video")]
        [Tooltip("YouTube video ID or full URL to play on Start (leave empty to skip).")]
        public string defaultVideoUrl = "";

        [Tooltip("Auto-play on Start if defaultVideoUrl is set.")]
        public bool autoPlay = false;

        [Tooltip("Start playback at this many seconds into the video.")]
        public int startAtSeconds = 0;
        
        [Header("Events")]
        public UnityEvent OnVideoOpened;
        public UnityEvent OnVideoClosed;

        public bool IsOpen => false;

        private string _currentVideoId = "";

        void Start()
        {
            if (autoPlay && !string.IsNullOrEmpty(defaultVideoUrl))
            {
                Play(defaultVideoUrl);
            }
        }

        /// <summary>
        /// Opens the YouTube watch URL for the given video through the system.
        /// </summary>
        public void Play(string videoUrlOrId)
        {
            // Stored even when parsing fails, so after a bad input it holds "".
            _currentVideoId = ExtractVideoId(videoUrlOrId);

            if (string.IsNullOrEmpty(_currentVideoId))
            {
                Debug.LogWarning("[YouTubePlayerController] Could not parse a video ID from: " + videoUrlOrId);
                return;
            }

            Debug.Log($"[YouTubePlayerController] Playing video ID: {_currentVideoId}");

            // Build the YouTube URL. startAtSeconds uses the &t= query param.
            string url = $"https://www.youtube.com/watch?v={_currentVideoId}";
            // Zero or negative offsets add no t parameter, so playback starts at the beginning.
            if (startAtSeconds > 0)
            {
                url += $"&t={startAtSeconds}";
            }

            Application.OpenURL(url);
            // Raised only after OpenURL. A failed parse returns earlier and raises nothing.
            OnVideoOpened?.Invoke();
        }

        public void PlayDefault()
        {
            Play(defaultVideoUrl);
        }

        /// <summary>
        /// Only raises OnVideoClosed. It does not close anything the system opened.
        /// </summary>
        public void Close()
        {
            OnVideoClosed?.Invoke();
        }

        /// <summary>
        /// Extracts an 11-character YouTube video ID from a full URL or
        /// returns the input as-is if it already looks like a bare ID.
        /// </summary>
        public static string ExtractVideoId(string input)
        {
            // Null and empty input both give "", which Play treats as a parse failure.
            if (string.IsNullOrEmpty(input)) return "";

            // Trimming first lets a pasted ID with surrounding spaces still match the bare-ID
            // pattern.
            input = input.Trim();

            // bare ID — 11 chars of [A-Za-z0-9_-]
            if (Regex.IsMatch(input, @"^[A-Za-z0-9_\-]{11}$"))
                return input;

            // watch?v=ID
            var m = Regex.Match(input, @"[?&]v=([A-Za-z0-9_\-]{11})");
            // Checked before the short-link and embed forms, so a URL carrying v= uses that value.
            // Example: "...watch?v=abcdefghijk&t=5" gives "abcdefghijk".
            if (m.Success) return m.Groups[1].Value;

            // youtu.be/ID (short link)
            m = Regex.Match(input, @"youtu\.be/([A-Za-z0-9_\-]{11})");
            if (m.Success) return m.Groups[1].Value;

            // youtube.com/embed/ID
            m = Regex.Match(input, @"youtube\.com/embed/([A-Za-z0-9_\-]{11})");
            if (m.Success) return m.Groups[1].Value;

            // youtube.com/shorts/ID
            m = Regex.Match(input, @"youtube\.com/shorts/([A-Za-z0-9_\-]{11})");
            if (m.Success) return m.Groups[1].Value;

            return "";
        }
    }
}
