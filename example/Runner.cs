// The host's commands: show, click, drag, press, move, release, keys, wait, call. The example's Program and the
// tests drive scenes through these same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using Telrotor.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Runner
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// Event handlers are static and outlive a scene, so they are attached only once; without
        /// this flag every Start would add another set and each event would print once per scene
        /// started.
        /// </summary>
        static bool s_Subscribed;

        /// <summary>Where printed lines also go as they happen (none: the caller prints what Run returns).</summary>
        public static Action<string> Sink;

        /// <summary>Every line printed since the scene was started.</summary>
        public static readonly List<string> Printed = new List<string>();

        /// <summary>Extra words that a scene adds to an object's line in show.</summary>
        static readonly List<Func<GameObject, string>> Describers = new List<Func<GameObject, string>>();

        /// <summary>Adds a scene's describer for show once, however often the scene or its parts are built.</summary>
        public static void AddDescriber(Func<GameObject, string> describer)
        {
            // Delegates to the same static method compare equal, so a scene that builds the same
            // part several times still adds its describer once.
            if (!Describers.Contains(describer)) Describers.Add(describer);
        }

        /// <summary>Empties the world, registers every scene in build order and loads the named one.</summary>
        public static bool Start(string scene)
        {
            Host.Reset();
            Host.Output = l => { Printed.Add(l); Sink?.Invoke(l); };
            // Printed is cleared after Output is set, so Printed holds only what this scene
            // prints.
            Printed.Clear();
            // The previous scene's describers are dropped here, and the new scene's builder adds
            // its own again while it loads.
            Describers.Clear();
            PlayerPrefs.Load();
            if (!s_Subscribed)
            {
                s_Subscribed = true;
                GameEventManager.OnMiniGameSuccess += id => Host.Print("[event] MiniGameSuccess " + id);
                GameEventManager.OnQuizStreakChanged += n => Host.Print("[event] QuizStreakChanged " + n);
                GameEventManager.OnActivityMetricsUpdated += n => Host.Print("[event] ActivityMetricsUpdated " + n);
                GameEventManager.OnDecisionOutcome += (id, ok) => Host.Print($"[event] DecisionOutcome {id} {ok}");
                GameEventManager.OnFoodChoiceMade += ok => Host.Print("[event] FoodChoiceMade " + ok);
                GameEventManager.OnEmergencyScenario += (id, ok) => Host.Print($"[event] EmergencyScenario {id} {ok}");
                GameEventManager.OnVitalsStabilized += ok => Host.Print("[event] VitalsStabilized " + ok);
            }
            // The name is checked before anything is registered or loaded, so an unknown name
            // leaves an empty world and returns false.
            int index = Array.IndexOf(Scenes.Names, scene);
            if (index < 0)
            {
                Host.Print("Unknown scene " + scene + ". Scenes: " + string.Join(", ", Scenes.Names));
                return false;
            }
            // Every scene is registered, so its index matches its place in Scenes.Names, which
            // LoadNow uses.
            foreach (var name in Scenes.Names) SceneManager.Register(name, Scenes.Builder(name));
            SceneManager.LoadNow(index);
            // One frame runs so the loaded scene gets a first update before any command.
            Host.Frame();
            return true;
        }

        /// <summary>Runs one command line and returns what it printed.</summary>
        public static string Run(string line)
        {
            // Lines printed from here on belong to this command; show's text is not printed but is
            // appended after them.
            int before = Printed.Count;
            var sb = new StringBuilder();
            // An empty line leaves parts empty, so parts[0] throws IndexOutOfRangeException and is
            // reported like a missing argument.
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (parts[0])
                {
                    case "show": sb.Append(Show()); break;
                    case "click": Click(Point(parts[1])); break;
                    case "drag": Drag(Point(parts[1]), Point(parts[2])); break;
                    case "press": Host.PointerDown(Point(parts[1])); Host.Frame(); break;
                    case "move": Host.PointerMove(Point(parts[1])); Host.Frame(); break;
                    case "release": Host.PointerUp(); Host.Frame(); break;
                    // Only sets the held axes; no frame passes until a later wait or pointer
                    // command.
                    case "keys": Input.HoldAxes(F(parts[1]), F(parts[2])); break;
                    case "wait": Wait(F(parts[1])); break;
                    case "call": Host.Print(Call(parts[1], parts[2], parts.Skip(3).ToArray())); break;
                    default: Host.Print("Unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException)
            {
                Host.Print("Cannot run '" + line.Trim() + "': " + e.Message);
            }
            return string.Concat(Printed.Skip(before).Select(l => l + "\n")) + sb;
        }

        /// <summary>
        /// Invariant culture makes "0.5" read the same under any locale; bad text throws
        /// FormatException, which Run reports.
        /// </summary>
        static float F(string s) => float.Parse(s, Inv);

        public static void Wait(float seconds)
        {
            // Time runs at 60 frames a second: wait 0.5 runs 30 frames, and zero or negative runs
            // none. It stops early once quit is requested.
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames && !Host.QuitRequested; i++) Host.Frame();
        }

        public static void Click(Vector2 p)
        {
            // Down and up each get their own frame, so the press and the release are seen in
            // different frames.
            Host.PointerDown(p); Host.Frame();
            Host.PointerUp(); Host.Frame();
        }

        /// <summary>Press on a, move to b over 10 frames, release there.</summary>
        public static void Drag(Vector2 a, Vector2 b)
        {
            Host.PointerDown(a); Host.Frame();
            // i starts at 1, so there are ten moves and the last one lands exactly on b. From 0,0
            // to 100,0 the moves are 10, 20, … 100.
            for (int i = 1; i <= 10; i++) { Host.PointerMove(Vector2.Lerp(a, b, i / 10f)); Host.Frame(); }
            Host.PointerUp(); Host.Frame();
        }

        // ---- objects and targets ----

        /// <summary>Active objects in show's order, each with its show name (Name#k where names repeat).</summary>
        public static List<(GameObject go, string label, int depth)> Listing()
        {
            var list = new List<(GameObject, string, int)>();
            void Walk(GameObject g, int depth)
            {
                // An inactive object hides its whole subtree.
                if (!g.activeInHierarchy) return;
                list.Add((g, g.name, depth));
                foreach (Transform c in g.transform) Walk(c.gameObject, depth + 1);
            }
            foreach (var r in Host.Roots) Walk(r, 0);
            // Counts cover all active objects. A name seen once keeps its plain label, and repeats
            // are numbered in walk order: three "Label" objects become Label#1, Label#2 and
            // Label#3.
            var counts = list.GroupBy(e => e.Item2).ToDictionary(g => g.Key, g => g.Count());
            var seen = new Dictionary<string, int>();
            return list.Select(e =>
            {
                seen[e.Item2] = seen.TryGetValue(e.Item2, out int n) ? n + 1 : 1;
                return (e.Item1, counts[e.Item2] > 1 ? e.Item2 + "#" + seen[e.Item2] : e.Item2, e.Item3);
            }).ToList();
        }

        /// <summary>An object by its show name, Name#k, or plain name (the first of that name).</summary>
        public static GameObject Find(string label)
        {
            var list = Listing();
            // The exact label is tried first. A miss gives a default tuple whose go is null, so
            // the plain name is tried next and the first object with that name is taken.
            var hit = list.FirstOrDefault(e => e.label == label).go ?? list.FirstOrDefault(e => e.go.name == label).go;
            if (hit == null) throw new ArgumentException("no active object " + label);
            return hit;
        }

        /// <summary>The screen point of an object's centre.</summary>
        public static Vector2 Centre(GameObject go) =>
            go.transform is RectTransform rt ? (Vector2)rt.TransformPoint(rt.rect.center) : (Vector2)go.transform.position;

        /// <summary>A target: Name, Name#k, x,y or Name+dx,dy.</summary>
        public static Vector2 Point(string target)
        {
            // Requiring plus > 0 means a leading '+' is never taken as an offset. "Submit+0,-20"
            // is 20 below Submit's centre.
            var plus = target.LastIndexOf('+');
            if (plus > 0)
            {
                var d = target.Substring(plus + 1).Split(',');
                return Centre(Find(target.Substring(0, plus))) + new Vector2(F(d[0]), F(d[1]));
            }
            var xy = target.Split(',');
            // Exactly two numbers mean coordinates, so an object named like "3,4" can only be
            // reached through them, never by its name.
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, Inv, out float x) && float.TryParse(xy[1], NumberStyles.Float, Inv, out float y))
                return new Vector2(x, y);
            return Centre(Find(target));
        }

        /// <summary>Calls a public method of a component on the object, as an Inspector-wired button would.</summary>
        public static string Call(string target, string method, string[] args)
        {
            var go = Find(target);
            foreach (var c in go.GetComponents<Component>())
            {
                // The first public method with this name, this many arguments and only primitive
                // or string parameters is used; the first component that has one wins.
                var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length
                        && x.GetParameters().All(p => Convertible(p.ParameterType)));
                if (m == null) continue;
                // Arguments are converted with invariant culture: "2.5" becomes a float and "true"
                // a bool.
                var values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, Inv)).ToArray();
                object result = m.Invoke(c, values);
                return m.ReturnType == typeof(void) ? $"{c.GetType().Name}.{method} called" : $"{c.GetType().Name}.{method} -> {Format(result)}";
            }
            return "No public method " + method + " with " + args.Length + " arguments on " + target;
        }

        static bool Convertible(Type t) => t.IsPrimitive || t == typeof(string);

        /// <summary>
        /// Floats and doubles print at most two decimals (2.5 stays "2.5", 1/3 becomes "0.33");
        /// null prints "null".
        /// </summary>
        static string Format(object o) => o is float f ? f.ToString("0.##", Inv) : o is double d ? d.ToString("0.##", Inv) : o?.ToString() ?? "null";

        // ---- show ----

        /// <summary>Each active object, indented under its parent: name, centre, and what it shows.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var (go, label, depth) in Listing())
            {
                Vector2 c = Centre(go);
                // Two spaces per depth level; the centre is rounded to whole pixels.
                sb.Append(new string(' ', depth * 2)).Append(label).Append(" @").Append(Mathf.RoundToInt(c.x)).Append(',').Append(Mathf.RoundToInt(c.y));
                foreach (var w in Describe(go)) sb.Append(' ').Append(w);
                sb.Append('\n');
            }
            var prefs = PlayerPrefs.Entries.ToList();
            // The PlayerPrefs line appears only when there are entries.
            if (prefs.Count > 0) sb.Append("PlayerPrefs: ").Append(string.Join(" ", prefs)).Append('\n');
            return sb.ToString();
        }

        static IEnumerable<string> Describe(GameObject go)
        {
            foreach (var comp in go.GetComponents<Component>())
            {
                switch (comp)
                {
                    case TMP_Text t: yield return Quote(t.visibleText); break;
                    case Text t: yield return Quote(t.text); break;
                }
                // White is only reported when it differs; a disabled Graphic shows as "hidden".
                if (comp is Graphic g)
                {
                    if (!g.enabled) yield return "hidden";
                    if (g.color != Color.white) yield return "color=" + Hex(g.color);
                }
                if (comp is Slider s) yield return "value=" + s.value.ToString("0.##", Inv);
                if (comp is Selectable sel && !sel.interactable) yield return "interactable=off";
                if (comp is CanvasGroup cg && cg.alpha != 1f) yield return "alpha=" + cg.alpha.ToString("0.##", Inv);
                if (comp is AudioSource a && a.clip != null)
                    yield return "audio=" + a.clip.name + (a.isPlaying ? " playing" : "") + " volume=" + a.volume.ToString("0.##", Inv);
                // Graphics are skipped here because "hidden" already covers them.
                if (comp is Behaviour b && !(comp is Graphic) && !b.enabled) yield return comp.GetType().Name + "=off";
            }
            // Only the x scale is printed.
            if (go.transform.localScale != Vector3.one) yield return "scale=" + go.transform.localScale.x.ToString("0.##", Inv);
            foreach (var d in Describers)
            {
                var w = d(go);
                if (!string.IsNullOrEmpty(w)) yield return w;
            }
        }

        /// <summary>
        /// Newlines are escaped so each object stays on one line of show.
        /// </summary>
        static string Quote(string s) => "\"" + s.Replace("\n", "\\n") + "\"";

        static string Hex(Color c)
        {
            // Channels become bytes, so opaque red prints as #FF0000FF.
            Color32 k = c;
            return $"#{k.r:X2}{k.g:X2}{k.b:X2}{k.a:X2}";
        }
    }
}
