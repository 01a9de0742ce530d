// Stand-in for the Unity engine's video player: a clock over a clip of known length and frame rate. Nothing is
// decoded; a URL cannot be read here, so it prepares as an empty video of length 0.
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public class VideoClip : Object
    {
        public double length { get; private set; }
        public double frameRate { get; private set; }
        public ulong frameCount => (ulong)System.Math.Round(length * frameRate);
        public static VideoClip Create(string name, double seconds, double frameRate) =>
            new VideoClip { name = name, length = seconds, frameRate = frameRate };
    }

    /// <summary>
    /// Prepare completes on the next frame; then time advances while playing. At the end it stops, or wraps
    /// when looping, and raises loopPointReached.
    /// </summary>
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public VideoSource source;
        public string url = "";
        public VideoClip clip;
        public bool playOnAwake = true;
        public bool isLooping;

        bool m_Preparing, m_PlayWhenPrepared;
        float m_Volume = 1f;
        bool m_Mute;

        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public double time { get; set; }
        double FrameRate => source == VideoSource.VideoClip && clip != null ? clip.frameRate : 0;
        public double length => isPrepared && source == VideoSource.VideoClip && clip != null ? clip.length : 0;
        public ulong frameCount => isPrepared && source == VideoSource.VideoClip && clip != null ? clip.frameCount : 0;
        public long frame
        {
            get => (long)System.Math.Floor(time * FrameRate + 1e-6);
            set => time = FrameRate > 0 ? value / FrameRate : 0;
        }

        /// <summary>
        /// trackIndex is ignored here, so all tracks share one volume and one mute flag; Unity
        /// keeps them for each audio track.
        /// </summary>
        public void SetDirectAudioVolume(ushort trackIndex, float volume) => m_Volume = Mathf.Clamp01(volume);
        public float GetDirectAudioVolume(ushort trackIndex) => m_Volume;
        public void SetDirectAudioMute(ushort trackIndex, bool mute) => m_Mute = mute;
        public bool GetDirectAudioMute(ushort trackIndex) => m_Mute;

        public void Prepare() { isPrepared = false; m_Preparing = true; m_PlayWhenPrepared = false; }

        public void Play()
        {
            if (!isPrepared) { if (!m_Preparing) Prepare(); m_PlayWhenPrepared = true; return; }
            isPlaying = true;
        }

        public void Pause() => isPlaying = false;

        public void Stop() { isPlaying = false; time = 0; }

        void Update()
        {
            if (m_Preparing)
            {
                m_Preparing = false;
                isPrepared = true;
                time = 0;
                if (m_PlayWhenPrepared) isPlaying = true;
                prepareCompleted?.Invoke(this);
                return;
            }
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time < length) return;
            if (isLooping) time -= length;
            else { time = length; isPlaying = false; }
            loopPointReached?.Invoke(this);
        }
    }
}
