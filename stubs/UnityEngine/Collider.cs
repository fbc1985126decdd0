// Stand-in for Unity's UnityEngine.Collider: a physics shape, kept (no physics runs).
namespace UnityEngine
{
    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        /// <summary>
        /// A zero-size box at the position here; Unity's encloses the collider's shape.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            var b = bounds;
            return Vector3.Max(b.min, Vector3.Min(b.max, position));
        }
    }
}
