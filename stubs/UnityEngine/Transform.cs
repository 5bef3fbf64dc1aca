// Stand-in for UnityEngine's Transform: the parent/child tree (setting parent keeps the world position, rotation and
// scale), local and world position, rotation and scale, Find(path) and child enumeration.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        protected Transform() { }

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, position);
            return m_parent == null ? p : m_parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = m_parent == null ? position : m_parent.InverseTransformPoint(position);
            return Vector3.Scale(Quaternion.Inverse(m_localRotation) * (p - m_localPosition), Inverse(m_localScale));
        }

        static Vector3 Inverse(Vector3 s) => new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);

        public Transform parent
        {
            get => m_parent;
            set => SetParent(value, true);
        }


        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_parent)
                return;
            for (Transform t = parent; t != null; t = t.m_parent)
                if (t == this)
                    return;
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_parent != null)
                m_parent.m_children.Remove(this);
            m_parent = parent;
            if (parent != null)
                parent.m_children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                m_localScale = parent == null ? worldScale : Vector3.Scale(worldScale, Inverse(parent.lossyScale));
            }
            if (wasActive != gameObject.activeInHierarchy)
                Host.ActivityChanged(gameObject, !wasActive);
        }

        public int childCount => m_children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here; Unity
        /// throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => m_children[index];

        // "a/b/c": a child named a, its child b, then c; inactive children count too.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0)
                    continue;
                t = t.m_children.Find(c => c.name == part && !c.m_destroyed);
                if (t == null)
                    return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
    }
}
