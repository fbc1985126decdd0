// Stand-in for Unity's UnityEngine.EventSystems.RaycastResult: one object hit by a pointer ray.
namespace UnityEngine.EventSystems
{
    public partial struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public int index;
        public int depth;
        public Vector2 screenPosition;

        public bool isValid
        {
            // Unity also requires the raycaster module to be set; here only gameObject counts.
            get { return gameObject != null; }
        }

        public void Clear()
        {
            gameObject = null;
            distance = 0f;
            index = 0;
            depth = 0;
            screenPosition = Vector2.zero;
        }
    }
}
