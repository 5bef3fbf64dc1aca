// Stand-in for UnityEngine's Object and HideFlags: name, instance id, Unity's == (a destroyed object equals null),
// Destroy (at the end of the frame), DontDestroyOnLoad, Instantiate (see Clone.cs), FindObject(s)OfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Ties every Object's equality and truth test to m_destroyed, which Host sets only when it
    /// actually destroys the object. A reference therefore turns null-like when its queued destroy
    /// runs at the end of RunFrame, not when Destroy is called.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0, DontSave = 52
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

        internal virtual string GetName() => m_name;
        internal virtual void SetName(string value) { m_name = value; }

        public HideFlags hideFlags { get; set; }


        public override int GetHashCode() => m_id;

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null)
                return false;
            return this == o;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => (object)o == null || o.m_destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn)
                return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj)
                Host.DestroyLater(obj, t);
        }

        // No level is ever unloaded here, so every object already survives a level load.
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) => Clone.Instantiate(original);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Instantiate(original);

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

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
    }
}
