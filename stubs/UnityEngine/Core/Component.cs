// Engine stand-in (UnityEngine): Component, Behaviour, MonoBehaviour with lifecycle, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;
        internal bool awoken, enabledRunning, started;

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField?.transform; } }
        public override string name { get { return gameObjectField != null ? gameObjectField.name : base.name; } set { if (gameObjectField != null) gameObjectField.name = value; else base.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.tag == t; }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return gameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return gameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return gameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return gameObject.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return gameObject.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessageUpwards(methodName, value, options); }
        public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { gameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, parameter, options); }

        internal virtual bool IsEnabledSelf { get { return true; } }

        // ---- 生命周期 ----
        internal void RunAwake()
        {
            if (destroyed || gameObject == null || !gameObject.activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            if (IsEnabledSelf && !enabledRunning)
            {
                enabledRunning = true;
                PlayerLoop.Register(this);
                Call("OnEnable");
            }
        }
        internal void RunDisable()
        {
            if (!enabledRunning) return;
            enabledRunning = false;
            PlayerLoop.Unregister(this);
            Call("OnDisable");
            // Coroutines stop whenever the component is disabled, including through enabled =
            // false. In Unity, disabling a MonoBehaviour leaves its coroutines running; only
            // deactivating the GameObject or destroying the component stops them.
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
        }
        internal void RunDestroy()
        {
            if (destroyed) return;
            RunDisable();
            if (awoken) Call("OnDestroy");
            destroyed = true;
            if (this is MonoBehaviour mb) mb.CancelInvoke();
        }
        internal void Call(string message)
        {
            if (!(this is MonoBehaviour)) return;
            var mi = Messages.Lifecycle(GetType(), message);
            if (mi != null) Messages.Invoke(this, mi, null);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform destroys its whole GameObject here. Unity refuses to destroy
            // a Transform and logs an error instead.
            if (this is Transform) { gameObject.DestroyNow(); return; }
            RunDestroy();
            gameObject?.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (value) RunAwake(); else RunDisable();
            }
        }
        internal override bool IsEnabledSelf { get { return enabledField; } }
        public bool isActiveAndEnabled { get { return enabledField && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitingFor;
        internal float waitUntil;
        internal bool done;
        internal string methodName;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!isActiveAndEnabled && gameObject != null)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            coroutines.Add(co);
            PlayerLoop.Step(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var mi = Messages.Find(GetType(), methodName).FirstOrDefault(m => typeof(IEnumerator).IsAssignableFrom(m.ReturnType));
            if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new[] { value });
            var co = StartCoroutine(e);
            if (co != null) co.methodName = methodName;
            return co;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in coroutines.ToArray())
                if (co.stack.Contains(routine)) StopCoroutine(co);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var co in coroutines.ToArray())
                if (co.methodName == methodName) StopCoroutine(co);
        }
        public void StopAllCoroutines()
        {
            foreach (var co in coroutines.ToArray()) co.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return PlayerLoop.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }
    }
}
