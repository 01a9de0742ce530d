// Stand-in for the Unity engine's Splines and Mathematics packages: a spline is its knots joined by straight
// segments, evaluated by the fraction of its length.
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Mathematics
{
    public struct float3
    {
        public float x, y, z;
        public float3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static float3 operator -(float3 a, float3 b) => new float3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float3 operator +(float3 a, float3 b) => new float3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float3 operator *(float3 a, float d) => new float3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(float3 v) => new Vector3(v.x, v.y, v.z);
        public static implicit operator float3(Vector3 v) => new float3(v.x, v.y, v.z);
    }
}

namespace UnityEngine.Splines
{
    using Unity.Mathematics;

    /// <summary>
    /// Only a position here, and knots are joined by straight lines, so length, position and
    /// tangent all follow the chords between knots; the Splines package's BezierKnot also carries
    /// TangentIn, TangentOut and Rotation, and its segments are Bézier curves.
    /// </summary>
    public struct BezierKnot
    {
        public float3 Position;
        public BezierKnot(float3 position) { Position = position; }
    }

    public class Spline
    {
        public readonly List<BezierKnot> Knots = new List<BezierKnot>();
        public void Add(BezierKnot knot) => Knots.Add(knot);
        public int Count => Knots.Count;

        public float GetLength()
        {
            float len = 0;
            for (int i = 1; i < Knots.Count; i++) len += Vector3.Distance(Knots[i - 1].Position, Knots[i].Position);
            return len;
        }

        /// <summary>The segment that holds fraction t of the length, and how far along it the point lies (0..1).</summary>
        internal bool Locate(float t, out int segment, out float along)
        {
            segment = 0; along = 0;
            if (Knots.Count < 2) return false;
            float target = Mathf.Clamp01(t) * GetLength();
            for (int i = 1; i < Knots.Count; i++)
            {
                float seg = Vector3.Distance(Knots[i - 1].Position, Knots[i].Position);
                segment = i - 1;
                if (target <= seg || i == Knots.Count - 1) { along = seg > 0 ? Mathf.Clamp01(target / seg) : 0; return true; }
                target -= seg;
            }
            return true;
        }
    }

    public static class SplineUtility
    {
        public static float3 EvaluatePosition(Spline spline, float t)
        {
            if (!spline.Locate(t, out int s, out float a)) return spline.Count == 1 ? spline.Knots[0].Position : new float3();
            return Vector3.Lerp(spline.Knots[s].Position, spline.Knots[s + 1].Position, a);
        }

        /// <summary>The direction of the segment at t, scaled to the segment's length.</summary>
        public static float3 EvaluateTangent(Spline spline, float t)
        {
            if (!spline.Locate(t, out int s, out _)) return new float3();
            return spline.Knots[s + 1].Position - spline.Knots[s].Position;
        }
    }

    public class SplineContainer : MonoBehaviour
    {
        [SerializeField] Spline m_Spline = new Spline();
        public Spline Spline { get => m_Spline; set => m_Spline = value; }
    }
}
