// Stand-in for the Unity engine, not the engine itself: the frame loop, messages, invokes and scene
// loading, with Time, Application, SceneManager, Input, PlayerPrefs and Debug. Engine is the
// host's side of it. Own code, written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// The host's handle on the stand-in: 100 frames a second unless the host sets frameTime. A
    /// frame runs the pending Starts, then (unless paused) the FixedUpdates and the physics step,
    /// the Updates, (unless paused) the due invokes, and last a scene load asked for during the
    /// frame.
    /// </summary>
    public static class Engine
    {
        public static float frameTime = 0.01f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static bool building, inFrame;
        static string pendingScene;
        internal static double time;
        internal static string sceneName = "";

        /// <summary>Set by Application.Quit; the host loop ends on it.</summary>
        public static bool quit;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double next;
            public float rate;
        }

        public static void Frame()
        {
            inFrame = true;
            Input.BeginFrame();
            Time.deltaTime = frameTime * Time.timeScale;
            time += Time.deltaTime;
            foreach (Behaviour b in Behaviours()) Ready(b);
            if (Time.deltaTime > 0)
            {
                foreach (Behaviour b in Behaviours()) if (Ready(b)) Send(b, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            foreach (Behaviour b in Behaviours()) if (Ready(b)) Send(b, "Update");
            if (Time.deltaTime > 0)
            {
                foreach (Invocation i in invokes.ToArray())
                {
                    if (!invokes.Contains(i) || i.next > time + 1e-6) continue;
                    i.next += i.rate;
                    if (i.target.gameObject.activeInHierarchy) Send(i.target, i.method);
                }
            }
            foreach (AudioSource a in components.OfType<AudioSource>()) a.Advance(frameTime);
            inFrame = false;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                Load(name);
            }
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / frameTime); n > 0 && !quit; n--) Frame();
        }

        static Behaviour[] Behaviours() => components.OfType<Behaviour>().ToArray();

        /// <summary>Runs Start once, the first time the behaviour is found enabled and active.</summary>
        static bool Ready(Behaviour b)
        {
            if (!b.live) return false;
            if (!b.started)
            {
                b.started = true;
                Send(b, "Start");
            }
            return b.live;
        }

        /// <summary>Sends OnEnable or OnDisable when a behaviour's state changed, except while a scene is built.</summary>
        internal static void Sync(Behaviour b)
        {
            if (building || b.live == b.enableSent) return;
            b.enableSent = b.live;
            Send(b, b.live ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls the method of that name, whatever its access, if the component's class has one.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!messages.TryGetValue((c.GetType(), message), out MethodInfo m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                messages[(c.GetType(), message)] = m;
            }
            try { m?.Invoke(c, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate) =>
            invokes.Add(new Invocation { target = target, method = method, next = time + delay, rate = rate });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == target && i.method == method);

        internal static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>Inside a frame the load waits for the frame's end; outside one it is done at once.</summary>
        internal static void LoadScene(string name)
        {
            if (inFrame) pendingScene = name;
            else Load(name);
        }

        /// <summary>
        /// Drops the old scene, lets the builder make and wire the new one, and only then sends
        /// OnEnable to each enabled behaviour of an active object, in creation order.
        /// </summary>
        static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.Log("No scene named \"" + name + "\" is registered.");
                return;
            }
            objects.Clear();
            components.Clear();
            invokes.Clear();
            sceneName = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (Behaviour b in Behaviours()) Sync(b);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.time;
        public static float timeScale = 1f;
    }

    public static class Application
    {
        public static string loadedLevelName => Engine.sceneName;
        public static void LoadLevel(string name) => Engine.LoadScene(name);
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public enum KeyCode { C }

    public enum TouchPhase { Began, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Set by the host: axes (Jump included), key presses, tilt and touches.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>The key reads as down for the whole of the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host registers each scene's builder under the name the scripts load.</summary>
        public static void Register(string sceneName, System.Action build) => Engine.Register(sceneName, build);
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
