// Stand-in for UnityEngine's GameObject and SendMessageOptions: components (AddComponent honours [RequireComponent]),
// GetComponent(s) in self/children, SetActive with Awake/OnEnable/OnDisable, tag, layer, FindGameObjectsWithTag,
// SendMessage.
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

        public GameObject(string name)
        {
            m_name = name;
            m_template = Prefab.s_building > 0;
            m_transform = (Transform)AddComponent(typeof(Transform));
            if (!m_template)
                Host.objects.Add(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag in this stub, whereas Unity raises an error when a tag
        /// that is not defined in its tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here; Unity rejects layers outside the range 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
                return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy)
                Host.ActivityChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1 })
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

        static Component[] Of(IEnumerable<GameObject> objects, Type type) => objects.SelectMany(go => go.m_components).Where(type.IsInstanceOfType).ToArray();

        public Component GetComponent(Type type) => m_components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => m_components.OfType<T>().ToArray();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Of(Tree(includeInactive), type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Deliver(new[] { this }, methodName, value, options);
        }

        // Every MonoBehaviour of the active targets, disabled ones too, as in Unity.
        static void Deliver(GameObject[] targets, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in targets.Where(g => g.activeInHierarchy))
                foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().ToArray())
                    received |= Host.Call(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A tag that is not defined just finds nothing in this stub, unlike Unity, which throws
        /// for a tag missing from its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(go => !go.m_destroyed && go.activeInHierarchy && go.tag == tag).ToArray();
    }
}
