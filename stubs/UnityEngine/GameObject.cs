// Stand-in for the Unity engine: GameObject and its components, activation and component lookup.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;
        internal bool m_Prefab;

        public GameObject() : this("New Game Object") { }

        /// <summary>An empty object outside the scene, for Instantiate to fill.</summary>
        internal GameObject(string name, bool bare) { this.name = name; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            var tr = rect ? new RectTransform() : new Transform();
            tr.m_GameObject = this;
            m_Components.Add(tr);
            Host.s_Roots.Add(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)m_Components[0];
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf || t.gameObject.m_Prefab) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            if (!value)
            {
                // Coroutines of everything that goes inactive stop.
                foreach (var b in Host.ActiveBehaviours(this).OfType<MonoBehaviour>()) b.StopAllCoroutines();
                m_ActiveSelf = false;
                return;
            }
            m_ActiveSelf = true;
            // Unity would also call OnEnable on the newly active behaviours, and OnDisable on
            // deactivation above; here only components not yet awoken get Awake.
            if (activeInHierarchy) Host.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (typeof(RectTransform).IsAssignableFrom(type))
            {
                if (transform is RectTransform existing) return existing;
                return Host.ReplaceTransform(this);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            Host.FillSerializedDefaults(c);
            m_Components.Add(c);
            // Awake runs at once, as in Unity, except while Host.Build runs, which holds it until
            // the build ends.
            if (activeInHierarchy) Host.Awake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.m_Parent)
            {
                // Inactive parents are searched too; Unity's GetComponentInParent by default
                // returns only components on active objects.
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        /// <summary>This object and its children, depth first; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.m_Components.Where(c => !c.m_Destroyed).OfType<T>());
            foreach (var child in go.transform.m_Children.ToList()) Collect(child.gameObject, includeInactive, list);
        }

        /// <summary>The first active object of that name in the scene.</summary>
        public static GameObject Find(string name) => Host.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>
        /// Setting this only flips the flag; Unity also calls OnEnable or OnDisable when it changes
        /// on an active object.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject.activeInHierarchy;
    }
}
