// Stand-in for Unity's UnityEngine.Experimental.Director.AnimationClipPlayable: a playable of one animation clip.
namespace UnityEngine.Experimental.Director
{
    public partial struct AnimationClipPlayable
    {
        internal PlayableHandle m_Handle;
        public static implicit operator PlayableHandle(AnimationClipPlayable playable) { return playable.m_Handle; }
    }
}
