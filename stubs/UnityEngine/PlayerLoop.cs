// Stand-in for the Unity engine's player loop (the host's side): runs the MonoBehaviours frame by
// frame (Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, Destroy), Invoke, and
// callbacks handed in from other threads. Time advances by a fixed step per frame unless RealTime is set.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>Seconds of game time a frame lasts, unless RealTime is set.</summary>
        public static float FrameStep = 1f / 30f;
        /// <summary>When set, a frame lasts as long as it really took.</summary>
        public static bool RealTime;

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastTick;
        static Thread loopThread;

        class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

        /// <summary>Hands an action to the loop: it runs at the start of the next frame, on the loop's thread.</summary>
        public static void Post(Action action)
        {
            if (Thread.CurrentThread == loopThread) { action(); return; }
            posted.Enqueue(action);
        }

        /// <summary>Runs an action at the start of the next frame.</summary>
        internal static void NextFrame(Action action) { posted.Enqueue(action); }

        /// <summary>Ends the run: every object is destroyed and the loop's state, clock and frame step start anew.</summary>
        public static void Reset()
        {
            FrameStep = 1f / 30f;
            RealTime = false;
            foreach (var go in GameObject.AllLive()) if (go.transform.parent == null) go.DestroyNow();
            GameObject.ForgetAll();
            behaviours.Clear(); coroutines.Clear(); invocations.Clear(); destroys.Clear();
            while (posted.TryDequeue(out _)) { }
            Time.Reset();
            PlayerPrefs.Forget();
            Resources.Forget();
            SceneManagement.SceneManager.Forget();
            Physics.Forget();
            lastTick = clock.Elapsed.TotalSeconds;
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

        /// <summary>Runs frames until the condition holds; false if it did not within the real seconds given.</summary>
        public static bool RunUntil(Func<bool> condition, float realSeconds = 10f)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.Elapsed.TotalSeconds > realSeconds) return false;
                Frame();
                if (posted.IsEmpty) Thread.Sleep(1);
            }
            return true;
        }

        public static void Frame()
        {
            loopThread = Thread.CurrentThread;
            double now = clock.Elapsed.TotalSeconds;
            Time.Advance(RealTime ? (float)(now - lastTick) : FrameStep);
            lastTick = now;

            while (posted.TryDequeue(out var a)) Guard(a);

            var list = behaviours.Where(Runs).ToList();
            foreach (var b in list)
                if (!b._started && Runs(b)) { b._started = true; b.CallMessage("Start"); }
            var colliders = new List<Collider>();
            var parts = new List<Behaviour>();
            foreach (var go in GameObject.AllLive())
                if (go.activeInHierarchy)
                    foreach (var c in go._components)
                        if (c is Collider col && col.enabled) colliders.Add(col);
                        else if ((c is Animator || c is AI.NavMeshAgent) && ((Behaviour)c)._enabled) parts.Add((Behaviour)c);
            Guard(() => Physics.StepTriggers(colliders));
            // FixedUpdate runs exactly once per frame here, after the trigger messages, unlike
            // Unity, which runs it zero or more times a frame depending on fixedDeltaTime and
            // sends trigger messages after it.
            foreach (var b in list) if (Runs(b)) b.CallMessage("FixedUpdate");
            foreach (var b in list) if (Runs(b)) b.CallMessage("Update");
            foreach (var p in parts)
                if (!p._destroyed && p.isActiveAndEnabled)
                    Guard(() =>
                    {
                        if (p is Animator a) a.Update(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
                        else ((AI.NavMeshAgent)p).Step(Time.deltaTime);
                    });
            RunInvokes();
            StepCoroutines(false);
            foreach (var b in list) if (Runs(b)) b.CallMessage("LateUpdate");
            StepCoroutines(true);
            RunDestroys();
            behaviours.RemoveAll(b => b._destroyed);
        }

        static bool Runs(MonoBehaviour b) { return !b._destroyed && b._enabled && b._awoken && b.gameObject.activeInHierarchy; }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Register(MonoBehaviour b) { behaviours.Add(b); }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (destroys.Any(d => ReferenceEquals(d.obj, obj))) return;
            destroys.Add((obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.time) { destroys.Remove(d); Guard(d.obj.DestroyNow); }
        }

        // Coroutines

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            Step(c);
            if (!c.Done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.ToArray())
                if (c.Owner == owner && (which == null || which(c))) { c.Done = true; coroutines.Remove(c); }
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.Done) { coroutines.Remove(c); continue; }
                if (c.Owner._destroyed) { c.Done = true; coroutines.Remove(c); continue; }
                if ((c.Waiting is WaitForEndOfFrame) != endOfFrame || !Ready(c.Waiting, c.WaitUntil)) continue;
                Step(c);
                // Coroutines resume in the order they yielded, as the engine's queue of waiting ones does.
                coroutines.Remove(c);
                if (!c.Done) coroutines.Add(c);
            }
        }

        static bool Ready(object w, float until)
        {
            switch (w)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= until;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= until;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine co: return co.Done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        /// <summary>Runs the coroutine to its next yield; a yielded IEnumerator runs nested at once.</summary>
        static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.Done || c.Stack.Count == 0) { c.Done = true; return; }
                IEnumerator top = c.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.Done = true; return; }
                if (c.Done) return;
                if (!more) { c.Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.Stack.Push(nested); continue; }
                c.Waiting = y;
                if (y is WaitForSeconds ws) c.WaitUntil = Time.time + ws.seconds;
                else if (y is WaitForSecondsRealtime wr) c.WaitUntil = Time.realtimeSinceStartup + wr.waitTime;
                return;
            }
        }

        // Invoke

        internal static void Invoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invocations.Any(i => i.owner == owner && i.method == method);
        }
        static void RunInvokes()
        {
            foreach (var i in invocations.ToArray())
            {
                if (i.at > Time.time || !invocations.Contains(i)) continue;
                if (i.owner._destroyed) { invocations.Remove(i); continue; }
                if (i.repeat > 0f) i.at += i.repeat; else invocations.Remove(i);
                if (i.owner.isActiveAndEnabled || i.repeat <= 0f) i.owner.CallMessage(i.method);
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// The setter ignores its value and the getter always gives the frame step, unlike Unity,
        /// where fixedDeltaTime is stored and sets the physics rate independently of the frame
        /// rate.
        /// </summary>
        public static float fixedDeltaTime { get { return PlayerLoop.FrameStep; } set { } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            unscaledTime += step;
            // realtimeSinceStartup advances by the frame's step, so it follows game frames and is
            // real time only when RealTime is set, unlike Unity, where it always reads the wall
            // clock.
            realtimeSinceStartup += step;
            time += deltaTime;
        }
        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Root;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float WaitUntil;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { Owner = owner; Root = routine; Stack.Push(routine); }

        /// <summary>The compiler names an iterator's class "&lt;Method&gt;d__N".</summary>
        internal string MethodName
        {
            get { string n = Root.GetType().Name; int e = n.IndexOf('>'); return n.StartsWith("<") && e > 0 ? n.Substring(1, e - 1) : n; }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// keepWaiting is always false in this stub, unlike Unity, where it stays true until the
        /// wait has passed; the loop times the wait itself from waitTime, so code that reads
        /// keepWaiting directly sees no wait.
        /// </summary>
        public override bool keepWaiting { get { return false; } }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here is only 0 or 1, unlike Unity, where it climbs through the values in
        /// between while the operation loads.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
        Action<AsyncOperation> onCompleted;
        /// <summary>A handler added once the operation is done runs at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else onCompleted += value; }
            remove { onCompleted -= value; }
        }
        internal void Complete() { isDone = true; onCompleted?.Invoke(this); onCompleted = null; }
    }
}
