/*
 * Wraps a serialized list of judge decisions and exposes it read-only through a count, an indexer,
 * an array copy and enumeration, so callers walk the decisions in stored order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 判定の並び: 先頭から Priority (And/Or) で結んで評価する (LogicCtrl.CheckJudgeParams).
/// </summary>
[Serializable]
public class LogicJudge : IEnumerable<LogicJudgeDecision>
{
	[SerializeField]
	private List<LogicJudgeDecision> decisions_ = new List<LogicJudgeDecision>();

	public int Count { get { return this.decisions_.Count; } }

	public LogicJudgeDecision this[int index] { get { return this.decisions_[index]; } }

	public LogicJudgeDecision[] toArray()
	{
		// Returns a new array on each call, so changing it leaves the stored list as it is.
		return this.decisions_.ToArray();
	}

	public IEnumerator<LogicJudgeDecision> GetEnumerator()
	{
		return this.decisions_.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}
}
