// Stand-in for UnityEngine's GameObject and SendMessageOptions: components (AddComponent honours [RequireComponent]),
// GetComponent(s) in self/children/parents, SetActive with Awake/OnEnable/OnDisable, tag, layer, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0, DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> m_components = new List<Component>();
        [NonSerialized] internal bool m_activeSelf = true;
        [NonSerialized] internal bool m_template;   // a loaded prefab or a copy being built: no messages
        [NonSerialized] internal static GameObject s_adding;
        Transform m_transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            m_name = name;
            m_template = Prefab.s_building > 0;
            m_transform = (Transform)AddComponent(typeof(Transform));
            if (!m_template)
                Host.objects.Add(this);
            foreach (Type type in components)
                AddComponent(type);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy)
                Host.ActivityChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null)
                        AddComponent(t);
            Component c;
            GameObject previous = s_adding;
            s_adding = this;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
            }
            finally
            {
                s_adding = previous;
            }
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is Behaviour && !m_template && activeInHierarchy)
                Host.Activate((Behaviour)c);
            return c;
        }

        public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return m_components.FirstOrDefault(c => c.GetType().Name == type); }
        public Component[] GetComponents(Type type) { return m_components.Where(c => type.IsInstanceOfType(c)).ToArray(); }
        public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(m_components.OfType<T>());
        }

        // This object and its descendants, depth first; inactive ones only when asked.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                yield break;
            yield return this;
            foreach (Transform child in m_transform.m_children.ToArray())
                foreach (GameObject go in child.gameObject.Tree(includeInactive))
                    yield return go;
        }

        internal IEnumerable<GameObject> Ancestry(bool includeInactive)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                    yield return t.gameObject;
        }

        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return Tree(includeInactive).SelectMany(go => go.m_components).Where(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component GetComponentInParent(Type type) { return GetComponentsInParent(type, false).FirstOrDefault(); }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }

        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            return Ancestry(includeInactive).SelectMany(go => go.m_components).Where(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Deliver(new[] { this }, methodName, value, options);
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            Deliver(Tree(false).ToArray(), methodName, parameter, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Deliver(Ancestry(false).ToArray(), methodName, value, options);
        }

        void Deliver(GameObject[] targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets)
                foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToArray())
                    received |= Host.Call(b, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                    continue;
                if (name.Contains("/"))
                {
                    if (go.transform.parent == null && name.TrimStart('/').StartsWith(go.name + "/"))
                    {
                        Transform t = go.transform.Find(name.TrimStart('/').Substring(go.name.Length + 1));
                        if (t != null && t.gameObject.activeInHierarchy)
                            return t.gameObject;
                    }
                }
                else if (go.name == name)
                    return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.Where(go => !go.m_destroyed && go.activeInHierarchy && go.tag == tag).ToArray();
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }
}
