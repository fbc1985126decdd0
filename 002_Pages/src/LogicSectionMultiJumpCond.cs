using System;
using UnityEngine;

/// <summary>
/// セクションのジャンプ判定箱: 判定 (id 付き) と, 判定が通ったときに抽選する飛び先.
/// </summary>
[Serializable]
public class LogicSectionMultiJumpCond
{
	[Serializable]
	public class JudgeItem
	{
		public int id;
		public LogicJudge judge = new LogicJudge();
	}

	[Serializable]
	public class JumpItem
	{
		/// <summary>飛び先のセクションのラベル.</summary>
		public string nextLabel;
		/// <summary>セクションに入ってから抽選を始める秒. -1 はセクションを出るときだけ.</summary>
		public float judgeStartTime = -1.0f;
	}

	public JudgeItem[] judgeList = new JudgeItem[0];

	public JumpItem[] jumpList = new JumpItem[0];
}
