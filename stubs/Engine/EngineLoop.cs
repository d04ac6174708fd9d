// Stand-in for the Unity player loop: frames, Start/Update, coroutines, Invoke, end-of-frame Destroy and scene loading.
// EngineLoop is the host-facing API (not a Unity type); SceneManager stands in for UnityEngine.SceneManagement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    /// <summary>Drives the game for the host: Reset between boots, LoadScene, PressKey, RunFrame.</summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static string pendingScene;

        /// <summary>Set by Application.Quit; the host stops its loop.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Name of the scene last loaded.</summary>
        public static string ActiveScene { get; private set; }

        /// <summary>The live root objects, in creation order.</summary>
        public static IReadOnlyList<GameObject> RootObjects => roots.Where(r => !r.destroyed).ToList();

        /// <summary>Ends the old run as Unity's quit does (OnDisable and OnDestroy for every object), then wipes every
        /// object, scene, timer, key, tween and cache, as if the player had just started.</summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray())
            {
                DestroyNow(root);
            }
            roots.Clear();
            behaviours.Clear();
            running.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            ActiveScene = null;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            DOTween.Reset();
            Random.Reset();
            Application.targetFrameRate = -1;
        }

        /// <summary>Objects of a wiped run read as destroyed (== null) to statics that still hold them.</summary>
        internal static void MarkDestroyed(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                g.components.ForEach(c => c.destroyed = true);
                g.transform.children.ForEach(c => MarkDestroyed(c.go));
            }
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.pending.Add(key);

        /// <summary>Runs one frame: Start, Update, Invoke, coroutines, tweens, then end-of-frame destroys and scene loads.</summary>
        public static void RunFrame()
        {
            Time.Advance();
            Input.BeginFrame();
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed && b.enabledSent && !b.started)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(b, routine, null);
                    }
                }
            }
            foreach (var b in behaviours.ToArray())
            {
                if (!b.destroyed && b.enabledSent && b.started)
                {
                    Send(b, "Update");
                }
            }
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (!call.target.destroyed)
                {
                    Send(call.target, call.method);
                }
            }
            foreach (var co in running.ToArray())
            {
                if (!co.done && Ready(co))
                {
                    Step(co);
                }
            }
            running.RemoveAll(c => c.done);
            DOTween.Update(Time.deltaTime);
            FlushDestroyed();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            Input.EndFrame();
        }

        /// <summary>Loads a scene now: destroys the roots not kept by DontDestroyOnLoad, then builds
        /// one root object per prefab under Resources/Scenes/&lt;name&gt;/ and wakes them all.</summary>
        public static void LoadScene(string name)
        {
            FlushDestroyed();
            foreach (var root in roots.ToArray())
            {
                if (!root.dontDestroy)
                {
                    DestroyNow(root);
                }
            }
            ActiveScene = name;
            var built = new List<GameObject>();
            foreach (var path in Resources.ScenePrefabs(name))
            {
                var template = Resources.Load<GameObject>(path);
                var copy = (GameObject)Cloner.Instantiate(template, null, null, null, false);
                copy.name = template.name;
                built.Add(copy);
            }
            foreach (var copy in built)
            {
                Cloner.SetLive(copy);
                roots.Add(copy);
            }
            foreach (var copy in built)
            {
                copy.RefreshTree();
            }
        }

        internal static void RequestScene(string name) => pendingScene = name;

        internal static void Register(MonoBehaviour b) => behaviours.Add(b);

        /// <summary>Calls a parameterless message method (private ones too); exceptions are logged as Unity does.</summary>
        internal static object Send(Object target, string method, params object[] args)
        {
            var m = FindMethod(target.GetType(), method, args.Length);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Sends a message to every component of an object that has the method (Unity's SendMessage).</summary>
        public static void SendMessage(GameObject target, string method, params object[] args)
        {
            // Components without the method are skipped silently here, and any number of arguments
            // is passed on. Unity's SendMessage takes at most one value and, by default, logs an
            // error when no component receives the message.
            foreach (var c in target.components.ToArray())
            {
                Send(c, method, args);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (!methods.TryGetValue(key, out var found))
            {
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                }
                methods[key] = found;
            }
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.go.live || !owner.go.activeInHierarchy || owner.destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName, root = routine };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            running.Add(co);
            Step(co);
            return co;
        }

        private static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.yieldFrame)
            {
                return false;
            }
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= co.resumeTime;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                default: return true;
            }
        }

        /// <summary>Runs the coroutine until its next yield.</summary>
        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                {
                    break;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = top.Current;
                co.yieldFrame = Time.frameCount;
                if (co.waitFor is WaitForSeconds w)
                {
                    co.resumeTime = Time.time + w.seconds;
                }
                return;
            }
            running.Remove(co);
        }

        private static void Finish(Coroutine co)
        {
            co.Stop();
            running.Remove(co);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay) => invokes.Add((target, method, Time.time + delay));

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));

        internal static void ScheduleDestroy(Object obj)
        {
            if (!(obj is null) && !obj.destroyed && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>Destroys now: OnDisable and OnDestroy for each behaviour, coroutines, invokes and tweens stop.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is GameObject g)
            {
                var t = g.transform;
                if (t.parentValue is null)
                {
                    roots.Remove(g);
                }
                else
                {
                    t.parentValue.children.Remove(t);
                }
                DestroyTree(g);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject g)
        {
            foreach (var c in g.components.ToArray())
            {
                DestroyComponent(c);
            }
            foreach (var child in g.transform.children.ToArray())
            {
                DestroyTree(child.go);
            }
            g.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.enabledSent)
                {
                    b.enabledSent = false;
                    Send(b, "OnDisable");
                }
                if (b.awoken)
                {
                    Send(b, "OnDestroy");
                }
                b.StopAllCoroutines();
                invokes.RemoveAll(i => i.target == b);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }
    }

    public static class Time
    {
        private static int frame;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount => frame;

        /// <summary>Seconds per frame: 1 / Application.targetFrameRate (30 when unset).</summary>
        internal static float FrameLength => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);

        /// <summary>
        /// Each frame advances time by a fixed step, 1 / targetFrameRate times timeScale (1/30 s
        /// when no rate is set), and unscaledTime by the same step without the scale; Unity instead
        /// measures the real time that passed since the last frame.
        /// </summary>
        internal static void Advance()
        {
            frame++;
            deltaTime = FrameLength * timeScale;
            time += deltaTime;
            unscaledTime += FrameLength;
        }

        internal static void Reset()
        {
            frame = 0;
            timeScale = 1;
            deltaTime = time = unscaledTime = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    /// <summary>Keys pressed by the host are down (and held) for exactly one frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// GetKey here reads exactly like GetKeyDown: a key pressed through PressKey is true only
        /// during the next frame. In Unity, GetKey stays true on every frame the key is held, and
        /// GetKeyDown only on the first.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void BeginFrame()
        {
            down.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame() => down.Clear();

        internal static void Reset()
        {
            pending.Clear();
            down.Clear();
        }
    }

    public static class Application
    {
        /// <summary>
        /// Both values are fixed strings here; Unity returns the version and the bundle identifier
        /// set in the project's player settings.
        /// </summary>
        public static string version => "1.0.0";
        public static string identifier => "com.example.game";
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>GAME_DATA_DIR, else a "save" folder beside the program.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                dir = string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "save") : dir;
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Quit only sets the flag that the host's loop reads; Unity's Quit shuts the running
        /// player down.
        /// </summary>
        public static void Quit() => EngineLoop.QuitRequested = true;

        /// <summary>
        /// The link is only logged; Unity's OpenURL hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 here, while Unity reports the current screen or window
        /// size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class SystemInfo
    {
        /// <summary>Stable per machine: a hash of the machine and user names.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var bytes = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(bytes).ToLowerInvariant();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the current frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) => EngineLoop.RequestScene(sceneName);
    }
}
