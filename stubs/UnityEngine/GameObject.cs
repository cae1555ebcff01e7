// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state with
// Awake/OnEnable/OnDisable, and the live scene the player loop runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> live = new List<GameObject>();

        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal bool _inScene;
        [NonSerialized] internal bool _keepOnLoad;
        [NonSerialized] Transform _transform;

        /// <summary>
        /// Any string can be set as a tag in this stub; Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, true) { }

        /// <summary>An object outside the scene (a loaded prefab) gets no messages until it is copied in.</summary>
        internal GameObject(string name, bool rect, bool inScene)
        {
            this.name = name;
            _inScene = inScene;
            _transform = rect ? new RectTransform() : new Transform();
            Attach(_transform);
            lock (live) live.Add(this);
        }

        internal static List<GameObject> AllLive()
        {
            lock (live) return live.Where(g => g._inScene && !g._destroyed).ToList();
        }
        internal static void ForgetAll() { lock (live) live.Clear(); }

        internal void Attach(Component c) { c._gameObject = this; _components.Add(c); }
        internal void ReplaceTransform(Transform t)
        {
            int i = _components.IndexOf(_transform);
            t._gameObject = this;
            _components[i] = t;
            _transform = t;
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                if (!_inScene || _destroyed || !_activeSelf) return false;
                Transform p = _transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Refresh(this);
        }

        /// <summary>Brings the messages of a tree in line with its active state: Awake and OnEnable on
        /// activation (parents first), OnDisable on deactivation.</summary>
        internal static void Refresh(GameObject go)
        {
            bool on = go.activeInHierarchy;
            foreach (var c in go._components.ToArray())
                if (c is MonoBehaviour mb) mb.SyncState(on);
            foreach (Transform child in go._transform.Children().ToArray()) Refresh(child.gameObject);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(_transform is RectTransform))
                {
                    var rt = new RectTransform();
                    _transform.CopyLocalTo(rt);
                    foreach (Transform ch in _transform.Children().ToArray()) ch.SetParentRaw(rt);
                    Transform p = _transform.parent;
                    int idx = _transform.GetSiblingIndex();
                    _transform.SetParentRaw(null);
                    ReplaceTransform(rt);
                    if (p != null) { rt.SetParentRaw(p); rt.SetSiblingIndex(idx); }
                }
                return _transform;
            }
            var c = (Component)CreateInstance(type);
            FillSerialized(c);
            Attach(c);
            if (c is MonoBehaviour mb) mb.SyncState(activeInHierarchy);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in _components) if (type.IsInstanceOfType(c) && !c._destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        /// <summary>As in Unity, the object's own components are found even when it is inactive; the active
        /// check is for its children.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T own = GetComponents<T>().FirstOrDefault();
            return own != null ? own : GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (Transform t in _transform.SelfAndDescendants())
                if (includeInactive || t.gameObject.activeInHierarchy || !t.gameObject._inScene)
                    list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too in this stub, while Unity by default skips
            // components on inactive objects.
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !(c is Object o && !Alive(o))) return c;
            }
            return default(T);
        }

        /// <summary>Calls the method of that name on every script of the object that has one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script receives is ignored in this stub, while Unity's default
            // SendMessageOptions.RequireReceiver logs an error.
            foreach (var c in _components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed) mb.CallMessage(methodName + "+1", value);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string[] parts = name.TrimStart('/').Split('/');
            foreach (var go in AllLive())
            {
                if (go._transform.parent != null || go.name != parts[0] || !go.activeInHierarchy) continue;
                if (parts.Length == 1) return go;
                Transform t = go._transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            foreach (var go in AllLive())
                if (parts.Length == 1 && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        internal override void DestroyNow()
        {
            if (_destroyed) return;
            foreach (Transform child in _transform.Children().ToArray()) child.gameObject.DestroyNow();
            bool wasOn = activeInHierarchy;
            foreach (var c in _components.ToArray())
                if (c is MonoBehaviour mb) mb.Teardown(wasOn);
            foreach (var c in _components) c._destroyed = true;
            if (_transform.parent != null) _transform.SetParentRaw(null);
            _destroyed = true;
            lock (live) live.Remove(this);
        }
    }
}
