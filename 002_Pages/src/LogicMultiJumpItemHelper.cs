using System.Collections.Generic;
using Container;
using PMath;

public static class LogicMultiJumpItemHelper
{
	/// <summary>
	/// The jump items of the judge judgeId whose label and round conditions the current state meets, added to workList.
	/// </summary>
	public static void findJumpTargets(List<LogicSectionMultiJumpCond.JumpItem> jumpItemList, string lastSectionLabel, int judgeId, int round, ref List<LogicMultiJumpItemWork> workList)
	{
		foreach (var item in jumpItemList) {
			if (item.judgeId != judgeId) {
				continue;
			}
			if (!string.IsNullOrEmpty(item.prevLabel) && item.prevLabel != lastSectionLabel) {
				continue;
			}
			if (item.round != 0 && item.round != round) {
				continue;
			}
			workList.Add(new LogicMultiJumpItemWork { jumpItem = item });
		}
	}

	/// <summary>
	/// One of targetList drawn by weight, or null when every weight is 0.
	/// </summary>
	public static LogicMultiJumpItemWork findJumpItem(List<LogicMultiJumpItemWork> targetList, Xorshift rand)
	{
		return ListHelper.findByWeightAndRandom(targetList, rand, (_item, _index) => _item.jumpItem.weight, null);
	}
}
