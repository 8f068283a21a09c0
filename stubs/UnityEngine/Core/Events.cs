// Engine stand-in (UnityEngine.Events): UnityEvent and UnityAction, with the Inspector's persistent listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>Inspector 里连好的监听 (宿主按名字接上).</summary>
        [NonSerialized] internal readonly List<Delegate> listeners = new List<Delegate>();
        /// <summary>Inspector 里连在事件上的 "目标对象.方法" (随物体序列化: 实例化时目标换成副本里的对应对象).</summary>
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public void RemoveAllListeners() { listeners.Clear(); }
        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
        /// <summary>宿主: 像 Inspector 那样连一个目标对象的公开方法 (可带一个固定参数).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }
        internal void Fire(params object[] args)
        {
            foreach (var p in m_PersistentCalls.ToArray())
            {
                if (p.target == null) continue;
                var call = p.argument != null ? new[] { p.argument } : args;
                var methods = p.target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                var mi = methods.FirstOrDefault(m => m.Name == p.methodName && m.GetParameters().Length == call.Length);
                // 不带参数的方法也能连在带参数的事件上 (参数不传)
                if (mi == null && p.argument == null)
                {
                    mi = methods.FirstOrDefault(m => m.Name == p.methodName && m.GetParameters().Length == 0);
                    call = new object[0];
                }
                if (mi == null) { Debug.LogError("Missing method " + p.target.GetType().Name + "." + p.methodName); continue; }
                try { mi.Invoke(p.target, call); }
                catch (System.Reflection.TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            }
            foreach (var l in listeners.ToArray())
            {
                try { l.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            }
        }
    }

    [Serializable]
    class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Unlike Unity, where an exception thrown by one listener escapes Invoke and the later
        /// listeners are not called, Fire catches it, logs it with Debug.LogException and goes on
        /// to the remaining calls.
        /// </summary>
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { Fire(); }
    }
    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0) { Fire(arg0); }
    }
    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { Fire(arg0, arg1); }
    }
}
