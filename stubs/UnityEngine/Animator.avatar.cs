// Stand-in for Unity's UnityEngine.Animator (layer weights and clip info, used by the avatar): keeps each layer's
// weight; the clip of the state played is the controller's clip of that name, with its override.
namespace UnityEngine
{
    public partial class Animator
    {
        readonly System.Collections.Generic.Dictionary<int, float> m_LayerWeights = new System.Collections.Generic.Dictionary<int, float>();

        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { float w; return m_LayerWeights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f); }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var ctrl = runtimeAnimatorController;
            var over = ctrl as AnimatorOverrideController;
            var source = over != null ? over.runtimeAnimatorController : ctrl;
            if (source == null) return new AnimatorClipInfo[0];
            foreach (var c in source.animationClips) {
                if (c == null || StringToHash(c.name) != m_State) continue;
                var clip = (over != null ? over[c] : null) ?? c;
                return new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
            }
            return new AnimatorClipInfo[0];
        }

        // No transition is ever under way in the stand-in, so there is no next clip.
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
    }
}
