// Stand-in for NaughtyAttributes' NaughtyAttributes.BoxGroupAttribute: an inspector marker, which a player build ignores.
namespace NaughtyAttributes
{
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property | System.AttributeTargets.Method)]
    public class BoxGroupAttribute : System.Attribute
    {
        public BoxGroupAttribute(string name) { }
    }
}
