/*
 * Enemy common motion kinds from None (0) to Change (7), including Dead.
 */
namespace Btl.UnitCtrl.Enemy
{
	public enum CommonMotionType
	{
		None,
		Wait,
		Back,
		Front,
		Left,
		Right,
		Dead,
		Change
	}
}
