// Stand-in for the Unity engine: JsonUtility (de)serializes the public and [SerializeField] fields of
// [Serializable] types, as the engine does; properties and dictionaries are not stored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            return ToNode(obj).ToJsonString();
        }

        /// <summary>An empty string parses into no object.</summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            return (T)FromNode(JsonNode.Parse(json), typeof(T));
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Object.Serialized(f) && Storable(f.FieldType)) yield return f;
        }

        static bool Storable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            // Arrays and lists whose elements are themselves arrays or lists are stored in this
            // stub; Unity's serializer skips such nested collections.
            if (t.IsArray) return Storable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Storable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static JsonNode ToNode(object v)
        {
            switch (v)
            {
                // A null field is written as JSON null in this stub; Unity stores no nulls and
                // writes an empty string, an empty array or a default instance instead.
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case IList l:
                    var arr = new JsonArray();
                    foreach (var x in l) arr.Add(ToNode(x));
                    return arr;
            }
            if (v.GetType().IsPrimitive) return JsonValue.Create(Convert.ToDecimal(v, CultureInfo.InvariantCulture));
            var o = new JsonObject();
            foreach (var f in Fields(v.GetType())) o[f.Name] = ToNode(f.GetValue(v));
            return o;
        }

        static object FromNode(JsonNode n, Type t)
        {
            if (t == typeof(string)) return n?.GetValue<string>();
            if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsEnum) return Enum.ToObject(t, n.GetValue<long>());
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t, CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                var src = n.AsArray();
                var a = Array.CreateInstance(t.GetElementType(), src.Count);
                for (int i = 0; i < src.Count; i++) a.SetValue(FromNode(src[i], t.GetElementType()), i);
                return a;
            }
            if (typeof(IList).IsAssignableFrom(t))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in n.AsArray()) l.Add(FromNode(x, t.GetGenericArguments()[0]));
                return l;
            }
            object obj = Object.CreateInstance(t);
            JsonObject jo = n.AsObject();
            foreach (var f in Fields(t))
                if (jo.TryGetPropertyValue(f.Name, out var fv)) f.SetValue(obj, FromNode(fv, f.FieldType));
            return obj;
        }
    }
}
