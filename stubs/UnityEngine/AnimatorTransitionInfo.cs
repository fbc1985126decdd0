// Stand-in for Unity's UnityEngine.AnimatorTransitionInfo: the transition an Animator is in (never one here).
namespace UnityEngine
{
    public partial struct AnimatorTransitionInfo
    {
        public int fullPathHash { get { return 0; } }
    }
}
