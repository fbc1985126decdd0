// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.NoiseAndScratches: a camera effect switched on and off.
namespace UnityStandardAssets.ImageEffects
{
    public class NoiseAndScratches : PostEffectsBase
    {
    }
}
