// Stand-in for Unity's UnityEngine.TrailRenderer (colour and width of the trail, kept as set).
namespace UnityEngine
{
    public partial class TrailRenderer
    {
        public Gradient colorGradient { get; set; } = new Gradient();
        public float widthMultiplier { get; set; } = 1f;
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();
    }
}
