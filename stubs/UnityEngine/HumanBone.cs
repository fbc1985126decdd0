// Stand-in for Unity's UnityEngine.HumanBone: maps a human bone name to a transform name.
namespace UnityEngine
{
    public partial struct HumanBone
    {
        public string boneName { get; set; }
        public string humanName { get; set; }
        public HumanLimit limit;
    }
}
