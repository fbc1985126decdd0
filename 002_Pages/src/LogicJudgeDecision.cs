/*
 * Holds one judge decision whose arguments are stored as strings and read back by index as int,
 * float, bool or string. The first numeric read parses every argument once and keeps the results
 * in parallel nullable arrays, so an argument that is not a number reads as the caller's default.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// ロジックの判定一つ: 種類, 前の判定との結び (And/Or) と, 種類毎の引数 (文字列で持つ).
/// </summary>
[Serializable]
public class LogicJudgeDecision
{
	[SerializeField]
	private LogicJudgeType type_;

	[SerializeField]
	private LogicJudgePriority priority_;

	[SerializeField]
	private string[] typeParams_ = new string[0];

	/// <summary>
	/// Stays null until cache runs, then has one slot per argument, left null where the string did
	/// not parse.
	/// </summary>
	private float?[] floats_;
	private int?[] ints_;

	public LogicJudgeType Type { get { return this.type_; } }

	public LogicJudgePriority Priority { get { return this.priority_; } }

	/// <summary>
	/// 引数を数値にしておく (判定の度に解析しないため).
	/// </summary>
	public void cache()
	{
		int n = this.typeParams_.Length;
		this.floats_ = new float?[n];
		this.ints_ = new int?[n];
		for (int i = 0; i < n; ++i) {
			float f;
			if (float.TryParse(this.typeParams_[i], NumberStyles.Float, CultureInfo.InvariantCulture, out f)) {
				this.floats_[i] = f;
			}
			int v;
			// Parsed separately from the float, so "2.5" fills only the float slot while "3" fills
			// both.
			if (int.TryParse(this.typeParams_[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) {
				this.ints_[i] = v;
			}
		}
	}

	/// <summary>引数が無いか数でないときは defaultValue.</summary>
	public int GetTypeParamInt(int index, int defaultValue)
	{
		if (this.ints_ == null) {
			this.cache();
		}
		return (index < this.ints_.Length && this.ints_[index].HasValue) ? this.ints_[index].Value : defaultValue;
	}

	public float GetTypeParamFloat(int index, float defaultValue)
	{
		if (this.floats_ == null) {
			this.cache();
		}
		return (index < this.floats_.Length && this.floats_[index].HasValue) ? this.floats_[index].Value : defaultValue;
	}

	/// <summary>"true"/"false" のほか, 0 以外の数も真.</summary>
	public bool GetTypeParamBool(int index, bool defaultValue)
	{
		string s = this.GetTypeParamString(index);
		bool b;
		if (bool.TryParse(s, out b)) {
			return b;
		}
		// A string that is not a boolean falls through to the integer read, so "2" gives true and
		// "0" gives false; an unparsable string returns defaultValue through the 1/0 mapping.
		return (this.GetTypeParamInt(index, defaultValue ? 1 : 0) != 0);
	}

	/// <summary>引数が無いときは空文字.</summary>
	public string GetTypeParamString(int index)
	{
		return (index < this.typeParams_.Length) ? this.typeParams_[index] : string.Empty;
	}
}
