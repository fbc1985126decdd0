// Stand-in for Unity's UnityEngine.SphereCollider: a sphere shape, kept.
namespace UnityEngine
{
    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }
}
