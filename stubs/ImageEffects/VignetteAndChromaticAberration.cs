// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration: keeps its settings.
namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : PostEffectsBase
    {
        public float intensity = 0.036f;
        public float chromaticAberration = 0.2f;
    }
}
