// Stand-in for the Unity engine: Object, with its destroyed-is-null comparison, Instantiate, Destroy and the Find calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum FindObjectsSortMode { None, InstanceID }

    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Instantiate(original, parent);

        /// <summary>Deferred to the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj) Host.s_PendingDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T FindFirstObjectByType<T>() where T : Object => Host.FindAll<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.FindAll<T>().ToArray();
        /// <summary>
        /// The sort mode is ignored in this stub; in Unity, InstanceID sorts the results by
        /// instance ID.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object => Host.FindAll<T>().ToArray();
    }

    /// <summary>A data asset; CreateInstance makes one that lives outside any scene.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = Activator.CreateInstance<T>();
            // The new asset is named after its type here, unlike Unity, where a freshly created
            // ScriptableObject has an empty name.
            so.name = typeof(T).Name;
            Host.FillSerializedDefaults(so);
            return so;
        }
    }
}
