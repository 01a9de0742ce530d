// Stand-in for the Unity engine: the transform hierarchy and RectTransform's anchored layout (world units are screen pixels).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;

        public virtual Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent != null ? m_Parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation;
            set => m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value;
        }

        public Vector3 lossyScale => m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale;

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        /// <summary>With worldPositionStays the object keeps where it stands on screen; without it, its local values.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            if (m_Parent != null) m_Parent.m_Children.Remove(this); else Host.s_Roots.Remove(gameObject);
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this); else Host.s_Roots.Add(gameObject);
            if (worldPositionStays)
            {
                rotation = rot;
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
                position = pos;
            }
            if (gameObject.activeInHierarchy) Host.AwakeTree(gameObject);
        }

        /// <summary>
        /// In this stub a root object keeps its place, because only a parent's child list is
        /// reordered; Unity also moves a root object to the end of its scene's root order.
        /// </summary>
        public void SetAsLastSibling()
        {
            var list = m_Parent != null ? m_Parent.m_Children : null;
            if (list == null) return;
            list.Remove(this); list.Add(this);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent != null ? m_Parent.TransformPoint(local) : local;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = m_Parent != null ? m_Parent.InverseTransformPoint(p) : p;
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (local - localPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();
    }

    /// <summary>
    /// A rectangle placed by anchors in its parent's rectangle; anchoredPosition is the pivot's offset
    /// from the anchor point. A RectTransform without a RectTransform parent stands at its anchoredPosition.
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_AnchoredPosition;

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }

        Rect ParentRect => m_Parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);

        /// <summary>A Canvas without a RectTransform parent covers the screen.</summary>
        bool IsRootCanvas => !(m_Parent is RectTransform) && m_GameObject.GetComponent<Canvas>() != null;

        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 min = pr.min + Vector2.Scale(m_AnchorMin, pr.size);
                Vector2 max = pr.min + Vector2.Scale(m_AnchorMax, pr.size);
                return min + Vector2.Scale(max - min, m_Pivot);
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                if (IsRootCanvas) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                Vector2 p = AnchorReference + m_AnchoredPosition;
                return new Vector3(p.x, p.y, m_LocalPosition.z);
            }
            set { if (!IsRootCanvas) m_AnchoredPosition = (Vector2)value - AnchorReference; m_LocalPosition.z = value.z; }
        }

        public Rect rect
        {
            get
            {
                if (IsRootCanvas) return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
                Vector2 size = Vector2.Scale(ParentRect.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot);
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += Vector2.Scale(offset, Vector2.one - m_Pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot);
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += Vector2.Scale(offset, m_Pivot);
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen space is world space here, so the camera changes nothing.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // In this stub the camera is ignored and the result is always true. Unity uses the
            // camera, or the point itself when the camera is null for an overlay canvas, to find
            // the rectangle's plane, and returns false when the point cannot be placed on it.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
