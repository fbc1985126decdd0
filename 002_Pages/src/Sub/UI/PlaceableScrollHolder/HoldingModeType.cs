/*
 * Scroll holder holding modes Select, Slide and NoChange, valued 0 to 2.
 */
namespace Sub.UI.PlaceableScrollHolder
{
	public enum HoldingModeType
	{
		Select,
		Slide,
		NoChange
	}
}
