// Stand-in for the Unity engine: sprites and textures with real pixels, audio that is kept and printed
// instead of heard, and an Animator that keeps its triggers.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 }
    public enum FilterMode { Point, Bilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>A readable RGBA texture: pixels are set, applied and read back.</summary>
    public class Texture2D : Texture
    {
        readonly Color[] m_Pixels;
        static Texture2D s_White;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
        {
            this.width = width; this.height = height;
            m_Pixels = new Color[width * height];
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (s_White == null)
                {
                    s_White = new Texture2D(4, 4) { name = "UnityWhite" };
                    for (int i = 0; i < 16; i++) s_White.m_Pixels[i] = Color.white;
                }
                return s_White;
            }
        }

        public bool isReadable => true;

        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) m_Pixels[y * width + x] = c;
        }

        public Color GetPixel(int x, int y) => m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < m_Pixels.Length && i < colors.Length; i++) m_Pixels[i] = colors[i];
        }

        /// <summary>Sampled between the four nearest pixel centres at u, v (0..1), clamped at the edges.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        /// <summary>Nothing is uploaded: the pixels are already what GetPixel reads.</summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    /// <summary>A sound of a given length; nothing is heard.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Keeps what it plays and prints it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip started on this source, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = clip != null;
            if (clip != null) Started(clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Started(oneShot);
        }

        public void Stop() => isPlaying = false;

        void Started(AudioClip c)
        {
            played.Add(c);
            Host.Print($"[sound] {c.name} ({name})");
        }
    }

    /// <summary>Keeps the triggers set on it; no animation runs.</summary>
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }
}
