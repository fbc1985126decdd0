/*
 * Four enemy motion categories, each pairing Normal or Change with Common or Unique.
 */
namespace Btl.UnitCtrl.Enemy
{
	public enum MotionCategoryType
	{
		NormalCommon,
		NormalUnique,
		ChangeCommon,
		ChangeUnique
	}
}
