// Stand-in for Unity's UnityEngine.SkeletonBone: a transform of a rig at rest.
namespace UnityEngine
{
    public partial struct SkeletonBone
    {
        public string name { get; set; }
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 scale { get; set; }
    }
}
