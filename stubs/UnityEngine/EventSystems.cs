// Stand-in for the Unity engine: the EventSystem's pointer handling (raycast to the topmost graphic, press, click,
// drag, drop, enter) and the handler interfaces, EventTrigger and UIBehaviour.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector2 screenPosition;
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button = InputButton.Left;
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public bool dragging;
        public GameObject pointerDrag;
        public GameObject pointerPress;
        public RaycastResult pointerCurrentRaycast;
        /// <summary>Screen-space overlay: no camera.</summary>
        public Camera pressEventCamera => null;
    }

    /// <summary>The pointer's state between frames; Host feeds it presses, moves and releases.</summary>
    public static class EventSystem
    {
        /// <summary>
        /// Fixed here; in Unity the threshold is pixelDragThreshold on the EventSystem component,
        /// 10 by default and adjustable.
        /// </summary>
        public const float DragThreshold = 10f;
        /// <summary>
        /// Pointer state is global here, one pointer for the whole run; Unity keeps it per
        /// EventSystem component and per pointer or touch.
        /// </summary>
        static PointerEventData s_Data = new PointerEventData();
        static bool s_Down, s_EligibleForClick;
        static List<GameObject> s_Hovered = new List<GameObject>();

        internal static void ResetPointer() { s_Data = new PointerEventData(); s_Down = false; s_Hovered.Clear(); }

        /// <summary>The topmost graphic under the point: later in hierarchy order is on top.</summary>
        public static GameObject Raycast(Vector2 screen)
        {
            GameObject hit = null;
            foreach (var g in Host.FindAll<Graphic>())
                if (g.enabled && g.raycastTarget && !Blocked(g.transform) && Inside(g.rectTransform, screen)) hit = g.gameObject;
            return hit;
        }

        static bool Blocked(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                var cg = t.gameObject.GetComponent<CanvasGroup>();
                if (cg != null && cg.enabled && !cg.blocksRaycasts) return true;
            }
            return false;
        }

        static bool Inside(RectTransform rt, Vector2 screen) => rt.rect.Contains(rt.InverseTransformPoint(screen));

        static IEnumerable<T> Handlers<T>(GameObject go) =>
            go == null ? Enumerable.Empty<T>() : go.m_Components.Where(c => !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)).OfType<T>().ToList();

        /// <summary>The first object from go upward that has a handler of that kind.</summary>
        static GameObject HandlerObject<T>(GameObject go)
        {
            for (var t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
            return null;
        }

        static GameObject Execute<T>(GameObject go, Action<T> call)
        {
            foreach (var h in Handlers<T>(go)) call(h);
            return go;
        }

        static GameObject ExecuteHierarchy<T>(GameObject start, Action<T> call)
        {
            var go = HandlerObject<T>(start);
            return go != null ? Execute(go, call) : null;
        }

        /// <summary>kind 0: press, 1: move, 2: release.</summary>
        internal static void Process(int kind, Vector2 pos)
        {
            var d = s_Data;
            d.delta = pos - d.position;
            d.position = pos;
            var hit = Raycast(pos);
            d.pointerCurrentRaycast = new RaycastResult { gameObject = hit, screenPosition = pos };
            UpdateHover(hit, d);
            if (kind == 0)
            {
                s_Down = true;
                d.delta = Vector2.zero;
                d.pressPosition = pos;
                d.dragging = false;
                s_EligibleForClick = true;
                d.pointerPress = ExecuteHierarchy<IPointerDownHandler>(hit, h => h.OnPointerDown(d)) ?? HandlerObject<IPointerClickHandler>(hit);
                // Unity also sends OnInitializePotentialDrag to this object at press time; this
                // stub has no such handler interface.
                d.pointerDrag = HandlerObject<IDragHandler>(hit);
            }
            else if (kind == 1 && s_Down && d.pointerDrag != null)
            {
                if (!d.dragging && (pos - d.pressPosition).magnitude >= DragThreshold)
                {
                    d.dragging = true;
                    s_EligibleForClick = false;
                    Execute<IBeginDragHandler>(d.pointerDrag, h => h.OnBeginDrag(d));
                }
                if (d.dragging && d.pointerDrag != null) Execute<IDragHandler>(d.pointerDrag, h => h.OnDrag(d));
            }
            else if (kind == 2 && s_Down)
            {
                s_Down = false;
                Execute<IPointerUpHandler>(d.pointerPress, h => h.OnPointerUp(d));
                var clickHandler = HandlerObject<IPointerClickHandler>(hit);
                if (s_EligibleForClick && d.pointerPress != null && d.pointerPress == clickHandler)
                    Execute<IPointerClickHandler>(d.pointerPress, h => h.OnPointerClick(d));
                if (d.dragging) ExecuteHierarchy<IDropHandler>(hit, h => h.OnDrop(d));
                if (d.dragging && d.pointerDrag != null) Execute<IEndDragHandler>(d.pointerDrag, h => h.OnEndDrag(d));
                d.dragging = false;
                d.pointerDrag = null;
                d.pointerPress = null;
            }
        }

        /// <summary>Enter goes to each object newly under the pointer: the hit and its parents.</summary>
        static void UpdateHover(GameObject hit, PointerEventData d)
        {
            var chain = new List<GameObject>();
            for (var t = hit != null ? hit.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            foreach (var go in chain.Where(g => !s_Hovered.Contains(g)).ToList())
                Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(d));
            // Objects the pointer has left simply drop out of the list; Unity would send them
            // OnPointerExit, which this stub lacks.
            s_Hovered = chain;
        }
    }

    /// <summary>Base of the UI components; Awake and Start are called by name like any behaviour's.</summary>
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void Start() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>
    /// Only these six kinds exist here; Unity's EventTriggerType also has PointerExit, BeginDrag,
    /// EndDrag, Scroll, Select and more, so entries for those cannot be made.
    /// </summary>
    public enum EventTriggerType { PointerEnter, PointerDown, PointerUp, PointerClick, Drag, Drop }

    /// <summary>Runs each entry's callback on the entry's event.</summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerEnterHandler, IDragHandler, IDropHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates = new List<Entry>();
        public List<Entry> triggers { get => m_Delegates; set => m_Delegates = value; }

        void Run(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in m_Delegates.ToList()) if (e.eventID == id) e.callback.Invoke(data);
        }

        public void OnPointerDown(PointerEventData eventData) => Run(EventTriggerType.PointerDown, eventData);
        public void OnPointerUp(PointerEventData eventData) => Run(EventTriggerType.PointerUp, eventData);
        public void OnPointerClick(PointerEventData eventData) => Run(EventTriggerType.PointerClick, eventData);
        public void OnPointerEnter(PointerEventData eventData) => Run(EventTriggerType.PointerEnter, eventData);
        public void OnDrag(PointerEventData eventData) => Run(EventTriggerType.Drag, eventData);
        public void OnDrop(PointerEventData eventData) => Run(EventTriggerType.Drop, eventData);
    }
}
