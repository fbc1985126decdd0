// Stand-in for Unity's UnityEngine.RuntimeAnimatorController: an animator controller asset. Its state machine holds the
// states the host or a test gives, each with its length and the state its exit-time transition goes on to; a state that
// plays a clip is named as the clip and lasts the clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];

        internal readonly Dictionary<int, KeyValuePair<float, int>> m_States = new Dictionary<int, KeyValuePair<float, int>>();

        /// <summary>A state of that length, which goes on to <paramref name="next"/> once it has played (none: it stays).</summary>
        public void AddState(string name, float length, string next = null)
        {
            m_States[Animator.StringToHash(name)] = new KeyValuePair<float, int>(length, next == null ? 0 : Animator.StringToHash(next));
        }

        /// <summary>A state of the clip's name playing the clip, which goes on to <paramref name="next"/> once it has played (none: it stays).</summary>
        public void AddState(AnimationClip clip, string next = null)
        {
            AddState(clip.name, clip.length, next);
            animationClips = new List<AnimationClip>(animationClips) { clip }.ToArray();
        }
    }
}
