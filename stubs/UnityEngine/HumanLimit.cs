// Stand-in for Unity's UnityEngine.HumanLimit: muscle limits of a human bone.
namespace UnityEngine
{
    public partial struct HumanLimit
    {
        public bool useDefaultValues { get; set; }
    }
}
