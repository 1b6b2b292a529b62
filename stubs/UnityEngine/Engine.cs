// Stand-in for the Unity engine's main loop: the lifecycle of MonoBehaviours, coroutines, Invoke
// and scene loading. Engine is the only part that is not Unity's own: the console player registers
// the scenes with it, runs frames, presses keys and starts afresh through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal class Call
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public int frame;
            public float until;
            public WWW www;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Call> invokes = new List<Call>();
        internal static KeyCode pressed = KeyCode.None;
        static List<Routine> routines = new List<Routine>();
        static List<Action> later = new List<Action>();
        static List<string> sceneNames = new List<string>();
        static List<Action> sceneBuilders = new List<Action>();
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int frameCount;
        static int levelToLoad; // the level's index plus one; 0: none

        public static bool HasQuit { get; internal set; }

        public static IList<string> Scenes { get { return sceneNames; } }

        public static void AddScene(string sceneName, Action build)
        {
            sceneNames.Add(sceneName);
            sceneBuilders.Add(build);
        }

        // Forgets every object and the static state of the engine, the stand-ins and the given
        // assemblies, as a new start of the program would: collections are emptied, every other
        // static field goes back to its default.
        public static void Restart(params Assembly[] others)
        {
            List<Assembly> assemblies = new List<Assembly>(others);
            assemblies.Add(typeof(Engine).Assembly);
            foreach (Assembly assembly in assemblies)
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.ContainsGenericParameters)
                        continue;
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.IsLiteral || f.IsInitOnly ? null : f.GetValue(null);
                        if (value is IDictionary dictionary)
                            dictionary.Clear();
                        else if (value is IList list && !(value is Array))
                            list.Clear();
                        else if (value != null)
                            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    }
                }
        }

        public static bool Press(KeyCode key)
        {
            pressed = key;
            return Frame();
        }

        // Runs one frame; true when a scene was loaded at its end.
        public static bool Frame()
        {
            frameCount++;
            // Every frame lasts exactly 0.02 s of game time, unlike Unity, where deltaTime follows
            // the real frame length; a WaitForSeconds(1) started in one frame resumes 50 frames
            // later.
            Time.deltaTime = FrameTime;
            Time.time = (frameCount - 1) * FrameTime;
            // The first scene is loaded before the first frame runs.
            if (frameCount == 1)
                LoadPendingLevel();
            Action[] due = later.ToArray();
            later.Clear();
            foreach (Action action in due)
                action();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && b.Live)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.Live)
                    Send(b, "Update");
            foreach (Call call in invokes.ToArray())
                if (call.at <= Time.time + 0.0001f && invokes.Remove(call))
                    Send(call.owner, call.method);
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && r.frame < frameCount && Time.time + 0.0001f >= r.until)
                {
                    if (r.www != null)
                        r.www.Finish();
                    Step(r);
                }
            pressed = KeyCode.None;
            behaviours.RemoveAll(b => b.destroyed);
            return LoadPendingLevel();
        }

        static bool LoadPendingLevel()
        {
            if (levelToLoad == 0)
                return false;
            int level = levelToLoad - 1;
            levelToLoad = 0;
            foreach (GameObject root in roots.ToArray())
                if (!root.persistent)
                    DestroyObject(root);
            Application.loadedLevel = level;
            sceneBuilders[level]();
            return true;
        }

        internal static void LoadAtEndOfFrame(int level)
        {
            levelToLoad = level + 1;
        }

        internal static void Later(Action action)
        {
            later.Add(action);
        }

        // Calls a message method by name, as the engine does; an exception is logged and the game
        // goes on.
        static void Send(MonoBehaviour b, string method)
        {
            string key = b.GetType().FullName + "." + method;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = b.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.Live && !b.onEnabled)
            {
                b.onEnabled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Activation(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed || !(c is MonoBehaviour b))
                    continue;
                if (active)
                    Wake(b);
                else if (b.onEnabled)
                {
                    b.onEnabled = false;
                    routines.RemoveAll(r => r.owner == b);
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && !go.destroyed)
                    Activation(child.gameObject, active);
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.activeInHierarchy)
                Activation(go, false);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            Mark(go);
            invokes.RemoveAll(c => c.owner.destroyed);
            routines.RemoveAll(r => r.owner.destroyed);
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                Mark(child.gameObject);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return new Coroutine { stop = () => routines.Remove(r) };
        }

        // Runs the routine to its next yield: null or a number waits a frame, WaitForSeconds its
        // time, WWW its download, and an IEnumerator runs nested to its end.
        static void Step(Routine r)
        {
            r.www = null;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    more = false;
                    r.stack.Clear();
                }
                if (!more)
                {
                    if (r.stack.Count > 0)
                        r.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.frame = frameCount;
                // Any other yielded object, a Coroutine included, waits just one frame here,
                // whereas Unity waits for a yielded Coroutine to finish.
                r.until = top.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
                r.www = top.Current as WWW;
                return;
            }
            routines.Remove(r);
        }
    }

    public enum KeyCode { None, Escape }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>
        /// Always LinuxPlayer here, whatever the machine, unlike Unity, which reports the real
        /// platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void LoadLevel(string name)
        {
            // An unknown name gives IndexOf -1, which is stored as levelToLoad 0, so nothing loads
            // and no error is raised; Unity reports an error instead.
            Engine.LoadAtEndOfFrame(Engine.Scenes.IndexOf(name));
        }

        public static void LoadLevel(int index)
        {
            Engine.LoadAtEndOfFrame(index);
        }

        public static void Quit()
        {
            Console.WriteLine("[app] quit");
            PlayerPrefs.Save();
            Engine.HasQuit = true;
        }

        public static void OpenURL(string url)
        {
            // Only prints the link, and no browser opens, unlike Unity.
            Console.WriteLine("[url] " + url);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.pressed == key;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random;

        static System.Random Generator { get { return random ?? (random = new System.Random()); } }

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : Generator.Next(min, max);
        }

    }

    // The art is missing: every resource is a blank GameObject named after its path's last part.
    public static class Resources
    {
        static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            // Every path, even one with no asset behind it, gives a cached blank GameObject kept
            // outside any scene, and the type argument is ignored; Unity returns null for a
            // missing path.
            if (!loaded.TryGetValue(path, out GameObject asset))
                loaded[path] = asset = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
            return asset;
        }
    }
}
