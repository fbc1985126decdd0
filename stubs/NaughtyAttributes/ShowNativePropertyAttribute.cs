// Stand-in for NaughtyAttributes' NaughtyAttributes.ShowNativePropertyAttribute: an inspector marker, which a player build ignores.
namespace NaughtyAttributes
{
    [System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property | System.AttributeTargets.Method)]
    public class ShowNativePropertyAttribute : System.Attribute
    {

    }
}
