using System.Collections.Generic;
using MsgPackTable;
using UnityEngine;

/// <summary>
/// 会話 (コミュトーク). Holds the stage's talk conditions (the ctalk condition table the stage
/// names) and the talks of the current area that wait to be played.
/// </summary>
public class CommunicateTalk : MonoBehaviour
{
	private Ctalk_ConditionTableAccessorBase table_;
	private readonly List<string> areaTalks_ = new List<string>();
	private readonly Queue<string> queue_ = new Queue<string>();
	private string running_;

	/// <summary>会話を再生中か</summary>
	public bool IsRunning
	{
		get { return running_ != null; }
	}

	/// <summary>再生中または再生待ちの会話があるか</summary>
	public bool IsExitQueue
	{
		get { return IsRunning || queue_.Count > 0; }
	}

	/// <summary>ステージの会話条件テーブルを読む (空なら会話なし)</summary>
	public void setup(string conditionTable)
	{
		table_ = string.IsNullOrEmpty(conditionTable) ? null : new Ctalk_ConditionTableAccessorBase(conditionTable);
		clearArea();
	}

	/// <summary>area の会話を対象にする</summary>
	public void setupArea(int area)
	{
		clearArea();
		if (table_ == null)
		{
			return;
		}
		foreach (var key in table_.Keys)
		{
			if ((int)table_.getArea(key) == area)
			{
				areaTalks_.Add(key);
			}
		}
	}

	/// <summary>エリアの会話を全て止めて捨てる</summary>
	public void clearArea()
	{
		areaTalks_.Clear();
		queue_.Clear();
		running_ = null;
	}
}
