// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (states with clips): a state that plays a clip, named as it,
// for the clip's length, as the host gives it.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class RuntimeAnimatorController
    {
        /// <summary>A state of the clip's name playing the clip, which goes on to <paramref name="next"/> once it has played (none: it stays).</summary>
        public void AddState(AnimationClip clip, string next = null)
        {
            AddState(clip.name, clip.length, next);
            animationClips = new List<AnimationClip>(animationClips) { clip }.ToArray();
        }
    }
}
