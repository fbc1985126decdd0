// Stand-in for Unity's UnityEngine.Collision: what a collision message carries.
namespace UnityEngine
{
    public partial class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }
}
