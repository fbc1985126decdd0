/*
 * Serialized data for one action pattern: a judge, a persistence flag and an ordered list of
 * action names, all read through accessors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// セクション内の行動の組: 判定が通ると, アクションを順に実行する.
/// </summary>
[Serializable]
public class LogicActionPattern
{
	[Serializable]
	public class ActionParam
	{
		/// <summary>アクション名 (UnitManager.getUnitAction で引く).</summary>
		public string Action;
	}

	[SerializeField]
	private LogicJudge judge_ = new LogicJudge();

	// 実行中は他のセクションを判定しない.
	[SerializeField]
	private bool persistence_;

	[SerializeField]
	private List<ActionParam> actions_ = new List<ActionParam>();

	public LogicJudge Judge { get { return this.judge_; } }

	public bool Persistence { get { return this.persistence_; } }

	public int ActionCount { get { return this.actions_.Count; } }

	public ActionParam getAction(int index)
	{
		// The index must be in 0..ActionCount-1; the list indexer throws for any other value.
		return this.actions_[index];
	}
}
