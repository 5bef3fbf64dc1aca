// Stand-in for UnityEngine's colliders: Collider and BoxCollider keep enabled, size and center and give world bounds.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_enabled = true;
        public bool isTrigger;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }
    }
}
