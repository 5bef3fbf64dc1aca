// Stand-in for Unity's Instantiate and its serialization rules. A copy holds what Unity would serialize: public and
// [SerializeField] fields (not static, const, readonly or [NonSerialized]) of primitive, enum, string, value, Unity
// Object, array/List and [Serializable] class types; fields of the engine's own components are all copied.
// Copies of Objects inside the copied tree replace references to the originals; references outside are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Clone
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        // The fields Unity would serialize for a type, base classes included (Object, Component, Transform handled apart).
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (s_fields.TryGetValue(type, out fields))
                return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Namespace == "UnityEngine")
                        && Serializable(f.FieldType))
                        list.Add(f);
            return s_fields[type] = list.ToArray();
        }

        internal static bool Serializable(Type type)
        {
            if (type.IsArray)
                return type.GetArrayRank() == 1 && Serializable(type.GetElementType());
            // Nested lists and arrays of arrays pass this check through recursion, whereas Unity
            // does not serialize fields of those types.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || typeof(Object).IsAssignableFrom(type)
                || (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !type.IsGenericType
                    && !typeof(IDictionary).IsAssignableFrom(type));
        }

        internal static Object Instantiate(Object original)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (go == null)
            {
                var copy = (Object)CopyPlain(original, new Dictionary<object, object>());
                copy.m_name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject root;
            Prefab.s_building++;
            try
            {
                root = CopyTree(go, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                Prefab.s_building--;
            }
            root.m_name = go.name + "(Clone)";
            Prefab.GoLive(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.m_activeSelf = source.m_activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            foreach (Component c in source.m_components)
                if (!(c is Transform) && !c.m_destroyed)
                    map[c] = copy.m_components.FirstOrDefault(x => x.GetType() == c.GetType() && !map.ContainsValue(x)) ?? copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.m_children)
                if (!child.m_destroyed)
                    CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
        }

        static object CopyPlain(object source, Dictionary<object, object> map)
        {
            object copy = Create(source.GetType());
            CopyFields(source, copy, map);
            return copy;
        }

        internal static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map)
        {
            // A serializable struct is copied as a whole value, so an Object reference inside it
            // keeps pointing at the original, whereas Unity remaps such references to the copies.
            if (value == null || type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
                return value;
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (type.IsArray)
            {
                var source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CopyValue(source.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            if (value is IList)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, type.GetGenericArguments()[0], map));
                return copy;
            }
            return CopyPlain(value, map);
        }
    }
}
