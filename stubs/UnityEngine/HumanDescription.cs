// Stand-in for Unity's UnityEngine.HumanDescription: how a rig maps to the humanoid body.
namespace UnityEngine
{
    public partial struct HumanDescription
    {
        public HumanBone[] human { get; set; }
        public SkeletonBone[] skeleton { get; set; }
        public float upperArmTwist { get; set; }
        public float lowerArmTwist { get; set; }
        public float upperLegTwist { get; set; }
        public float lowerLegTwist { get; set; }
        public float armStretch { get; set; }
        public float legStretch { get; set; }
        public float feetSpacing { get; set; }
        public bool hasTranslationDoF { get; set; }
    }
}
