// Stand-in for the Unity player loop, not the engine: lifecycle calls, frames, coroutines and scene loading,
// driven by the host (example/ and tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly object NoMethod = new object();
        internal static int pendingScene = -1, activeScene = -1;
        static bool building;
        static readonly List<Routine> routines = new List<Routine>();

        /// <summary>The scenes by build index, as the host builds them.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        /// <summary>What the engine shows: log lines, opened URLs, the Android side's calls, sounds.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static Action<string> Echo = line => { };
        public static bool QuitRequested;

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float resumeAt;
        }

        internal static void Print(string line)
        {
            Lines.Add(line);
            Echo(line);
        }

        /// <summary>Clears the engine's state between runs; the registered scenes stay.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            Lines.Clear();
            Input.down.Clear();
            PlayerPrefs.values.Clear();
            QuitRequested = false;
            pendingScene = activeScene = -1;
            Time.time = 0;
            Application.dataPath = null;
            Purchasing.UnityPurchasing.Reset();
        }

        public static void PressKey(KeyCode key) => Input.down.Add(key);

        /// <summary>Sends a message such as OnApplicationFocus to every active script.</summary>
        public static void SendToAll(string method, params object[] args)
        {
            foreach (var m in Behaviours()) Call(m, method, args);
        }

        /// <summary>One frame: a pending scene load, Start, Update, coroutines; then scene time moves on.</summary>
        public static void Frame()
        {
            if (pendingScene >= 0) Load();
            foreach (var m in Behaviours().Where(m => m.awoken && !m.started))
            {
                if (!Live(m)) continue;
                m.started = true;
                if (Call(m, "Start") is IEnumerator routine) StartCoroutine(m, routine);
            }
            foreach (var m in Behaviours().Where(m => m.started)) if (Live(m)) Call(m, "Update");
            foreach (var r in routines.ToList()) if (routines.Contains(r) && Time.time >= r.resumeAt) Step(r);
            Input.down.Clear();
            Time.time += Time.deltaTime;
        }

        static void Load()
        {
            foreach (var go in objects.Where(go => go.transform.parent == null && !go.keep).ToList()) Object.Destroy(go);
            activeScene = pendingScene;
            pendingScene = -1;
            building = true;
            Scenes[activeScene]();
            building = false;
            foreach (var m in Behaviours().Where(m => !m.awoken)) Activate(m);
        }

        static bool Live(MonoBehaviour m) => m != null && m.enabled && m.gameObject.activeInHierarchy;

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject root = null)
        {
            var found = root == null ? objects.ToList() : root.Subtree().ToList();
            return found.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Activate(MonoBehaviour m)
        {
            if (building || m == null || !m.gameObject.activeInHierarchy) return;
            if (!m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            if (Live(m)) Call(m, "OnEnable");
        }

        internal static void Deactivate(MonoBehaviour m)
        {
            if (m.awoken && m.enabled) Call(m, "OnDisable");
            routines.RemoveAll(r => r.owner == m);
        }

        /// <summary>Calls a script's method by name, as the engine does; NoMethod when it has none.</summary>
        internal static object Call(object target, string method, params object[] args)
        {
            var types = args.Select(a => a.GetType()).ToArray();
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                if (info == null) continue;
                try
                {
                    return info.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + t.Name + "." + method);
                    return null;
                }
            }
            return NoMethod;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                var current = r.stack.Peek();
                if (!current.MoveNext())
                {
                    r.stack.Pop();
                    continue;
                }
                if (current.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                (current.Current as WWW)?.Wait();
                // A WWW was waited on above, stalling the whole frame, where Unity keeps running
                // frames until the download ends; any yield other than WaitForSeconds or a nested
                // enumerator resumes next frame.
                r.resumeAt = Time.time + ((current.Current as WaitForSeconds)?.seconds ?? 0);
                return;
            }
            routines.Remove(r);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.05 in this stub, so each frame is 50 ms of scene time; Unity measures the
        /// real time since the last frame.
        /// </summary>
        public static float deltaTime => 0.05f;
        /// <summary>
        /// Nothing here reads timeScale, so at 0 scene time and WaitForSeconds still run; in Unity
        /// a scale of 0 freezes both.
        /// </summary>
        public static float timeScale = 1;
    }

    public enum KeyCode { D, Escape, M }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log: " + message);
        public static void LogWarning(object message) => Engine.Print("warning: " + message);
        public static void LogError(object message) => Engine.Print("error: " + message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    /// <summary>In memory, as the device keeps it for this run.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unlike Unity, which writes prefs to disk, this dictionary is lost at exit and holds only
        /// ints.
        /// </summary>
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>Hands on to Newtonsoft.Json, public fields as Unity serialises them.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        public static string ToJson(object obj) => Newtonsoft.Json.JsonConvert.SerializeObject(obj);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => Newtonsoft.Json.JsonConvert.PopulateObject(json, objectToOverwrite);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Loads the scene the host registered for this index at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
