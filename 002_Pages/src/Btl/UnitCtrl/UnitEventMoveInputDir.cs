/*
 * Move input direction for unit events: None (0), then four directions.
 */
namespace Btl.UnitCtrl
{
	public enum UnitEventMoveInputDir
	{
		None,
		Left,
		Right,
		Up,
		Down
	}
}
