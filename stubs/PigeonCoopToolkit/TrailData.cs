// Stand-in for PigeonCoopToolkit's PigeonCoopToolkit.Effects.Trails.TrailData: a trail's settings.
namespace PigeonCoopToolkit.Effects.Trails
{
    [System.Serializable]
    public class TrailData
    {
        public float Lifetime = 1.0f;
    }
}
