/*
 * Common enemy effect kinds; Max, valued 4, equals the number of members before it.
 */
namespace Btl.UnitCtrl.Enemy
{
	public enum CommonEffectType
	{
		Appear,
		Fatal,
		Destroy,
		Escape,
		Max
	}
}
