// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour. Message methods (Awake,
// OnEnable, Start, Update, ...) are found by reflection, private ones too, and run by the PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public override string name { get { return _gameObject == null ? base.name : _gameObject.name; } set { _gameObject.name = value; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }

        internal override void DestroyNow()
        {
            if (_destroyed) return;
            // Destroying a Transform destroys its whole object in this stub, unlike Unity, which
            // refuses and logs an error saying to destroy the game object instead.
            if (this is Transform) { _gameObject.DestroyNow(); return; }
            if (this is MonoBehaviour mb) mb.Teardown(_gameObject.activeInHierarchy);
            _destroyed = true;
            _gameObject._components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && _gameObject != null) mb.SyncState(_gameObject.activeInHierarchy);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken, _started, _onEnabled;

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The message method of no parameters, or (for a message sent with a value, name "+1")
        /// the one of one parameter when there is none without.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            lock (messages)
            {
                if (messages.TryGetValue((type, name), out var m)) return m;
                string method = name.EndsWith("+1") ? name.Substring(0, name.Length - 2) : name;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null)
                        ?? (method == name ? null : t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == 1));
                messages[(type, name)] = m;
                return m;
            }
        }

        internal bool HasMessage(string name) { return FindMessage(GetType(), name) != null; }

        /// <summary>Calls a message method if the class has one; an exception is logged and the loop goes on, as in the engine.</summary>
        internal void CallMessage(string name, object value = null)
        {
            MethodInfo m = FindMessage(GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
                if (r is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
        }

        internal void SyncState(bool activeInHierarchy)
        {
            if (_destroyed) return;
            if (activeInHierarchy)
            {
                if (!_awoken)
                {
                    _awoken = true;
                    PlayerLoop.Register(this);
                    CallMessage("Awake");
                    if (_destroyed || !_gameObject.activeInHierarchy) return;
                }
                if (_enabled && !_onEnabled)
                {
                    _onEnabled = true;
                    CallMessage("OnEnable");
                }
                else if (!_enabled && _onEnabled)
                {
                    _onEnabled = false;
                    CallMessage("OnDisable");
                }
            }
            else
            {
                if (_onEnabled)
                {
                    _onEnabled = false;
                    CallMessage("OnDisable");
                }
                PlayerLoop.StopCoroutines(this, null);
            }
        }

        internal void Teardown(bool wasActive)
        {
            if (_onEnabled) { _onEnabled = false; CallMessage("OnDisable"); }
            if (_awoken) CallMessage("OnDestroy");
            PlayerLoop.StopCoroutines(this, null);
            PlayerLoop.CancelInvokes(this, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (_gameObject == null || !_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.Start(this, routine);
        }
        public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, c => c.Root == routine); }
        public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, c => c.MethodName == methodName); }
        public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null); }

        public void Invoke(string methodName, float time) { PlayerLoop.Invoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.Invoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { PlayerLoop.CancelInvokes(this, null); }
        public void CancelInvoke(string methodName) { PlayerLoop.CancelInvokes(this, methodName); }
        public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
