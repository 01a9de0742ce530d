using UnityEngine;
using UnityEngine.UI;

namespace Telrotor.MiniGames.FloodCleanup
{
    /// <summary>
    /// Permukaan air bergelombang di dunia UI (Canvas).
    ///
    /// Prinsip:
    /// - Kedalaman air dikontrol FillLevel (0..1) dari bawah, BUKAN animasi 2D posisi barrel.
    /// - Permukaan di-render sebagai segmen quad bawah/atas yang bergelombang.
    /// - Tinggi air stabil; gangguan permukaan (ambient + cipratan) hidup di layer permukaan.
    /// - Permukaan dihitung lewat implementasi gelombang dua-dimensi umum.
    /// </summary>
    [RequireComponent(typeof(CanvasRenderer))]
    public class UIWaterSurface : MaskableGraphic
    {
        [Header("Bentuk & Warna")]
        [Tooltip("Jumlah segmen permukaan. Makin besar makin halus (dan lebih berat).")]
        [Range(2, 200)]
        public int columns = 60;

        public Color topColor = new Color(0.25f, 0.65f, 1f, 0.85f);
        public Color bottomColor = new Color(0.0f, 0.35f, 0.85f, 0.95f);

        [Tooltip("Sprite/tekstur air (opsional). Kosongkan untuk warna solid bergradien.")]
        public Sprite sprite;

        [Header("Ketinggian Air")]
        [Range(0f, 1f)]
        public float fillLevel = 0.15f;

        [Header("Simulasi Gelombang")]
        [Tooltip("Kekakuan pegas menuju permukaan datar.")]
        public float springConstant = 0.02f;

        [Tooltip("Peredaman gerak (agar tidak bergoyang selamanya).")]
        public float damping = 0.04f;

        [Tooltip("Perambatan gelombang ke titik tetangga.")]
        [Range(0f, 0.5f)]
        public float spread = 0.25f;

        [Tooltip("Jumlah iterasi perambatan per frame.")]
        [Range(1, 8)]
        public int spreadPasses = 2;

        [Header("Gelombang Ambient")]
        [Tooltip("Amplitudo riak kecil yang selalu ada (piksel).")]
        public float ambientHeight = 4f;

        public float ambientSpeed = 2f;
        public float ambientWaveLength = 0.6f;

        // Offset tinggi permukaan dari garis datar (piksel), per segmen
        private float[] heights;

        // Kecepatan vertikal tiap titik
        private float[] velocities;

        // Delta sementara untuk perambatan (buffer)
        private float[] leftDeltas;
        private float[] rightDeltas;

        // Waktu berjalan untuk ambient
        private float ambientTime;

        /// <summary>
        /// Minta level air baru; layer gelombang tetap hidup (tidak anim posisi barrel).
        /// </summary>
        public float FillLevel
        {
            get => fillLevel;
            set => fillLevel = Mathf.Clamp01(value);
        }

