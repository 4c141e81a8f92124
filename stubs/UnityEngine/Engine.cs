/*
 * Stand-in for the part of Unity's player that runs the scripts: the loaded scenes, the life cycle
 * (Awake, Start, Update, OnGUI, OnDestroy), SendMessage, coroutines and Invoke, and scene loading.
 * Engine itself is the one piece with no Unity counterpart: host/ and the tests register scene
 * builders in Scenes, then drive game time with Frame, Run and Press.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time that one frame takes, in seconds.</summary>
        public const float Step = 0.05f;

        /// <summary>Scene builders by name: each creates the scene's objects and sets their fields.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal class SceneData
        {
            public string name;
            public bool additive;
            public readonly List<GameObject> roots = new List<GameObject>();
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string method;
            public double at;
        }

        internal static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(string name, int kind)> pending = new List<(string, int)>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static SceneData building;
        internal static double now;

        /// <summary>How many scenes have been loaded so far.</summary>
        public static int ScenesLoaded { get; private set; }

        internal static SceneData CurrentScene
        {
            get
            {
                if (building != null) return building;
                if (loaded.Count == 0) loaded.Add(new SceneData { name = string.Empty });
                return loaded.FirstOrDefault(s => !s.additive) ?? loaded[0];
            }
        }

        /// <summary>Unloads everything and loads the named scene at once, at game time 0.</summary>
        public static void Start(string sceneName)
        {
            Unload(loaded.ToList());
            routines.Clear();
            pending.Clear();
            keysDown.Clear();
            now = 0;
            Build(sceneName, false);
        }

        /// <summary>One frame: Start and Update, due coroutines and invokes, OnGUI, then scene loads.</summary>
        public static void Frame()
        {
            now += Step;
            var behaviours = Running().ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", false, null);
            }
            foreach (var b in behaviours.Where(b => b.started && IsRunning(b))) Call(b, "Update", false, null);
            foreach (var r in routines.ToList())
            {
                if (r.at > now + 1e-6 || !routines.Remove(r) || !r.owner) continue;
                if (r.method != null) Call(r.owner, r.method, false, null);
                else if (r.owner.gameObject.activeInHierarchy) Advance(r);
            }
            // OnGUI runs once per frame with no GUI event, while Unity may call it several times a
            // frame, once for each event such as layout and repaint.
            foreach (var b in Running().ToList()) Call(b, "OnGUI", false, null);
            keysDown.Clear();
            var loads = pending.ToList();
            pending.Clear();
            foreach (var (name, kind) in loads)
            {
                if (kind == 0) Unload(loaded.ToList());
                if (kind == 2) Unload(loaded.Where(s => s.name == name).ToList());
                else Build(name, kind == 1);
            }
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            var end = now + seconds - 1e-6;
            while (now < end) Frame();
        }

        /// <summary>Holds a key down during the next frame.</summary>
        public static void Press(KeyCode key) => keysDown.Add(key);

        /// <summary>0 replaces the loaded scenes, 1 adds one, 2 removes one, at the end of the frame.</summary>
        internal static void Request(string name, int kind) => pending.Add((name, kind));

        static void Build(string name, bool additive)
        {
            if (!Scenes.TryGetValue(name, out var builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            ScenesLoaded++;
            var scene = new SceneData { name = name, additive = additive };
            loaded.Add(scene);
            building = scene;
            try { builder(); }
            finally { building = null; }
            foreach (var root in scene.roots.ToList()) Awaken(root);
        }

        static void Unload(List<SceneData> scenes)
        {
            foreach (var scene in scenes)
            {
                foreach (var root in scene.roots.ToList()) Object.Destroy(root);
                loaded.Remove(scene);
            }
        }

        internal static IEnumerable<GameObject> AllObjects() =>
            loaded.SelectMany(s => s.roots.ToList()).SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject o) =>
            new[] { o }.Concat(o.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        static bool IsRunning(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        static IEnumerable<MonoBehaviour> Running() =>
            AllObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(b => b.awoken && b.enabled);

        /// <summary>Awake for the scripts of an active object and its children that have not had it.</summary>
        internal static void Awaken(GameObject o)
        {
            if (building != null || !o.activeInHierarchy) return;
            foreach (var b in o.GetComponentsInChildren<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake", false, null);
            }
        }

        internal static void Destroyed(Component c)
        {
            if (c is MonoBehaviour b && b.awoken) Call(b, "OnDestroy", false, null);
            c.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body, string method, float delay)
        {
            var r = new Routine { owner = owner, body = body, method = method, at = now + delay };
            if (body == null) routines.Add(r);
            else Advance(r);
            return new Coroutine();
        }

        /// <summary>Deactivating an object stops the coroutines of its scripts and its children's; Invoke goes on.</summary>
        internal static void StopInactiveCoroutines() => routines.RemoveAll(r => r.body != null && !r.owner.gameObject.activeInHierarchy);

        static void Advance(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Report(e);
                return;
            }
            // A WaitForSeconds resumes the routine after that much game time, and any other
            // yielded value, null or a Coroutine alike, resumes it in the next frame, whereas
            // Unity waits for a yielded Coroutine to finish.
            r.at = r.body.Current is WaitForSeconds wait ? now + wait.seconds : now + Step / 2;
            routines.Add(r);
        }

        /// <summary>SendMessage: the method of that name, public or not, with no parameter or one, on every script.</summary>
        internal static void Send(GameObject o, string method, bool hasArg, object arg, bool requireReceiver)
        {
            if (building != null && !requireReceiver) return;
            bool received = false;
            foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) received |= Call(b, method, hasArg, arg);
            if (requireReceiver && !received) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        static bool Call(MonoBehaviour target, string method, bool hasArg, object arg)
        {
            for (var type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method) continue;
                    var ps = m.GetParameters();
                    bool fits = ps.Length == 0 || ps.Length == 1 && hasArg &&
                        (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg));
                    if (!fits) continue;
                    try
                    {
                        var result = m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
                        if (result is IEnumerator routine) target.StartCoroutine(routine);
                    }
                    catch (TargetInvocationException e)
                    {
                        Report(e.InnerException);
                    }
                    return true;
                }
            }
            return false;
        }

        static void Report(Exception e) =>
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Coroutine : YieldInstruction { }

    public static class Time
    {
        /// <summary>
        /// Always the fixed 0.05-second frame step here; in Unity deltaTime is the measured
        /// duration of the last frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public enum KeyCode { A, D, S, W, Escape }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here; Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;

        /// <summary>
        /// Only prints the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);

        public static void LoadLevelAdditive(string name) => Engine.Request(name, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Engine.SceneData data;

        public string name => data?.name;

        public GameObject[] GetRootGameObjects() => data.roots.ToArray();
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.loaded.Count;

        public static Scene GetSceneAt(int index) => new Scene { data = Engine.loaded[index] };

        public static Scene GetActiveScene() => new Scene { data = Engine.CurrentScene };

        public static void LoadScene(string sceneName) => Engine.Request(sceneName, 0);

        /// <summary>
        /// Returns nothing and unloads at the end of the frame; Unity's UnloadSceneAsync returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadSceneAsync(string sceneName) => Engine.Request(sceneName, 2);
    }
}
