// Stand-in for Unity's UnityEngine.ContactPoint: a point of a collision.
namespace UnityEngine
{
    public partial struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider otherCollider { get; set; }
    }
}
