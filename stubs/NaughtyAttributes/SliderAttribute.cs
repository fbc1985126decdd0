// Stand-in for NaughtyAttributes' NaughtyAttributes.SliderAttribute: an inspector marker, which a player build ignores.
namespace NaughtyAttributes
{
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property | System.AttributeTargets.Method)]
    public class SliderAttribute : System.Attribute
    {
        public SliderAttribute(float min, float max) { }
    }
}
