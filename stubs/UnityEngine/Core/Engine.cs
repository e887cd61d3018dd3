// The frame loop that stands in for Unity's player loop (stub-only API): simulated time,
// the messages in Unity's order, coroutines, Invoke, end-of-frame destroys, scenes by name, and the input feed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every simulated frame advances unscaled time by exactly this many seconds, unlike Unity,
        /// whose frame length follows real elapsed time.
        /// </summary>
        public static float FrameTime = 1f / 60f;
        public static string ResourcesRoot = FindResources();
        public static event Action<float> PhysicsStep;

        static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static string activeScene = "";
        internal static bool quitting;
        static bool inFrame, quitRequested;
        static string pendingScene;
        static int fixedSteps;

        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float rate;
        }

        static string FindResources()
        {
            foreach (string start in new[] { System.IO.Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new System.IO.DirectoryInfo(start); d != null; d = d.Parent)
                    if (System.IO.Directory.Exists(System.IO.Path.Combine(d.FullName, "Resources")))
                        return System.IO.Path.Combine(d.FullName, "Resources");
            return System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Resources");
        }

        public static void Reset()
        {
            foreach (GameObject go in all.ToArray())
                if (go.transform.parentT == null) DestroyNow(go);
            all.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loads.Clear();
            Time.Reset();
            Input.Reset();
            Resources.cache.Clear();
            if (PlayerPrefs.FilePath != null) PlayerPrefs.LoadFile();
            activeScene = "";
            pendingScene = null;
            quitting = quitRequested = inFrame = false;
            fixedSteps = 0;
        }

        #region Objects
        internal static void Track(GameObject go) { all.Add(go); }

        internal static IEnumerable<GameObject> Objects() { return all.Where(g => g.inScene && !g.destroyed); }

        internal static void AddToScene(GameObject go)
        {
            SetInScene(go, true);
            ActiveChanged(go, false);
        }

        static void SetInScene(GameObject go, bool on)
        {
            go.inScene = on;
            foreach (Transform c in go.transform.children) SetInScene(c.gameObject, on);
        }

        public static void MakePrefab(GameObject go)
        {
            bool was = go.activeInHierarchy;
            go.transform.AttachTo(null);
            SetInScene(go, false);
            ActiveChanged(go, was);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was != now) SetLive(go, now);
        }

        static void SetLive(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
                if (on) Wake(c); else Sleep(c, true);
            foreach (Transform ch in go.transform.children.ToArray())
                if (ch.gameObject.selfActive && ch.parentT == go.transform) SetLive(ch.gameObject, on);
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed || c.go == null || !c.go.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake", null);
            }
            var b = c as Behaviour;
            if (!c.enabledCalled && !c.destroyed && c.go.activeInHierarchy && (b == null || b.enabled))
            {
                c.enabledCalled = true;
                Send(c, "OnEnable", null);
            }
        }

        internal static void Sleep(Component c, bool stopCoroutines)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Send(c, "OnDisable", null);
            }
            if (stopCoroutines && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, co => true);
        }

        internal static void ScheduleDestroy(Object obj, double at)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, at));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                go.transform.AttachTo(null);
                DestroyTree(go);
            }
            else if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                Sleep(c, true);
                if (c.awoken) Send(c, "OnDestroy", null);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Sleep(c, true);
            foreach (Transform ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken && !c.destroyed) Send(c, "OnDestroy", null);
                c.destroyed = true;
            }
            go.destroyed = true;
            invokes.RemoveAll(i => i.owner.go == go);
            all.Remove(go);
        }
        #endregion

        #region Messages
        static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= argCount).OrderByDescending(x => x.GetParameters().Length);
                m = found.FirstOrDefault();
            }
            methods[key] = m;
            return m;
        }

        internal static object CallMethod(object target, string name, object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args == null ? 0 : args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static bool Send(Object target, string name, object[] args)
        {
            if (Find(target.GetType(), name, args == null ? 0 : args.Length) == null) return false;
            var routine = CallMethod(target, name, args) as IEnumerator;
            if (routine != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, routine);
            return true;
        }

        static void Broadcast(string message, bool startedOnly, params object[] args)
        {
            foreach (GameObject go in all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || c.go != go || !go.activeInHierarchy || !c.awoken) continue;
                    if (startedOnly && !c.started) continue;
                    var b = c as Behaviour;
                    if (b != null && !b.enabled) continue;
                    Send(c, message, args.Length == 0 ? null : args);
                }
            }
        }

        static void RunStarts()
        {
            foreach (GameObject go in all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    var b = c as Behaviour;
                    if (c.started || !c.awoken || c.destroyed || !go.activeInHierarchy || (b != null && !b.enabled)) continue;
                    c.started = true;
                    Send(c, "Start", null);
                }
            }
        }
        #endregion

        #region Frame loop
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Advance(float seconds)
        {
            double end = Time.unscaled + seconds - 1e-6;
            while (Time.unscaled < end) Frame();
        }

        static void Frame()
        {
            inFrame = true;
            try { RunFrame(); }
            finally { inFrame = false; }
            if (quitRequested) Quit();
        }

        static void RunFrame()
        {
            Input.BeginFrame();
            double dt = FrameTime;
            Time.frames++;
            Time.unscaled += dt;
            Time.unscaledDelta = (float)dt;
            float delta = (float)(dt * Time.timeScale);
            Time.now += delta;
            Time.deltaTime = delta;
            RunStarts();
            // Fixed steps catch up with no limit per frame, whereas Unity caps the catch-up with
            // Time.maximumDeltaTime.
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                // Only deltaTime switches to the fixed step here; Time.time keeps the frame's
                // value during FixedUpdate, whereas Unity returns fixedTime there.
                Time.deltaTime = Time.fixedDeltaTime;
                fixedSteps++;
                Broadcast("FixedUpdate", true);
                if (PhysicsStep != null) PhysicsStep(Time.fixedDeltaTime);
                ResumeCoroutines(2);
            }
            Time.deltaTime = delta;
            RunStarts();
            Broadcast("Update", true);
            RunInvokes();
            ResumeCoroutines(0);
            Broadcast("LateUpdate", true);
            // OnGUI is sent once per frame with no event, whereas Unity calls it several times per
            // frame, once for each GUI event.
            Broadcast("OnGUI", true);
            // End-of-frame coroutines resume right after OnGUI with nothing rendered, where Unity
            // resumes them once the frame has been rendered.
            ResumeCoroutines(1);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= Time.now + 1e-6)
                {
                    destroyQueue.Remove(d);
                    if (!d.Key.destroyed) DestroyNow(d.Key);
                }
            foreach (AsyncOperation op in loads.ToArray())
            {
                // Loading is simulated: progress jumps to 0.9 at the first end of frame, and the
                // whole scene loads at a later end of frame once allowSceneActivation is true,
                // unlike Unity's gradual background load.
                if (op.progressValue < 0.9f) op.progressValue = 0.9f;
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadSceneNow(op.scene);
                    op.progressValue = 1f;
                    op.done = true;
                }
            }
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadSceneNow(s);
            }
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke inv in invokes.OrderBy(i => i.at).ToArray())
            {
                if (inv.at > Time.now + 1e-6 || !invokes.Contains(inv)) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate > 0f) inv.at += inv.rate;
                else invokes.Remove(inv);
                if (Find(inv.owner.GetType(), inv.method, 0) == null)
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else CallMethod(inv.owner, inv.method, null);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, at = Time.now + Math.Max(0f, time), rate = rate });
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)owner && which(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void Resume(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more) { Finish(co); return; }
            object y = co.routine.Current;
            co.frame = Time.frames;
            co.fixedStep = fixedSteps;
            co.wait = y;
            if (y is WaitForSeconds) co.until = Time.now + ((WaitForSeconds)y).seconds;
            else if (y is IEnumerator) co.wait = StartCoroutine(co.owner, (IEnumerator)y);
        }

        static int Kind(object w) { return w is WaitForEndOfFrame ? 1 : w is WaitForFixedUpdate ? 2 : 0; }

        static bool Ready(Coroutine co)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return true;
            if (w is WaitForFixedUpdate) return fixedSteps > co.fixedStep;
            if (co.frame == Time.frames) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.now + 1e-6 >= co.until;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            PropertyInfo p = w.GetType().GetProperty("keepWaiting");
            if (p != null) return !(bool)p.GetValue(w);
            p = w.GetType().GetProperty("isDone");
            if (p != null) return (bool)p.GetValue(w);
            return true;
        }

        static void ResumeCoroutines(int kind)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || Kind(co.wait) != kind) continue;
                if (co.owner.destroyed) { Finish(co); continue; }
                if (Ready(co)) Resume(co);
            }
        }
        #endregion

        #region Scenes and application
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
            if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
        }

        internal static bool HasScene(string name) { return name != null && scenes.ContainsKey(name); }

        internal static void LoadScene(string name)
        {
            if (!HasScene(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            if (inFrame) pendingScene = name;
            else LoadSceneNow(name);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            if (!HasScene(name)) { LoadScene(name); return null; }
            var op = new AsyncOperation { scene = name };
            loads.Add(op);
            return op;
        }

        static void LoadSceneNow(string name)
        {
            foreach (GameObject go in Objects().Where(g => g.transform.parentT == null && !g.dontDestroy).ToArray()) DestroyNow(go);
            activeScene = name;
            scenes[name]();
            // The level index is the scene's position in registration order, which stands in for
            // its index in Unity's build settings.
            Broadcast("OnLevelWasLoaded", false, sceneOrder.IndexOf(name));
            SceneManagement.SceneManager.RaiseLoaded();
        }

        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", false, paused);
            Broadcast("OnApplicationFocus", false, !paused);
        }

        public static void Quit()
        {
            if (inFrame) { quitRequested = true; return; }
            if (quitting) return;
            quitting = true;
            quitRequested = false;
            Broadcast("OnApplicationQuit", false);
            PlayerPrefs.Save();
            foreach (GameObject go in Objects().Where(g => g.transform.parentT == null).ToArray()) DestroyNow(go);
        }
        #endregion

        #region Input feed
        public static void SetKey(KeyCode key, bool down) { Input.Set(key, down); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void SetMouse(Vector3 position) { Input.mouse = position; }
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        #endregion
    }

    public sealed class Time
    {
        internal static double now, fixedNow, unscaled;
        internal static int frames;
        internal static float unscaledDelta;

        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;

        public static float time { get { return (float)now; } }
        public static float fixedTime { get { return (float)fixedNow; } }
        public static float unscaledTime { get { return (float)unscaled; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        /// <summary>
        /// Returns simulated unscaled time, not the wall-clock time that Unity's
        /// realtimeSinceStartup gives.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaled; } }
        public static int frameCount { get { return frames; } }

        internal static void Reset()
        {
            now = fixedNow = unscaled = 0;
            frames = 0;
            deltaTime = unscaledDelta = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
