/*
 * Copies the condition's jump list at construction, so later edits to either list do not affect
 * the other.
 */
using System.Collections.Generic;

/// <summary>
/// セクションのジャンプ判定箱ごとの管理: 抽選の対象になる飛び先の一覧.
/// </summary>
public sealed class LogicMultiJumpCtrl
{
	public readonly List<LogicSectionMultiJumpCond.JumpItem> jumpItemList;

	public LogicMultiJumpCtrl(LogicSectionMultiJumpCond multiJumpCond)
	{
		this.jumpItemList = new List<LogicSectionMultiJumpCond.JumpItem>(multiJumpCond.jumpList);
	}
}
