// Stand-in for the engine (UnityEngine): the player loop that the host (the start, a test) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waiting;
        internal bool endOfFrame, done;
        internal int frame;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get { return time - Engine.levelLoadTime; } }
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Only stored: the loop sends no FixedUpdate, where the engine calls it at this interval.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Real time from the stopwatch, so it drifts from time, which moves in the fixed steps of
        /// Frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)Engine.clock.Elapsed.TotalSeconds; } }
    }

    /// <summary>
    /// The player loop. Each frame: messages that outside stand-ins posted, Start of new behaviours,
    /// Update, resumed coroutines, LateUpdate, OnGUI, end-of-frame coroutines, then the destroys due.
    /// </summary>
    public static class Engine
    {
        internal static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        internal static float levelLoadTime;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Queue<Action> posted = new Queue<Action>();

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }

        /// <summary>Runs an action at the start of the next frame (how devices and plugins answer).</summary>
        public static void Post(Action action)
        {
            lock (posted) posted.Enqueue(action);
        }

        /// <summary>Advances the given number of frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Advances frames until the condition holds; false if it never held within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Destroys every object and clears time, settings and queues: a fresh process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            View.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroys.Clear();
            invokes.Clear();
            lock (posted) posted.Clear();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            PlayerPrefs.DeleteAll();
            Input.Reset();
        }

        public static void Frame()
        {
            // Each frame advances time by a fixed step, 1/targetFrameRate or 1/60 of a second when
            // no rate is set (about 0.0167), not by the real time the frame took as in the engine.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();

            while (true)
            {
                Action a;
                lock (posted)
                {
                    if (posted.Count == 0) break;
                    a = posted.Dequeue();
                }
                Guard(a);
            }

            foreach (Behaviour b in behaviours.ToArray())
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Guard(() => Messages.Invoke(b, "Start", null));
                }
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && Live(b)) Guard(() => Messages.Invoke(b, "Update", null));
            RunInvokes();
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !c.endOfFrame && c.frame != Time.frameCount && (c.waiting == null || !c.waiting())) Resume(c);
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && Live(b)) Guard(() => Messages.Invoke(b, "LateUpdate", null));
            // OnGUI is called once per frame here, where the engine calls it for each GUI event,
            // at least once for layout and once for repaint.
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && Live(b)) Guard(() => Messages.Invoke(b, "OnGUI", null));
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.endOfFrame) { c.endOfFrame = false; Resume(c); }
            coroutines.RemoveAll(c => c.done);

            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
                if (d.Value <= Time.time)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static bool Live(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
        }

        internal static void Register(GameObject go, bool tree)
        {
            if (tree)
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) Register(t.gameObject, false);
            else
            {
                go.inScene = true;
                objects.Add(go);
            }
        }

        internal static bool IsRegistered(GameObject root) { return root.inScene; }

        internal static IEnumerable<GameObject> Objects()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed) yield return go;
        }

        internal static void AddBehaviour(Behaviour b) { behaviours.Add(b); }

        internal static void ScheduleDestroy(Object obj, float at) { destroys.Add(new KeyValuePair<Object, float>(obj, at)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.Deactivate();
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                // Every component's OnDestroy runs while the others are still there; they go after.
                Component[] all = go.components.ToArray();
                foreach (Component c in all) DestroyComponent(c, false);
                foreach (Component c in all) c.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                go.inScene = false;
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b && c.gameObject.activeInHierarchy) b.OnBecameInactive();
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool mark = true)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
                if (mb.awoken) Guard(() => Messages.Invoke(mb, "OnDestroy", null));
            }
            if (mark) c.destroyed = true;
        }

        /// <summary>Runs the routine up to its first yield, as the engine does, then on the loop.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && match(c)) c.done = true;
        }

        static void Resume(Coroutine c)
        {
            c.waiting = null;
            c.frame = Time.frameCount;
            while (!c.done)
            {
                if (c.owner.destroyed) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                Wait(c, y);
                return;
            }
        }

        static void Wait(Coroutine c, object y)
        {
            // A WaitForFixedUpdate, null or any other value sets no wait, so the coroutine resumes
            // on the next frame, where the engine resumes a WaitForFixedUpdate after the next
            // fixed update.
            switch (y)
            {
                case WaitForSeconds w:
                    float until = Time.time + w.seconds;
                    c.waiting = () => Time.time < until;
                    break;
                case WaitForEndOfFrame _:
                    c.endOfFrame = true;
                    break;
                case Coroutine other:
                    c.waiting = () => !other.done;
                    break;
                case CustomYieldInstruction custom:
                    c.waiting = () => custom.keepWaiting;
                    break;
                case AsyncOperation op:
                    c.waiting = () => !op.isDone;
                    break;
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Exists(i => i.target == (object)target && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due > Time.time || !invokes.Contains(i)) continue;
                if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (!i.target.gameObject.activeInHierarchy) continue;
                Guard(() =>
                {
                    object r = Messages.Call(i.target, i.method, null, out bool found);
                    if (r is IEnumerator e) i.target.StartCoroutine(e);
                });
            }
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Only 0 or 1, where the engine reports progress as it loads.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    /// <summary>Calls engine messages (Awake, Update, SendMessage targets) by name, public or not.</summary>
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
            return cache[(type, name)] = list.ToArray();
        }

        /// <summary>Calls the method; false when the object has none of that name.</summary>
        public static bool Invoke(Behaviour target, string name, object arg)
        {
            object r = Call(target, name, arg, out bool found);
            if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            return found;
        }

        public static object Call(Behaviour target, string name, object arg, out bool found)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            found = methods.Length > 0;
            // Of overloads, the one taking the value's type, else one taking none.
            MethodInfo m = (arg == null ? null : Array.Find(methods, x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                ?? Array.Find(methods, x => x.GetParameters().Length == 0) ?? (methods.Length > 0 ? methods[0] : null);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
            try { return m.Invoke(m.IsStatic ? null : target, args); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
