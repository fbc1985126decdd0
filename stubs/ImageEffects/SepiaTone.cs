// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.SepiaTone: a camera effect switched on and off.
namespace UnityStandardAssets.ImageEffects
{
    public class SepiaTone : PostEffectsBase
    {
    }
}
