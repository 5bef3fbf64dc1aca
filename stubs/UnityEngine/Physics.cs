// Stand-in for UnityEngine's colliders: Collider and BoxCollider keep enabled, size and center and give world bounds
// (empty while the collider is disabled or its object inactive, as in Unity).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Bounds bounds => enabled && gameObject.activeInHierarchy ? WorldBounds() : new Bounds();
        internal virtual Bounds WorldBounds() => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds WorldBounds() => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }
}
