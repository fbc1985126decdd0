// Stand-in for Unity's UnityEngine.RuntimeAnimatorController: an animator controller asset.
using System;

namespace UnityEngine
{
    public partial class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];
    }
}
