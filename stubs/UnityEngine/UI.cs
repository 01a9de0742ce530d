// Stand-in for the Unity engine: the uGUI components. Nothing is drawn; graphics keep their colour, text and
// the mesh they last built, so that the host can print them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
        public static UIVertex simpleVert => new UIVertex { color = new Color32(255, 255, 255, 255) };
    }

    public class VertexHelper
    {
        public readonly List<UIVertex> vertices = new List<UIVertex>();
        public readonly List<int> indices = new List<int>();
        public void Clear() { vertices.Clear(); indices.Clear(); }
        public void AddVert(UIVertex v) => vertices.Add(v);
        public void AddTriangle(int i0, int i1, int i2) { indices.Add(i0); indices.Add(i1); indices.Add(i2); }
    }

    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        bool m_VerticesDirty = true;

        /// <summary>The mesh the graphic built last, in its local space.</summary>
        public VertexHelper mesh { get; private set; }

        public virtual Color color { get => m_Color; set { m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        public virtual Texture mainTexture => Texture2D.whiteTexture;

        public void SetVerticesDirty() => m_VerticesDirty = true;
        public Rect GetPixelAdjustedRect() => rectTransform.rect;

        /// <summary>A plain quad over the rect.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = GetPixelAdjustedRect();
            foreach (var p in new[] { r.min, new Vector2(r.xMin, r.yMax), r.max, new Vector2(r.xMax, r.yMin) })
                vh.AddVert(new UIVertex { position = p, color = color });
            vh.AddTriangle(0, 1, 2); vh.AddTriangle(2, 3, 0);
        }

        internal void Rebuild()
        {
            if (!m_VerticesDirty) return;
            m_VerticesDirty = false;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            mesh = vh;
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    /// <summary>
    /// No sprite mesh is built here: an Image draws the plain quad over its rect whatever its
    /// sprite. Unity builds simple, sliced, tiled or filled geometry from the sprite.
    /// </summary>
    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set { m_Sprite = value; SetVerticesDirty(); } }
        public override Texture mainTexture => m_Sprite != null ? m_Sprite.texture : base.mainTexture;
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set { m_Texture = value; SetVerticesDirty(); } }
        public override Texture mainTexture => m_Texture != null ? m_Texture : base.mainTexture;
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set { m_Text = value ?? ""; SetVerticesDirty(); } }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color32(255, 255, 255, 255),
            highlightedColor = new Color32(245, 245, 245, 255),
            pressedColor = new Color32(200, 200, 200, 255),
            selectedColor = new Color32(245, 245, 245, 255),
            disabledColor = new Color32(200, 200, 200, 128),
        };
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }

        /// <summary>Off when a parent CanvasGroup is not interactable.</summary>
        public bool IsInteractable()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.gameObject.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return m_Interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    /// <summary>A value between min and max; a press or drag sets it from the pointer along the slider's width.</summary>
    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public virtual float value { get => m_Value; set => Set(value, true); }
        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (v == m_Value) return;
            m_Value = v;
            if (notify) m_OnValueChanged.Invoke(v);
        }

        /// <summary>
        /// In this stub any pointer button moves the value, measured across the slider's own rect.
        /// Unity's Slider reacts only to the left button and measures across the rect that holds
        /// its handle or fill.
        /// </summary>
        void FromPointer(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            RectTransform rt = (RectTransform)transform;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, null, out Vector2 local);
            value = Mathf.Lerp(m_MinValue, m_MaxValue, Mathf.InverseLerp(rt.rect.xMin, rt.rect.xMax, local.x));
        }

        public virtual void OnPointerDown(PointerEventData eventData) => FromPointer(eventData);
        public virtual void OnDrag(PointerEventData eventData) => FromPointer(eventData);
    }
}

namespace UnityEngine
{
    public class CanvasRenderer : Component { }

    /// <summary>A root Canvas covers the screen (screen-space overlay, scale factor 1).</summary>
    public class Canvas : Behaviour
    {
        /// <summary>
        /// RectTransform reads none of these three fields, so a root Canvas covers the screen at
        /// scale 1 whatever they hold. In Unity a world-space canvas is placed by its transform,
        /// and an overlay canvas's rect shrinks as scaleFactor grows.
        /// </summary>
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }
}
