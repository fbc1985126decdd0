/*
 * Serialized data for one logic section, read only through accessors: its action patterns, a
 * branch judge with true and false links, and a multi-jump condition that applies when the branch
 * type is Multi.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ロジックの一区切り: 行動パターンを実行し, 分岐判定で TrueLink / FalseLink へ進む.
/// </summary>
[Serializable]
public class LogicSection
{
	[Serializable]
	public class Link
	{
		[SerializeField]
		private int id_;

		/// <summary>飛び先のセクション番号 (LogicPerson.getSection の番号).</summary>
		public int Id { get { return this.id_; } }
	}

	[SerializeField]
	private string label_;

	// 前のセクションが進んでも判定を続ける.
	[SerializeField]
	private bool independent_;

	[SerializeField]
	private LogicSectionBranchType branchType_;

	[SerializeField]
	private LogicSectionJudgeContinueType judgeContinueType_;

	[SerializeField]
	private List<LogicActionPattern> patterns_ = new List<LogicActionPattern>();

	[SerializeField]
	private LogicJudge branchJudge_ = new LogicJudge();

	/// <summary>
	/// A Link that was never set keeps the default id 0.
	/// </summary>
	[SerializeField]
	private Link trueLink_ = new Link();

	[SerializeField]
	private Link falseLink_ = new Link();

	/// <summary>
	/// Initialized here, so a new section has a non-null condition whatever its branch type.
	/// </summary>
	[SerializeField]
	private LogicSectionMultiJumpCond multiJumpCond_ = new LogicSectionMultiJumpCond();

	public string Label { get { return this.label_; } }

	public bool Independent { get { return this.independent_; } }

	/// <summary>ジャンプ判定箱 (分岐の種類 Multi) を持つか.</summary>
	public bool HasJudgeBox { get { return this.branchType_ == LogicSectionBranchType.Multi; } }

	public LogicSectionJudgeContinueType JudgeContinueType { get { return this.judgeContinueType_; } }

	/// <summary>
	/// Returns the live list rather than a copy, so callers can change the stored patterns through
	/// it.
	/// </summary>
	public List<LogicActionPattern> Patterns { get { return this.patterns_; } }

	public int PatternCount { get { return this.patterns_.Count; } }

	public LogicActionPattern getPattern(int index)
	{
		return this.patterns_[index];
	}

	public LogicJudge BranchJudge { get { return this.branchJudge_; } }

	public Link TrueLink { get { return this.trueLink_; } }

	public Link FalseLink { get { return this.falseLink_; } }

	public LogicSectionMultiJumpCond MultiJumpCond { get { return this.multiJumpCond_; } }
}
