// Stand-in for NaughtyAttributes' NaughtyAttributes.MinMaxSliderAttribute: an inspector marker, which a player build ignores.
namespace NaughtyAttributes
{
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property | System.AttributeTargets.Method)]
    public class MinMaxSliderAttribute : System.Attribute
    {
        public MinMaxSliderAttribute(float min, float max) { }
    }
}
