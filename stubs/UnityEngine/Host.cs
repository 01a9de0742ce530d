// Stand-in for the Unity engine: the host's part. It keeps the one static world (scene objects, coroutines,
// invokes), runs frames in Unity's order and copies objects for Instantiate. The example drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal class PendingInvoke { public MonoBehaviour owner; public string method; public float time; }

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<Component> s_PendingAwake = new List<Component>();
        internal static bool s_Building;

        /// <summary>Where printed lines go: log lines, sounds, addresses, scene loads, quitting.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        public static void Print(string line) => Output?.Invoke(line);

        /// <summary>Empties the world, for a fresh run in the same process.</summary>
        public static void Reset()
        {
            foreach (var root in s_Roots.ToList()) DestroyNow(root);
            s_Roots.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_PendingDestroy.Clear(); s_PendingAwake.Clear();
            s_Building = false; QuitRequested = false;
            Time.Reset(); Input.Reset(); EventSystems.EventSystem.ResetPointer();
            SceneManager.Reset(); PlayerPrefs.Reset();
        }

        /// <summary>The scene's active root objects in hierarchy order.</summary>
        public static IEnumerable<GameObject> Roots => s_Roots.Where(g => !g.m_Destroyed && !g.m_Prefab).ToList();

        /// <summary>Takes the object out of the scene: it becomes an asset that Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParent(null, false);
            s_Roots.Remove(go);
            go.m_Prefab = true;
            return go;
        }

        /// <summary>Builds a scene: Awakes wait until the build is done.</summary>
        public static void Build(Action build)
        {
            s_Building = true;
            try { build(); }
            finally { s_Building = false; }
            var pending = s_PendingAwake.ToList();
            s_PendingAwake.Clear();
            foreach (var c in pending)
                if (!c.m_Destroyed && c.gameObject.activeInHierarchy) Awake(c);
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in Roots)
                foreach (var g in Tree(r)) yield return g;
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.m_Children.ToList())
                foreach (var g in Tree(c.gameObject)) yield return g;
        }

        internal static IEnumerable<T> FindAll<T>() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).Where(c => !c.m_Destroyed).OfType<T>();

        internal static IEnumerable<Behaviour> ActiveBehaviours(GameObject root) =>
            Tree(root).Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).OfType<Behaviour>().Where(b => !b.m_Destroyed);

        // ---- lifecycle ----

        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>A parameterless method found by name, private ones and those of base classes included.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return s_Methods[(type, name)] = m;
        }

        internal static void Call(Object target, string method)
        {
            var m = FindMethod(target.GetType(), method);
            if (m == null) return;
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Awake(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_Awoken) return;
            if (s_Building) { if (!s_PendingAwake.Contains(c)) s_PendingAwake.Add(c); return; }
            mb.m_Awoken = true;
            Call(mb, "Awake");
        }

        internal static void AwakeTree(GameObject go)
        {
            foreach (var g in Tree(go).Where(x => x.activeInHierarchy).ToList())
                foreach (var c in g.m_Components.ToList()) Awake(c);
        }

        // ---- frames ----

        static readonly List<(Vector2 pos, int kind)> s_PointerQueue = new List<(Vector2, int)>();

        /// <summary>Queues a pointer press, move or release (kind 0, 1, 2) for the next frame.</summary>
        public static void PointerDown(Vector2 p) => s_PointerQueue.Add((p, 0));
        public static void PointerMove(Vector2 p) => s_PointerQueue.Add((p, 1));
        public static void PointerUp() => s_PointerQueue.Add((Input.mousePosition, 2));

        /// <summary>One frame: pointer events, Starts, Updates, coroutines and Invokes, end of frame, scene load, destroys, mesh rebuild.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            var pointer = s_PointerQueue.ToList();
            s_PointerQueue.Clear();
            foreach (var (pos, kind) in pointer)
            {
                if (kind == 0) Input.SetButton(true, pos); else if (kind == 2) Input.SetButton(false, pos); else Input.mousePosition = pos;
                EventSystems.EventSystem.Process(kind, pos);
            }

            var behaviours = AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.ToList())
                .OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
                if (!b.m_Destroyed && b.m_Awoken && !b.m_Started && b.isActiveAndEnabled) { b.m_Started = true; Call(b, "Start"); }
            // Only Start and Update are called by name each frame. Unity also runs FixedUpdate and
            // LateUpdate, and OnEnable, which this host never calls.
            foreach (var b in behaviours)
                if (!b.m_Destroyed && b.m_Started && b.isActiveAndEnabled) Call(b, "Update");

            RunCoroutines(false);
            foreach (var inv in s_Invokes.Where(i => Time.time >= i.time - 1e-5f).ToList())
            {
                s_Invokes.Remove(inv);
                if (inv.owner) Call(inv.owner, inv.method);
            }
            RunCoroutines(true);
            SceneManager.EndOfFrame();

            while (s_PendingDestroy.Count > 0)
            {
                var list = s_PendingDestroy.ToList();
                s_PendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            foreach (var g in FindAll<UI.Graphic>().ToList()) g.Rebuild();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToList())
            {
                if (co.m_Done || !co.Due(endOfFrame)) continue;
                if (!co.m_Owner || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Owner?.StopCoroutine(co); continue; }
                co.Step();
                if (co.m_Done) s_Coroutines.Remove(co);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                foreach (var g in Tree(go).Reverse().ToList())
                    foreach (var c in g.m_Components.ToList()) DestroyComponent(c);
                foreach (var g in Tree(go).ToList()) g.m_Destroyed = true;
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                s_Roots.Remove(go);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                // Only OnDestroy is called; Unity calls OnDisable first on a behaviour that is
                // enabled and active.
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                s_Invokes.RemoveAll(i => i.owner == mb);
            }
            c.m_Destroyed = true;
        }

        internal static RectTransform ReplaceTransform(GameObject go)
        {
            var old = go.transform;
            var rt = new RectTransform { m_GameObject = go };
            rt.m_Parent = old.m_Parent;
            rt.m_Children = old.m_Children;
            foreach (var ch in rt.m_Children) ch.m_Parent = rt;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            go.m_Components[0] = rt;
            old.m_Destroyed = true;
            return rt;
        }

        // ---- serialized fields and Instantiate ----

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        /// <summary>As Unity does for a loaded object, no serialized array, list or string is left null.</summary>
        internal static void FillSerializedDefaults(object o)
        {
            foreach (var f in SerializedFields(o.GetType()))
            {
                // A field whose type is a [Serializable] class is left null here, while Unity's
                // serializer gives it a new instance too.
                if (f.GetValue(o) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(o, "");
                else if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                    || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
                    f.SetValue(o, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            // Any other Object, such as a ScriptableObject, throws here with this message; Unity's
            // Instantiate copies such assets too.
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>();
            var copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            copy.transform.m_Parent = parent;
            if (parent != null) parent.m_Children.Add(copy.transform); else s_Roots.Add(copy);
            if (copy.activeInHierarchy) AwakeTree(copy);
            return original is Component comp ? (Object)map[comp] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true);
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            foreach (var c in src.m_Components.Where(c => !c.m_Destroyed))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.m_Children.Where(t => !t.m_Destroyed))
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cg.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map));
        }

        static object CopyValue(object v, Type type, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), a.GetType().GetElementType(), map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) nl.Add(CopyValue(item, v.GetType().GetGenericArguments()[0], map));
                return nl;
            }
            // Listeners added at run time are not part of the object's data.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType());
            var t = v.GetType();
            if (t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute)))
            {
                var n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            // An object of a class without [Serializable] ends up shared by the original and the
            // copy; Unity would not serialize such a field at all.
            return v;
        }
    }
}
