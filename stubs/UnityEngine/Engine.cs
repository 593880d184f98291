// Stand-in for the Unity engine's player loop and its static services: the frame loop that the host
// and the tests drive (Engine), Time, Input, Application, Debug and PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop: Start once before a component's first Update, Update every frame while
    /// active and enabled, coroutines one step a frame, destroys at the end of the frame.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.current = Input.released;
            Input.released = new HashSet<KeyCode>();
            foreach (Component c in Live()) if (c.awoken && !c.started) { c.started = true; Call(c, "Start"); }
            foreach (Component c in Live()) if (c.started) Call(c, "Update");
            // Only components that are enabled and on an active object get their coroutines
            // stepped. So disabling a MonoBehaviour pauses its coroutines here, and deactivating
            // its object only pauses them until the object is active again. In Unity, disabling
            // the component leaves its coroutines running, and deactivating the object stops them.
            foreach (Component c in Live()) if (c is MonoBehaviour) StepCoroutines((MonoBehaviour)c);
            Input.current.Clear();
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
                if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
        }

        /// <summary>Runs frames of 1/30 s until the simulated seconds have passed.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f; t += 1 / 30f) Step(1 / 30f);
        }

        /// <summary>Destroys every object of the scene at once, for a fresh scene; loaded assets stay.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null && go != Resources.holder) DestroyNow(go);
            doomed.Clear();
            Input.released.Clear();
        }

        static List<Component> Live()
        {
            List<Component> live = new List<Component>();
            foreach (GameObject go in Active()) live.AddRange(go.components);
            return live.FindAll(c => !c.destroyed && c.enabledSelf && c.gameObject.activeInHierarchy);
        }

        static void StepCoroutines(MonoBehaviour mb)
        {
            foreach (IEnumerator routine in mb.coroutines.ToArray())
            {
                WWW www = routine.Current as WWW;
                // Only a WWW holds a coroutine back here; any other yielded value, a Coroutine
                // from StartCoroutine included, resumes it in the next frame, while Unity waits
                // for a yielded coroutine to finish.
                if (www != null && !www.isDone) continue;
                if (!routine.MoveNext()) mb.coroutines.Remove(routine);
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject go in Tree(child.gameObject)) yield return go;
        }

        internal static List<GameObject> Active() { return objects.FindAll(go => go.activeInHierarchy); }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            return m;
        }

        /// <summary>Calls a method by name; an exception is logged, as the engine does, and play goes on.</summary>
        internal static object Call(Component c, string name, object value = null)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return null;
            // An exception thrown inside the method is logged through LogError, so it reaches
            // listeners as LogType.Error with the error prefix, where Unity logs it as
            // LogType.Exception.
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Call(c, "Awake");
        }

        internal static void Wake(GameObject root)
        {
            foreach (GameObject go in Tree(root).ToArray())
                if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) Awake(c);
        }

        internal static void DestroyLater(Object o, float delay) { doomed.Add(new KeyValuePair<Object, float>(o, Time.time + delay)); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            Component single = o as Component;
            List<Component> dying = !ReferenceEquals(go, null) ? Tree(go).SelectMany(g => g.components).ToList() : new List<Component>();
            if (!ReferenceEquals(single, null)) dying.Add(single);
            foreach (Component c in dying) if (c.awoken && !c.destroyed) Call(c, "OnDestroy");
            foreach (Component c in dying) c.destroyed = true;
            o.destroyed = true;
            if (!ReferenceEquals(single, null)) single.gameObject.components.Remove(single);
            if (ReferenceEquals(go, null)) return;
            foreach (GameObject g in Tree(go).ToArray()) { g.destroyed = true; objects.Remove(g); }
            go.transform.SetParent(null);
        }

        static string PathOf(GameObject go)
        {
            Transform p = go.transform.parent;
            return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
        }

        /// <summary>The newest active object whose path ends with the given path.</summary>
        public static GameObject Find(string path)
        {
            return Active().LastOrDefault(go => { string p = PathOf(go); return p == path || p.EndsWith("/" + path); });
        }

        /// <summary>
        /// A tap on the object: OnClick to its components, not through a missing or disabled
        /// collider. Returns whether the tap reached it.
        /// </summary>
        public static bool Click(string path)
        {
            GameObject go = Find(path);
            Collider collider = go == null ? null : go.GetComponent<Collider>();
            if (collider == null || !collider.enabled) return false;
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            return true;
        }

        /// <summary>The active objects, one a line, with their widgets' state.</summary>
        public static string Describe()
        {
            List<string> lines = new List<string>();
            foreach (GameObject go in Active())
            {
                if (go.transform.parent != null) continue;
                foreach (GameObject g in Tree(go))
                {
                    if (!g.activeInHierarchy) continue;
                    string path = PathOf(g);
                    string state = string.Join(", ", g.components.Select(c => c.Describe()).Where(s => s != null));
                    lines.Add(new string(' ', 2 * path.Count(ch => ch == '/')) + g.name + (state.Length > 0 ? ": " + state : ""));
                }
            }
            return string.Join("\n", lines);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static HashSet<KeyCode> released = new HashSet<KeyCode>(), current = new HashSet<KeyCode>();

        /// <summary>Tells the engine that a key was released; GetKeyUp is true in the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { released.Add(key); }
        public static bool GetKeyUp(KeyCode key) { return current.Contains(key); }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        /// <summary>
        /// Both values are fixed here, while Unity's isEditor is true when running in the editor
        /// and its isPlaying is false there outside play mode.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static readonly string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "persistent")).FullName; }
        }

        /// <summary>Set by Quit; the host ends when it sees it.</summary>
        public static bool quitRequested { get; set; }

        public static void Quit()
        {
            foreach (GameObject go in Engine.Active()) foreach (Component c in go.components.ToArray()) Engine.Call(c, "OnApplicationQuit");
            quitRequested = true;
        }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void Log(object message, LogType type)
        {
            string text = (type == LogType.Error ? "error: " : type == LogType.Warning ? "warning: " : "") + message;
            Console.WriteLine(text);
            // Listeners get the text with its prefix and an empty stack trace, while Unity passes
            // the message as it was logged, along with its stack trace.
            if (logMessageReceived != null) logMessageReceived(text, string.Empty, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message, LogType.Log); }
        public static void LogWarning(object message) { Application.Log(message, LogType.Warning); }
        public static void LogError(object message) { Application.Log(message, LogType.Error); }
    }

    /// <summary>Kept as key=value lines in a plain file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                            if (line.Contains('=')) values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return values;
            }
        }

        static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }
        public static bool HasKey(string key) { return Get(key) != null; }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? int.Parse(Get(key), CultureInfo.InvariantCulture) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return HasKey(key) ? float.Parse(Get(key), CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        /// <summary>
        /// Set values reach the file only through Save or DeleteAll; Unity also writes them when
        /// the application quits.
        /// </summary>
        public static void Save() { File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "=" + kv.Value)); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}
