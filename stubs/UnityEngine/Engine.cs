// Plain stand-in for the Unity engine (UnityEngine), written from this project's calls: the frame
// loop that a host runs (scenes, messages, coroutines, invokes), time, input and saved prefs.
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
    /// What the engine does for the scripts: a host registers scenes, loads one and runs frames.
    /// </summary>
    public static class Engine
    {
        internal class Invoke
        {
            internal MonoBehaviour owner;
            internal string name;
            internal float next, rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool building;
        static string pendingScene;
        static float fixedTime;

        public static string scene { get; private set; }
        public static bool quit { get; internal set; }

        static Engine() => CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Back to a clean state: no objects, time at 0, no input and no saved prefs.</summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Remove);
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            later.Clear();
            pendingScene = scene = null;
            quit = false;
            Time.time = Time.timeSinceLevelLoad = fixedTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Input.touches = new Touch[0];
            Input.keys.Clear();
            Input.buttonsDown.Clear();
            PlayerPrefs.DeleteAll();
            Physics.touching.Clear();
            TwitterAndroid.loggedIn = false;
            TwitterManager.Clear();
        }

        /// <summary>Builds the scene registered under the name; Awake runs once all of it is built.</summary>
        public static void Load(string name)
        {
            // Every object is removed on a load; unlike Unity, no object carries over to the next
            // scene.
            objects.ToList().ForEach(Remove);
            Physics.touching.Clear();
            scene = name;
            Time.timeSinceLevelLoad = 0f;
            building = true;
            scenes[name]();
            building = false;
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null)
                    Awaken(go);
        }

        internal static void LoadLater(string name) => pendingScene = name;

        internal static void Later(Action action) => later.Add(action);

        /// <summary>
        /// One frame: Start, FixedUpdate and physics at fixed steps, Update, coroutines, invokes,
        /// LateUpdate, then the end of the frame.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            List<Action> due = later.ToList();
            later.Clear();
            due.ForEach(a => a());

            foreach (Behaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start", new object[0], out _);
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
            {
                Send("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Send("Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!(c.wait is WaitForEndOfFrame) && c.frame < Time.frameCount && !(c.wait is WaitForSeconds && Time.time < c.until))
                    Resume(c);
            foreach (Invoke i in invokes.ToList().Where(i => Time.time >= i.next))
            {
                i.next += i.rate;
                if (i.owner)
                    Call(i.owner, i.name, new object[0], out _);
            }
            invokes.RemoveAll(i => !i.owner);
            Send("LateUpdate");
            foreach (Coroutine c in coroutines.ToList())
                if (c.wait is WaitForEndOfFrame)
                    Resume(c);

            destroyQueue.ToList().ForEach(Remove);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                Load(next);
            }
        }

        static IEnumerable<Behaviour> Behaviours() =>
            objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Behaviour>()).Where(b => b.enabled).ToList();

        static void Send(string message)
        {
            foreach (Behaviour b in Behaviours().Where(b => b.started && b.gameObject.activeInHierarchy))
                Call(b, message, new object[0], out _);
        }

        /// <summary>
        /// Calls a message on the nearest declaration in the class or its bases, private ones too,
        /// as the engine does; false when there is none.
        /// </summary>
        internal static bool Call(Component target, string name, object[] args, out object result)
        {
            result = null;
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); method == null && t != null; t = t.BaseType)
                {
                    MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= args.Length).ToArray();
                    method = found.FirstOrDefault(m => m.GetParameters().Length == args.Length) ?? found.FirstOrDefault();
                }
                methods[key] = method;
            }
            if (method == null || target.destroyed)
                return false;
            try
            {
                result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Take(method.GetParameters().Length).ToArray(), null);
            }
            catch (Exception e)
            {
                LogException(e, target.GetType().Name + "." + name);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        /// <summary>As the engine does, an exception in a script is logged and the frame goes on.</summary>
        static void LogException(Exception e, string where) => Console.WriteLine(e.GetType().Name + ": " + e.Message + " in " + where);

        static bool MoveNext(Coroutine c)
        {
            try
            {
                return c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e, c.owner.GetType().Name + "." + c.name);
                return false;
            }
        }

        static void Resume(Coroutine c)
        {
            if (!c.done && c.owner && c.owner.gameObject.activeInHierarchy && MoveNext(c))
            {
                c.wait = c.routine.Current;
                c.frame = Time.frameCount;
                c.until = Time.time + (c.wait as WaitForSeconds)?.seconds ?? 0f;
            }
            else
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        /// <summary>Runs Awake on the components of active objects that have had none.</summary>
        internal static void Awaken(GameObject root)
        {
            if (building)
                return;
            foreach (GameObject go in root.Hierarchy().ToList())
                foreach (Component c in go.components.ToList())
                    if (!c.awoken && go.activeInHierarchy)
                    {
                        c.awoken = true;
                        Call(c, "Awake", new object[0], out _);
                    }
        }

        internal static void Remove(Object o)
        {
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)o;
            go.transform.SetParent(null);
            foreach (GameObject part in go.Hierarchy().ToList())
            {
                part.destroyed = true;
                part.components.ForEach(p => p.destroyed = true);
                objects.Remove(part);
            }
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeSinceLevelLoad, unscaledDeltaTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 1f / 60f;
        public static int frameCount;
    }

    public static class Application
    {
        /// <summary>
        /// Setting this has no effect in this stub, unlike Unity, where it caps the frame rate;
        /// Host always steps 1/60 second.
        /// </summary>
        public static int targetFrameRate;
        public static bool isPlaying => true;
        public static bool isLoadingLevel => Engine.building;

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.LoadLater(name);

        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size in this stub, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width = 720, height = 1280;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>The input of this frame, as the host feeds it.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<string> keys = new HashSet<string>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static Vector3 mouse;

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Follows the first touch while there is one.</summary>
        public static Vector3 mousePosition { get => touches.Length > 0 ? touches[0].position : mouse; set => mouse = value; }

        /// <summary>
        /// Any name is accepted here and is down only if the host added it; Unity reports an error
        /// for a button name that is not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static bool GetKey(string name) => keys.Contains(name);
    }

    /// <summary>Saved in a file beside the program, so that what is saved survives a restart.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key) => Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0f;
        public static void SetInt(string key, int value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
        /// <summary>
        /// Only the in-memory keys are cleared, and the file on disk keeps the old ones until the
        /// next Save; Unity's DeleteAll removes the stored keys themselves.
        /// </summary>
        public static void DeleteAll() => prefs = new Dictionary<string, string>();
    }
}
