/*
 * Slidable directions: only up, only down, or both.
 */
namespace Sub.UI.PlaceableScrollHolder
{
	public enum SlidableDirectionType
	{
		OnlyUp,
		OnlyDown,
		BothUpDown
	}
}
