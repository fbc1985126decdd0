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
		/// <summary>抽選に使う判定の id. 0 は判定なし (いつでも通る).</summary>
		public int judgeId;
		/// <summary>抽選の重み. 0 は選ばれない.</summary>
		public int weight = 1;
		/// <summary>直前のセクションのラベルがこれのときだけ飛ぶ. 空は条件なし.</summary>
		public string prevLabel;
		/// <summary>このラウンドのときだけ飛ぶ. 0 は条件なし.</summary>
		public int round;
	}

	public JudgeItem[] judgeList = new JudgeItem[0];

	public JumpItem[] jumpList = new JumpItem[0];
}
