// Engine stand-in (UnityEngine): the player loop (simulated game time), coroutines, Invoke, Destroy at frame end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        static readonly List<Component> live = new List<Component>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        class InvokeEntry { public MonoBehaviour target; public string method; public float at; public float repeat; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        public static void Reset()
        {
            live.Clear(); toDestroy.Clear(); invokes.Clear();
        }
        public static void Register(Component c) { if (!live.Contains(c)) live.Add(c); }
        public static void Unregister(Component c) { live.Remove(c); }
        public static void ScheduleDestroy(Object o, float t) { toDestroy.Add((o, Time.time + t)); }

        public static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { target = mb, method = method, at = Time.time + time, repeat = repeat });
        }
        public static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
        }
        public static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Any(i => i.target == (object)mb && (method == null || i.method == method));
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return live.ToArray().OfType<MonoBehaviour>().Where(m => !m.destroyed && m.enabledRunning);
        }
        static void CallAll(string message)
        {
            foreach (var mb in Running())
            {
                if (!mb.started || !mb.enabledRunning || mb.destroyed) continue;
                mb.Call(message);
            }
        }

        /// <summary>一帧: Start, FixedUpdate, Update, 协程, Invoke, LateUpdate, OnGUI, 帧尾.</summary>
        public static void Frame()
        {
            foreach (var mb in Running())
            {
                if (mb.started || !mb.enabledRunning || mb.destroyed) continue;
                mb.started = true;
                mb.Call("Start");
            }
            Time.inFixed = true;
            // FixedUpdate, WaitForFixedUpdate coroutines and the physics step run exactly once per
            // frame here; Unity runs them once per fixed timestep, so zero or several times in a
            // frame.
            CallAll("FixedUpdate");
            Resume(typeof(WaitForFixedUpdate));
            Physics.Simulate();
            Time.inFixed = false;
            MouseEvents.Send();
            CallAll("Update");
            Resume(null);
            RunInvokes();
            CallAll("LateUpdate");
            // OnGUI is called once per frame here; Unity calls it at least twice a frame, for
            // layout and repaint, plus once per input event.
            CallAll("OnGUI");
            Resume(typeof(WaitForEndOfFrame));
            foreach (var d in toDestroy.ToArray())
                if (d.at <= Time.time + 1e-6f)
                {
                    toDestroy.Remove(d);
                    if (d.obj) d.obj.DestroyNow();
                }
            SceneManagement.SceneManager.ProcessPending();
            Time.Advance();
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.at > Time.time + 1e-6f) continue;
                if (inv.target == null || inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat >= 0) inv.at += Mathf.Max(inv.repeat, Time.deltaTime);
                else invokes.Remove(inv);
                if (!inv.target.gameObject.activeInHierarchy) continue;
                var mi = Messages.Lifecycle(inv.target.GetType(), inv.method);
                if (mi == null) { Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                Messages.Invoke(inv.target, mi, null);
            }
        }

        // ---- 协程 ----
        static void Resume(Type phase)
        {
            foreach (var mb in live.ToArray().OfType<MonoBehaviour>())
                foreach (var co in mb.coroutines.ToArray())
                {
                    if (co.done) continue;
                    if (Ready(co, phase)) Step(co);
                }
        }

        static bool Ready(Coroutine co, Type phase)
        {
            var w = co.waitingFor;
            if (phase == typeof(WaitForFixedUpdate)) return w is WaitForFixedUpdate;
            if (phase == typeof(WaitForEndOfFrame)) return w is WaitForEndOfFrame;
            switch (w)
            {
                case WaitForFixedUpdate _:
                case WaitForEndOfFrame _:
                    return false;
                case null: return true;
                case WaitForSeconds _:
                    return Time.time + 1e-6f >= co.waitUntil;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case IEnumerator e: return !e.MoveNext();
                default: return true;
            }
        }

        /// <summary>推进一个协程直到它再次 yield.</summary>
        public static void Step(Coroutine co)
        {
            co.waitingFor = null;
            while (!co.done && co.stack.Count > 0)
            {
                if (co.owner != null && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)) { Finish(co); return; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                switch (y)
                {
                    case Coroutine inner when !inner.done:
                        co.waitingFor = inner; return;
                    case Coroutine _:
                        continue;
                    case IEnumerator nested when !(y is CustomYieldInstruction):
                        co.stack.Push(nested); continue;
                    case CustomYieldInstruction cy:
                        if (!cy.keepWaiting) continue;
                        co.waitingFor = new KeepWaiting(cy); return;
                    case WaitForSeconds ws:
                        co.waitingFor = ws; co.waitUntil = Time.time + ws.seconds; return;
                    default:
                        co.waitingFor = y; return;
                }
            }
            Finish(co);
        }

        class KeepWaiting : IEnumerator
        {
            readonly CustomYieldInstruction y;
            public KeepWaiting(CustomYieldInstruction y) { this.y = y; }
            public object Current { get { return null; } }
            public bool MoveNext() { return y.keepWaiting; }
            public void Reset() { }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            co.owner?.coroutines.Remove(co);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        float until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1; return false;
            }
        }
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
        internal bool done;
        internal float progressField;
        public virtual bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : progressField; } }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { progressField = 1f; done = true; completed?.Invoke(this); }
    }
}
