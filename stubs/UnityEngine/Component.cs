// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour: lookups forwarded to the GameObject,
// enabled with OnEnable/OnDisable, coroutines and Invoke (run by Host's frame loop), and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;

        protected Component()
        {
            m_gameObject = GameObject.s_adding;
        }

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject.transform;
        internal override string GetName() => m_gameObject.name;
        internal override void SetName(string value) => m_gameObject.name = value;
        /// <summary>
        /// Any tag string is compared as it stands here; Unity reports an error for a tag that is
        /// not defined in its tag list.
        /// </summary>
        public bool CompareTag(string tag) => m_gameObject.tag == tag;

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool m_awoken, m_started, m_enableSent;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (m_awoken && !m_destroyed && gameObject.activeInHierarchy)
                    Host.SetEnabled(this, value);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = Host.FindMethod(GetType(), methodName, value);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            return Host.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Host.StopCoroutines(this, c => c.m_method == methodName);
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Invocation { target = this, method = methodName, time = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName);
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs inside its caller) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal int m_frame;            // resumes in a later frame than this one
        internal float m_until;          // and not before this time
        internal bool m_endOfFrame;
        internal object m_waitFor;       // a Coroutine or AsyncOperation to finish first
        internal bool m_done;
    }
}
