// Stand-in for Unity's UnityEngine.AnimatorClipInfo: a clip an Animator plays and its weight.
namespace UnityEngine
{
    public partial struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }
}
