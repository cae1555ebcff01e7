// Stand-in for the Unity engine (UnityEngine.Object): names, destruction at the end of the frame,
// Instantiate as a deep copy of a tree, and Unity's null semantics for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] private string _name;

        /// <summary>
        /// The name can still be read and set after the object is destroyed here, while Unity
        /// throws MissingReferenceException for a destroyed object.
        /// </summary>
        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The short type name gives "Cube (GameObject)", where Unity prints the full type name, as
        /// in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool aa = Alive(a), bb = Alive(b);
            if (!aa || !bb) return aa == bb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (Alive(obj)) obj.DestroyNow(); }
        /// <summary>
        /// allowDestroyingAssets is ignored here, while Unity refuses to destroy an asset unless it
        /// is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        internal virtual void DestroyNow() { _destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in GameObject.AllLive())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go._components) if (type.IsInstanceOfType(c) && Alive(c)) return c;
            }
            return null;
        }
        /// <summary>
        /// Only components are gathered, so FindObjectsOfType&lt;GameObject&gt;() returns an empty
        /// array here, while Unity returns every active GameObject.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in GameObject.AllLive())
                if (go.activeInHierarchy)
                    foreach (var c in go._components) if (c is T t && Alive(c)) list.Add(t);
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)CloneObject(original, parent, instantiateInWorldSpace);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static Object Instantiate(Object original) { return CloneObject(original, null, false); }

        static Object CloneObject(Object original, Transform parent, bool worldStays)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return original.CloneAsset();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(srcGo, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
            copy.name = srcGo.name + "(Clone)";
            copy._inScene = true;
            foreach (var g in copy.transform.SelfAndDescendants()) g.gameObject._inScene = true;
            if (parent != null) copy.transform.SetParent(parent, worldStays);
            GameObject.Refresh(copy);
            return (Object)map[original];
        }

        /// <summary>Assets other than trees (a texture, a material) come back as a shallow copy.</summary>
        internal virtual Object CloneAsset() { var o = (Object)MemberwiseClone(); return o; }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, false);
            map[src] = go;
            go.tag = src.tag; go.layer = src.layer; go._activeSelf = src._activeSelf;
            map[src.transform] = go.transform;
            src.transform.CopyLocalTo(go.transform);
            foreach (var c in src._components)
            {
                if (c is Transform || !Alive(c)) continue;
                var nc = (Component)CreateInstance(c.GetType());
                go.Attach(nc);
                if (c is Behaviour b) ((Behaviour)nc)._enabled = b._enabled;
                map[c] = nc;
            }
            foreach (Transform child in src.transform.Children())
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParentRaw(go.transform);
            }
            return go;
        }

        internal static object CreateInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        /// <summary>Copies the serialized fields, pointing references inside the copied tree at the copies.</summary>
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && SerializableType(f.FieldType))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        /// <summary>As the engine's serializer does for a new component: serialized strings, arrays, lists
        /// and [Serializable] objects left null become empty ones.</summary>
        internal static void FillSerialized(object o, int depth = 0)
        {
            if (depth > 5) return;
            for (Type t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (!Serialized(f) || !SerializableType(ft) || ft.IsValueType || typeof(Object).IsAssignableFrom(ft) || f.GetValue(o) != null) continue;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (!ft.IsAbstract && !ft.IsInterface)
                    {
                        object v = CreateInstance(ft);
                        if (!(v is IList)) FillSerialized(v, depth + 1);
                        f.SetValue(o, v);
                    }
                }
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)) return !t.IsGenericTypeDefinition;
            return false;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in l) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (t.IsValueType && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = CreateInstance(t);
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                f.SetValue(copy, Serialized(f) || t.IsValueType ? CopyValue(f.GetValue(v), map) : f.GetValue(copy));
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type argument is discarded, so nothing adds the required component here, unlike
        /// Unity, which adds it when the component carrying this attribute is added.
        /// </summary>
        public RequireComponent(Type t) { }
    }
}
