// Stand-in for UnityEngine's Object and HideFlags: name, instance id, Unity's == (a destroyed object equals null),
// Destroy (at the end of the frame), DestroyImmediate, DontDestroyOnLoad, Instantiate (see Clone.cs), FindObject(s)OfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    public class Object
    {
        static int s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] readonly int m_id = ++s_nextId;
        [NonSerialized] internal string m_name = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_name; }
        internal virtual void SetName(string value) { m_name = value; }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_id; }

        public override int GetHashCode() { return m_id; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null)
                return false;
            return this == o;
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn)
                return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj)
                Host.DestroyLater(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
                Host.DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        // No level is ever unloaded here, so every object already survives a level load.
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) { return Clone.Instantiate(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone.Instantiate(original, parent); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Clone.Instantiate(original, null);
            Transform t = copy is GameObject ? ((GameObject)copy).transform : copy is Component ? ((Component)copy).transform : null;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        // Active objects of the running world only, as in Unity.
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                found.AddRange(go.m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c)));
            }
            return found.ToArray();
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }
}