        public override Texture mainTexture
        {
            get
            {
                if (sprite != null) return sprite.texture;
                return base.mainTexture;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            EnsureArrays();
        }

        private void EnsureArrays()
        {
            // One more point than columns, because columns segments need columns+1 edges; at least
            // 2 so the mesh always has one quad.
            int count = Mathf.Max(2, columns + 1);
            if (heights == null || heights.Length != count)
            {
                heights = new float[count];
                velocities = new float[count];
                leftDeltas = new float[count];
                rightDeltas = new float[count];

                // New arrays start flat at the current fill height, so a resize does not make the
                // water jump up from zero.
                float baseline = BaselineHeight();
                for (int i = 0; i < count; i++)
                    heights[i] = baseline;
            }
        }

        private float BaselineHeight()
        {
            // Ketinggian dasar air dari bawah panel, dalam piksel lokal.
            return Mathf.Clamp01(fillLevel) * rectTransform.rect.height;
        }

        /// <summary>
        /// Ordinat lokal (sumbu Y panel) garis dasar permukaan air (baseline, rerata datar).
        /// </summary>
        public float BaselineSurfaceLocalY()
        {
            return rectTransform.rect.yMin + BaselineHeight();
        }

        private void Update()
        {
            // Also skips the simulation in edit mode; the mesh then draws the flat baseline.
            if (!Application.isPlaying) return;

            EnsureArrays();
            int count = heights.Length;
            float baseline = BaselineHeight();

            // Evolusi gelombang ambient
            ambientTime += Time.deltaTime * ambientSpeed;

            // Pegas per titik + ambient ke "target" permukaan
            for (int i = 0; i < count; i++)
            {
                // Neighbouring points are offset by ambientWaveLength radians, so 0.6 rad gives
                // one full ripple about every 10 points.
                float ambient = Mathf.Sin(ambientTime + i * ambientWaveLength) * ambientHeight;
                float target = baseline + ambient;

                float displacement = heights[i] - target;
                // Damped spring pulling each point toward its moving target; the step runs once
                // per frame, not per second, so the feel depends on frame rate.
                velocities[i] += -springConstant * displacement - damping * velocities[i];
                heights[i] += velocities[i];
            }

            // Perambatan gelombang (pola umum kelas water 2D)
            for (int pass = 0; pass < spreadPasses; pass++)
            {
                for (int i = 0; i < count; i++)
                {
                    // Deltas are all computed from the same heights before any height changes, so
                    // the spread does not depend on the loop direction.
                    if (i > 0)
                    {
                        leftDeltas[i] = spread * (heights[i] - heights[i - 1]);
                        velocities[i - 1] += leftDeltas[i];
                    }
                    if (i < count - 1)
                    {
                        rightDeltas[i] = spread * (heights[i] - heights[i + 1]);
                        velocities[i + 1] += rightDeltas[i];
                    }
                }

                // Only heights touched after the full pass; velocities were already changed inside
                // the first loop.
                for (int i = 0; i < count; i++)
                {
                    if (i > 0) heights[i - 1] += leftDeltas[i];
                    if (i < count - 1) heights[i + 1] += rightDeltas[i];
                }
            }

            SetVerticesDirty();
        }

        /// <summary>
        /// Tambah riak di satu segmen; tidak mengubah ketinggian rata-rata (FillLevel).
        /// </summary>
        /// <param name="index">0..columns (di luar rentang diabaikan)</param>
        public void Splash(int index, float force)
        {
            EnsureArrays();
            if (index < 0 || index >= velocities.Length) return;
            // A positive force pushes the point downward; the spring then brings it back to the
            // target.
            velocities[index] -= force;
        }

        /// <summary>
        /// Splash pada posisi world (konversi ke UI; tetap dianggap event visual).
        /// </summary>
        public void SplashAtWorldPoint(Vector3 worldPos, float force)
        {
            EnsureArrays();
            Vector3 localPos = rectTransform.InverseTransformPoint(worldPos);
            Rect r = rectTransform.rect;
            float normX = Mathf.InverseLerp(r.xMin, r.xMax, localPos.x);
            // Points outside the panel horizontally snap to the nearest edge point instead of
            // failing.
            int index = Mathf.Clamp(Mathf.RoundToInt(normX * (heights.Length - 1)), 0, heights.Length - 1);
            Splash(index, force);
        }

        /// <summary>
        /// Ordinat lokal (sumbu Y panel) permukaan air di posisi world (mengikuti gelombang vertices).
        /// </summary>
        public float SurfaceLocalYAtWorldPoint(Vector3 worldPos)
        {
            EnsureArrays();
            Vector3 localPos = rectTransform.InverseTransformPoint(worldPos);
            Rect r = rectTransform.rect;
            float normX = Mathf.InverseLerp(r.xMin, r.xMax, localPos.x);
            int index = Mathf.Clamp(Mathf.RoundToInt(normX * (heights.Length - 1)), 0, heights.Length - 1);
            // Outside play mode the heights are not simulated, so the flat baseline is returned
            // instead.
            float h = Application.isPlaying ? heights[index] : BaselineHeight();
            return r.yMin + h;
        }

        /// <summary>
        /// Tinggi permukaan air di sumbu world (Y), mengikuti gelombang vertices — untuk memposisikan transform di world space.
        /// </summary>
        public float SurfaceWorldYAtWorldPoint(Vector3 worldPos)
        {
            EnsureArrays();
            Vector3 localPos = rectTransform.InverseTransformPoint(worldPos);
            Rect r = rectTransform.rect;
            float normX = Mathf.InverseLerp(r.xMin, r.xMax, localPos.x);
            int index = Mathf.Clamp(Mathf.RoundToInt(normX * (heights.Length - 1)), 0, heights.Length - 1);
            float h = Application.isPlaying ? heights[index] : BaselineHeight();
            Vector3 localSurface = new Vector3(localPos.x, r.yMin + h, localPos.z);
            return rectTransform.TransformPoint(localSurface).y;
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            EnsureArrays();

            Rect rect = GetPixelAdjustedRect();
            int count = heights.Length;

            // Dari dasar panel (bawah) ke permukaan (atas)
            float bottomY = rect.yMin;
            float baseline = BaselineHeight();

            for (int i = 0; i < count; i++)
            {
                float t = (float)i / (count - 1);
                float x = Mathf.Lerp(rect.xMin, rect.xMax, t);

                // The same play-mode rule as the surface queries, so what is drawn and what is
                // reported agree.
                float h = Application.isPlaying ? heights[i] : baseline;
                float topY = bottomY + h;

                UIVertex bottom = UIVertex.simpleVert;
                bottom.color = bottomColor * color;
                bottom.position = new Vector3(x, bottomY);
                bottom.uv0 = new Vector2(t, 0f);

                UIVertex top = UIVertex.simpleVert;
                top.color = topColor * color;
                top.position = new Vector3(x, topY);
                top.uv0 = new Vector2(t, 1f);

                vh.AddVert(bottom);
                vh.AddVert(top);
            }

            // Dua segitiga per kolom antar titik permukaan
            for (int i = 0; i < count - 1; i++)
            {
                // Vertices were added as bottom/top pairs, so point i has its bottom at 2i and its
                // top at 2i+1.
                int b0 = i * 2;     // bottom left
                int t0 = i * 2 + 1; // top left
                int b1 = (i + 1) * 2;     // bottom right
                int t1 = (i + 1) * 2 + 1; // top right

                vh.AddTriangle(b0, t0, t1);
                vh.AddTriangle(b0, t1, b1);
            }
        }
    }
}
