/*
 * A ScriptableObject asset holding one unit's ordered logic sections. Besides index access, it
 * walks the sections, their patterns and each pattern's actions in order to find action names.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユニットのロジック (AI) 一人分: セクションの並び. 0 番が入口.
/// </summary>
public class LogicPerson : ScriptableObject
{
	[SerializeField]
	private LogicPersonType type_;

	[SerializeField]
	private List<LogicSection> sections_ = new List<LogicSection>();

	public int SectionCount { get { return this.sections_.Count; } }

	public LogicSection getSection(int index)
	{
		return this.sections_[index];
	}

	/// <summary>
	/// 全セクションのパターンが使うアクション名, 最初に出た順に一つずつ.
	/// </summary>
	public List<string> GetAllActions()
	{
		var list = new List<string>();
		foreach (var section in this.sections_) {
			foreach (var pattern in section.Patterns) {
				for (int i = 0; i < pattern.ActionCount; ++i) {
					string action = pattern.getAction(i).Action;
					// The linear lookup keeps names in first-seen order; null or empty names are
					// skipped.
					if (!string.IsNullOrEmpty(action) && !list.Contains(action)) {
						list.Add(action);
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// 入口のセクションから最初に実行されるアクション名. 無ければ null.
	/// </summary>
	public string findFirstActionName()
	{
		// Scans every section, not only section 0: the first pattern with any action wins, even if
		// that action's name is null or empty.
		foreach (var section in this.sections_) {
			foreach (var pattern in section.Patterns) {
				if (0 < pattern.ActionCount) {
					return pattern.getAction(0).Action;
				}
			}
		}
		return null;
	}
}
