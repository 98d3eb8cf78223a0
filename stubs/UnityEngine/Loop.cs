// Stand-in for the Unity engine (no Unity here): the player loop, coroutines, time, scenes, PlayerPrefs, Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Runs frames as Unity's player loop does; the host drives it.</summary>
    public static class PlayerLoop
    {
        /// <summary>
        /// Every Step advances time by this fixed 0.02 s times Time.timeScale, so deltaTime never
        /// varies from frame to frame as it does in Unity, and unscaledDeltaTime is always this
        /// value.
        /// </summary>
        public const float frameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string pendingScene;
        internal static bool building;
        internal static double time;
        static long nextOrder;
        static bool anyDestroyed;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>One frame: pending scene load, Start, Update, coroutines, end-of-frame Destroy.</summary>
        public static void Step()
        {
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; SceneManager.Switch(s); }
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Progress rises by a fixed 0.3 per Step whatever the scene (0.3, 0.6, then held
                // at 0.9), so with allowSceneActivation set the switch comes on the fourth Step
                // after LoadSceneAsync at the earliest; Unity reports real loading progress.
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    SceneManager.Switch(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            Input.BeginFrame();
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;

            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (c is MonoBehaviour mb && mb.awoken && !mb.started && Live(mb) && mb.enabled && mb.go.activeInHierarchy)
                {
                    mb.started = true;
                    MethodInfo m = Method(mb.GetType(), "Start");
                    if (m != null)
                    {
                        object r = Invoke(mb, m);
                        if (r is IEnumerator e && Live(mb) && mb.go.activeInHierarchy) StartRoutine(mb, e);
                    }
                }
            }
            int n = components.Count;
            for (int i = 0; i < n; i++)
                if (components[i] is MonoBehaviour mb && mb.started && Live(mb) && mb.enabled && mb.go.activeInHierarchy) mb.RunUpdate();
            int k = routines.Count;
            for (int i = 0; i < k; i++)
            {
                Coroutine co = routines[i];
                if (!co.done && co.Ready()) co.Advance();
            }
            routines.RemoveAll(r => r.done);

            double now = time;
            List<KeyValuePair<Object, double>> due = destroyQueue.FindAll(d => d.Value <= now + 1e-6);
            destroyQueue.RemoveAll(d => d.Value <= now + 1e-6);
            foreach (var d in due) DestroyNow(d.Key);
            Compact();
            Input.EndFrame();
        }

        /// <summary>Steps until that many seconds of unscaled time have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / frameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>OnApplicationQuit, then OnDisable, on every live behaviour, then PlayerPrefs.Save().</summary>
        public static void Quit()
        {
            Component[] all = components.ToArray();
            foreach (Component c in all)
                if (c is MonoBehaviour mb && Live(mb) && mb.go.activeInHierarchy) Call(mb, "OnApplicationQuit");
            foreach (Component c in all)
                if (c is MonoBehaviour mb && Live(mb) && mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnDisable");
            PlayerPrefs.Save();
        }

        /// <summary>Forgets every object; scene registry kept; time 0; PlayerPrefs reloaded.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); routines.Clear(); destroyQueue.Clear(); loads.Clear();
            pendingScene = null; building = false;
            time = 0;
            Time.timeScale = 1f; Time.deltaTime = frameTime;
            Input.ResetState();
            // Each Reset seeds Random with the same value, so runs repeat the same numbers; Unity
            // seeds its generator differently on each launch.
            Random.InitState(12345);
            PlayerPrefs.Reload();
        }

        /// <summary>Invokes that (private) method by name on every component of go that has it.</summary>
        public static void SendMessage(GameObject go, string method)
        {
            // A component without the method is passed over silently; Unity's SendMessage with its
            // default options logs an error when no component receives the message.
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed) Call(c, method);
        }

        /// <summary>Marks go and its children as a prefab asset: no lifecycle calls, Instantiate makes live copies.</summary>
        public static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }

        // ---- internals ----

        static bool Live(Component c) { return !c.destroyed && !c.go.isAsset; }

        internal static void Register(GameObject go, Component c)
        {
            if (go != null) objects.Add(go);
            c.order = nextOrder++;
            components.Add(c);
        }

        internal static MethodInfo Method(Type t, string name)
        {
            Dictionary<string, MethodInfo> d;
            if (!methodCache.TryGetValue(t, out d)) methodCache[t] = d = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (d.TryGetValue(name, out m)) return m;
            for (Type x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType)
            {
                m = x.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            d[name] = m;
            return m;
        }

        internal static object Invoke(object target, MethodInfo m)
        {
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Call(Component c, string name)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m != null)
            {
                object r = Invoke(c, m);
                if (r is IEnumerator e && c is MonoBehaviour mb && Live(mb) && mb.go.activeInHierarchy) StartRoutine(mb, e);
            }
        }

        // Awake (once) then OnEnable, for a behaviour whose object has become active.
        internal static void Activate(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed || !b.go.activeInHierarchy) return;
            }
            if (b.enabled) Call(b, "OnEnable");
        }

        // go's activeInHierarchy has just changed to active; its children with activeSelf follow it.
        internal static void Propagate(GameObject go, bool active) { Propagate(go, active, true); }
        static void Propagate(GameObject go, bool active, bool root)
        {
            if (go.isAsset || (!root && !go.activeSelfFlag)) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (active)
                {
                    if (building && !b.awoken) continue;
                    if (go.activeInHierarchy) Activate(b);
                }
                else
                {
                    if (b is MonoBehaviour mb) StopRoutines(mb);
                    if (b.awoken && b.enabled) Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Propagate(child.gameObject, active, false);
        }

        internal static void AfterBuild(int start)
        {
            for (int i = start; i < components.Count; i++)
            {
                if (components[i] is Behaviour b && !b.awoken && Live(b) && b.go.activeInHierarchy) Activate(b);
            }
        }

        /// <summary>
        /// Neither this nor Quit ever calls OnDestroy; Unity calls it on each awoken behaviour that
        /// is destroyed, whether by Destroy, a scene change or quitting.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (!go.isAsset && go.activeInHierarchy) Propagate(go, false);
                if (go.transform.parentTr != null) go.transform.parentTr.children.Remove(go.transform);
                go.transform.parentTr = null;
                Kill(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b && b.awoken && b.enabled && Live(b) && b.go.activeInHierarchy) Call(b, "OnDisable");
                if (c is MonoBehaviour mb) StopRoutines(mb);
                c.destroyed = true;
                c.go.components.Remove(c);
                anyDestroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb) StopRoutines(mb);
                c.destroyed = true;
            }
            go.destroyed = true;
            anyDestroyed = true;
        }

        internal static void Compact()
        {
            if (!anyDestroyed) return;
            anyDestroyed = false;
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        internal static Array Find(Type type, bool includeInactive, bool includeAssets)
        {
            List<object> found = new List<object>();
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                foreach (GameObject go in objects)
                    if (!go.destroyed && (includeAssets || !go.isAsset) && (includeInactive || go.activeInHierarchy)) found.Add(go);
            }
            else
            {
                foreach (Component c in components)
                    if (type.IsInstanceOfType(c) && !c.destroyed && (includeAssets || !c.go.isAsset) && (includeInactive || c.go.activeInHierarchy)) found.Add(c);
            }
            Array a = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
            return a;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            routines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in routines)
                if (co.owner == owner) co.stopped = true;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool stopped, finished;
        object waitFor;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool done { get { return stopped || finished || owner.destroyed; } }

        internal bool Ready()
        {
            switch (waitFor)
            {
                case null: return true;
                case WaitForSeconds _: return PlayerLoop.time + 1e-6 >= resumeAt;
                case AsyncOperation op: return op.isDone;
                case Coroutine co: return co.done;
                // Any other yielded value resumes the routine on the next Step whatever its type;
                // in Unity, WaitForEndOfFrame and WaitForFixedUpdate wait for their own points in
                // the frame.
                default: return true;
            }
        }

        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); finished = true; return; }
            if (!more) { finished = true; return; }
            object y = routine.Current;
            waitFor = y;
            if (y is WaitForSeconds ws) resumeAt = PlayerLoop.time + ws.seconds;
            else if (y is IEnumerator nested) waitFor = PlayerLoop.StartRoutine(owner, nested);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; } = PlayerLoop.frameTime;
        public static float unscaledDeltaTime { get { return PlayerLoop.frameTime; } }
    }

    /// <summary>Kept in memory, written to persistentDataPath/playerprefs.txt on Save().</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        internal static void Reload() { values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                string path = FilePath;
                if (!File.Exists(path)) return values;
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Unescape(parts[0]), v = Unescape(parts[2]);
                    if (parts[1] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                    else if (parts[1] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                    else values[key] = v;
                }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Only string get and set are offered, though int and float entries are still read from
        /// and written to the file; Unity's PlayerPrefs also has GetInt, SetInt, GetFloat,
        /// SetFloat, DeleteKey and DeleteAll.
        /// </summary>
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11, WebGLPlayer = 17,
    }

    public static class Application
    {
        /// <summary>Env var GAME_PLATFORM parsed as RuntimePlatform (default Android), read on each access.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                string s = Environment.GetEnvironmentVariable("GAME_PLATFORM");
                return !string.IsNullOrEmpty(s) && Enum.TryParse(s, true, out p) ? p : RuntimePlatform.Android;
            }
        }

        /// <summary>Env var GAME_DATA_DIR (default ./savedata), created on demand.</summary>
        public static string persistentDataPath
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(s)) s = Path.Combine(Directory.GetCurrentDirectory(), "savedata");
                Directory.CreateDirectory(s);
                return s;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active;

        /// <summary>Registers a scene builder (host-facing).</summary>
        public static void AddScene(string name, Action build) { builders[name] = build; }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        /// <summary>Switches at the start of the next PlayerLoop.Step().</summary>
        public static void LoadScene(string sceneName)
        {
            // An unregistered name throws here and in LoadSceneAsync; Unity instead logs an error
            // for a scene that is not in the build and loads nothing.
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            PlayerLoop.pendingScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            PlayerLoop.loads.Add(op);
            return op;
        }

        internal static void Switch(string sceneName)
        {
            foreach (GameObject go in PlayerLoop.objects.ToArray())
                if (!go.destroyed && !go.isAsset && go.transform.parent == null && !go.dontDestroy) PlayerLoop.DestroyNow(go);
            PlayerLoop.Compact();
            active = sceneName;
            int start = PlayerLoop.components.Count;
            PlayerLoop.building = true;
            try { builders[sceneName](); }
            finally { PlayerLoop.building = false; }
            PlayerLoop.AfterBuild(start);
        }
    }
}
