// Stand-in for the Unity engine: scenes that the host registers by name, in build order, loaded at the end of a
// frame; AsyncOperation; and PlayerPrefs (the ints the project keeps) in memory and in a small text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A load in progress: progress rises to 0.9 over a few frames, then it waits for allowSceneActivation.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal int m_Scene;
        internal int m_FramesLoading;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> s_Values = new Dictionary<string, int>();

        /// <summary>The file that Save writes; set by the host (a temporary file in tests).</summary>
        public static string FilePath;

        public static bool HasKey(string key) => s_Values.ContainsKey(key);
        public static void SetInt(string key, int value) => s_Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => s_Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void DeleteAll() => s_Values.Clear();

        /// <summary>Each key as key=value, for the host to print.</summary>
        public static IEnumerable<string> Entries => s_Values.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value);

        /// <summary>Writes one line a key: key and value, tab separated.</summary>
        public static void Save()
        {
            if (string.IsNullOrEmpty(FilePath)) return;
            File.WriteAllLines(FilePath, s_Values.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>Reads what Save wrote, if the file is there.</summary>
        public static void Load()
        {
            s_Values.Clear();
            if (string.IsNullOrEmpty(FilePath) || !File.Exists(FilePath)) return;
            foreach (var parts in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 2))
                s_Values[parts[0]] = int.Parse(parts[1], CultureInfo.InvariantCulture);
        }

        internal static void Reset() => s_Values.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static readonly List<AsyncOperation> s_Loads = new List<AsyncOperation>();
        static int s_Active = -1;
        static int s_Pending = -1;

        /// <summary>Called by the host with each scene's name and builder, in build order.</summary>
        public static void Register(string name, Action build) => s_Scenes.Add((name, build));

        public static Scene GetActiveScene() => s_Active < 0 ? new Scene { buildIndex = -1, name = "" } : new Scene { name = s_Scenes[s_Active].name, buildIndex = s_Active };

        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_Scenes.Count)
                Debug.LogError($"No scene {sceneBuildIndex} is registered with the host.");
            else s_Pending = sceneBuildIndex;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(IndexOf(sceneName), sceneName);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, sceneBuildIndex.ToString());

        static AsyncOperation LoadSceneAsync(int index, string label)
        {
            if (index < 0 || index >= s_Scenes.Count)
            {
                Debug.LogError($"No scene {label} is registered with the host.");
                return null;
            }
            var op = new AsyncOperation { m_Scene = index };
            s_Loads.Add(op);
            return op;
        }

        static int IndexOf(string name) => s_Scenes.FindIndex(s => s.name == name);

        /// <summary>At once: destroys all but DontDestroyOnLoad objects and builds the scene.</summary>
        public static void LoadNow(int index)
        {
            foreach (var root in Host.s_Roots.Where(g => !g.m_DontDestroy && !g.m_Prefab).ToList()) Host.DestroyNow(root);
            Host.s_Roots.RemoveAll(g => g.m_Prefab);
            s_Active = index;
            Host.Print("[scene] " + s_Scenes[index].name);
            Host.Build(s_Scenes[index].build);
        }

        internal static void EndOfFrame()
        {
            foreach (var op in s_Loads.ToList())
            {
                op.m_FramesLoading++;
                op.progress = Mathf.Min(0.9f, op.m_FramesLoading * 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation && s_Pending < 0)
                {
                    s_Loads.Remove(op);
                    s_Pending = op.m_Scene;
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (s_Pending < 0) return;
            int index = s_Pending;
            s_Pending = -1;
            LoadNow(index);
        }

        internal static void Reset() { s_Scenes.Clear(); s_Loads.Clear(); s_Active = -1; s_Pending = -1; }
    }
}
