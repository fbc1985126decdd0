// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.BlurOptimized: keeps its settings; nothing is drawn.
namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : PostEffectsBase
    {
        public int downsample = 1;
        public float blurSize = 3.0f;
        public int blurIterations = 2;
    }
}
