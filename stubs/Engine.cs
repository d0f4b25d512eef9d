// Stand-in for Unity's player loop: messages, coroutines, Time, destruction and scene loading
// (UnityEngine.SceneManagement). Engine is the one host-facing class: Step plays one frame of
// 0.02 s game time, Run plays frames.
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
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        internal static bool building;
        internal static int frame;

        /// <summary>Plays one frame of 0.02 s game time.</summary>
        public static void Step()
        {
            frame++;
            // Each frame is exactly 0.02 s scaled by timeScale, with one FixedUpdate pass. Unity
            // takes deltaTime from real frame time and runs zero or more fixed steps per frame.
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Resume(c => c.waitingOn is WaitForFixedUpdate && c.yieldFrame < frame);
                Physics2D.Simulate(Time.fixedDeltaTime);
                Rigidbody.Simulate(Time.fixedDeltaTime);
            }
            Each(null);
            Each("Update");
            Resume(c => c.waitingOn == null ? c.yieldFrame < frame
                : c.waitingOn is WaitForSeconds ? Time.time >= c.resumeTime - 1e-4f
                : c.waitingOn is AsyncOperation op ? op.isDone
                : c.waitingOn is Coroutine other && other.done);
            DG.Tweening.DOTween.Step(Time.deltaTime);
            Animator.StepAll(Time.deltaTime);
            Each("LateUpdate");
            Resume(c => c.waitingOn is WaitForEndOfFrame);
            while (true)
            {
                var due = doomed.Where(d => d.time <= Time.time + 1e-4f).ToList();
                if (due.Count == 0) break;
                doomed.RemoveAll(d => due.Contains(d));
                foreach (var d in due) DestroyNow(d.obj);
            }
            SceneManagement.SceneManager.SwitchIfPending();
        }

        /// <summary>Plays frames until that much game time has passed (frames, when the game is paused).</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / Time.fixedDeltaTime); i++) Step();
        }

        /// <summary>Every live object, roots first, each followed by its children: hierarchy order.</summary>
        public static IEnumerable<GameObject> Hierarchy()
        {
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null)
                    foreach (var t in Walk(go.transform)) yield return t.gameObject;
        }
        static IEnumerable<Transform> Walk(Transform t)
        {
            yield return t;
            foreach (var child in t.children.ToArray())
                foreach (var x in Walk(child)) yield return x;
        }

        /// <summary>Active, and neither destroyed nor bound for destruction.</summary>
        internal static bool Live(GameObject go) => go.activeInHierarchy && !go.destroyed && !go.markedForDestroy;

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var go in objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.wasActive && !b.markedForDestroy && !b.destroyed) yield return b;
        }

        /// <summary>Sends a message to every live behaviour, Start first where it has not run; null sends only the Starts.</summary>
        internal static void Each(string message, object arg = null)
        {
            foreach (var b in Live())
            {
                if (!b.wasActive || b.markedForDestroy || b.destroyed) continue;
                if (!b.started && message != "OnApplicationFocus")
                {
                    b.started = true;
                    Messages.Send(b, "Start");
                }
                if (message != null && b.wasActive && !b.markedForDestroy) Messages.Send(b, message, arg);
            }
        }

        /// <summary>As when the app is left: OnApplicationFocus(false) to every behaviour.</summary>
        public static void LoseFocus() => Each("OnApplicationFocus", false);

        /// <summary>Sends Awake/OnEnable or OnDisable to the behaviours under go whose active state changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.destroyed) return;
            foreach (var t in Walk(go.transform).ToArray())
                foreach (var c in t.gameObject.components.ToArray())
                {
                    if (!(c is MonoBehaviour b)) continue;
                    bool now = t.gameObject.activeInHierarchy && b.enabled && !b.destroyed;
                    if (now && !b.wasActive)
                    {
                        b.wasActive = true;
                        if (!b.awoken) { b.awoken = true; Messages.Send(b, "Awake"); }
                        if (b.wasActive) Messages.Send(b, "OnEnable");
                    }
                    else if (!now && b.wasActive) Disable(b);
                }
        }

        /// <summary>OnDisable if it was active, and the behaviour's coroutines stop; when destroyed, then OnDestroy if it woke.</summary>
        static void Disable(MonoBehaviour b, bool destroy = false)
        {
            if (b.wasActive)
            {
                b.wasActive = false;
                Messages.Send(b, "OnDisable");
                // Coroutines stop whenever the behaviour goes inactive, even when only its enabled
                // flag is off. Unity stops them only when the GameObject is deactivated or
                // destroyed.
                StopCoroutines(b);
            }
            if (destroy && b.awoken) Messages.Send(b, "OnDestroy");
        }

        internal static void Build(Action builder)
        {
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null) Refresh(go);
        }

        /// <summary>Marks an object bound for destruction, with what it holds, so that it gets no more messages.</summary>
        internal static void Mark(Object obj)
        {
            obj.markedForDestroy = true;
            var go = obj as GameObject;
            if (go == null) return;
            foreach (var t in Walk(go.transform))
            {
                t.gameObject.markedForDestroy = true;
                foreach (var c in t.gameObject.components) c.markedForDestroy = true;
            }
        }

        internal static void ScheduleDestroy(Object obj, float time) => doomed.Add((obj, time));

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = Walk(go.transform).ToArray();
                foreach (var t in all)
                    foreach (var c in t.gameObject.components.ToArray())
                        if (c is MonoBehaviour b) Disable(b, true);
                go.transform.parentT?.children.Remove(go.transform);
                foreach (var t in all)
                {
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour b) Disable(b, true);
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
        }

        /// <summary>Destroys every object that DontDestroyOnLoad does not keep.</summary>
        internal static void Unload()
        {
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) DestroyNow(go);
            doomed.RemoveAll(d => d.obj.destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner) c.stopped = true;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Messages.Report(e); more = false; }
            if (!more || c.stopped)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.waitingOn = c.routine.Current;
            c.yieldFrame = frame;
            if (c.waitingOn is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.stopped || c.owner.destroyed) { coroutines.Remove(c); c.done = true; continue; }
                if (!c.done && !c.owner.markedForDestroy && ready(c)) Advance(c);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 here, while Unity's fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    /// <summary>Calls a message by name whatever its access, the most derived declaration first.</summary>
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(MonoBehaviour target, string name, object arg = null)
        {
            var method = Find(target.GetType(), name);
            if (method == null) return;
            var args = method.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                var result = method.Invoke(target, args);
                if (result is IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return cache[(type, name)] = found;
        }

        /// <summary>As Unity's console: an exception in a message is written out and the loop goes on.</summary>
        internal static void Report(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static (string name, AsyncOperation op) pending;

        /// <summary>Host-facing: the builder makes the scene's objects.</summary>
        public static void Register(string name, Action builder) => scenes[name] = builder;

        public static void LoadScene(string name)
        {
            // Unloads and builds at once, within the caller's frame. Unity loads a scene from
            // LoadScene in the next frame.
            Engine.Unload();
            // A name that was never registered throws KeyNotFoundException here.
            Engine.Build(scenes[name]);
        }

        public static AsyncOperation LoadSceneAsync(string name)
        {
            // Reports 0.9 at once and switches at the end of the current Step. Unity loads over
            // several frames.
            var op = new AsyncOperation { progress = 0.9f };
            pending = (name, op);
            return op;
        }

        internal static void SwitchIfPending()
        {
            if (pending.op == null || !pending.op.allowSceneActivation) return;
            var (name, op) = pending;
            pending = default;
            LoadScene(name);
            op.progress = 1;
            op.isDone = true;
        }
    }
}
