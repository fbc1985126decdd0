/*
 * Three-state enemy alpha setting, where None (0) is separate from Disable and Enable.
 */
namespace Btl.UnitCtrl.Enemy
{
	public enum AlphaSetting
	{
		None,
		Disable,
		Enable
	}
}
