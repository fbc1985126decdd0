// Stand-in for Unity's UnityEngine.AnimatorOverrideController: overrides the clips of a controller.
using System;

namespace UnityEngine
{
    public partial class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly System.Collections.Generic.Dictionary<string, AnimationClip> m_Overrides = new System.Collections.Generic.Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>
        /// An unset name gives null in this stub, where Unity gives the original clip; GetOverrides
        /// pairs that null with each clip not overridden.
        /// </summary>
        public AnimationClip this[string name] { get { AnimationClip c; return m_Overrides.TryGetValue(name, out c) ? c : null; } set { m_Overrides[name] = value; } }
        public AnimationClip this[AnimationClip clip] { get { return this[clip.name]; } set { this[clip.name] = value; } }
        public int overridesCount { get { return runtimeAnimatorController != null ? runtimeAnimatorController.animationClips.Length : 0; } }
        public void GetOverrides(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            if (runtimeAnimatorController == null) return;
            foreach (var c in runtimeAnimatorController.animationClips) overrides.Add(new System.Collections.Generic.KeyValuePair<AnimationClip, AnimationClip>(c, this[c]));
        }
        public void ApplyOverrides(System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            foreach (var kv in overrides) this[kv.Key] = kv.Value;
        }
    }
}
