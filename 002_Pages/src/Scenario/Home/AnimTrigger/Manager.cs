/*
 * setTrigger fires the trigger on every animator whose entry key matches and records a matching
 * ResetTrigger. reset runs every recorded reset and clears the list, so a trigger fired several
 * times is reset once for each firing.
 */
using System;
using UnityEngine;

namespace Scenario.Home.AnimTrigger
{
	/// <summary>
	/// ステージの置き物のアニメーション：スクリプトの setAnimTrigger がキーの Animator のトリガーを引き、
	/// プレイヤーを閉じると引いたトリガーを戻す.
	/// </summary>
	public class Manager : MonoBehaviourEx
	{
		[Serializable]
		private class Entry
		{
			public string key = null;
			public Animator animator = null;
		}

		[SerializeField]
		private Entry[] entries_ = null;

		private readonly System.Collections.Generic.List<Action> resets_ = new System.Collections.Generic.List<Action>();

		public void setTrigger(string key, string trigger)
		{
			foreach (var e in entries_ ?? new Entry[0])
			{
				if (e.key != key || null == e.animator) continue;
				var animator = e.animator;
				animator.SetTrigger(trigger);
				resets_.Add(() => animator.ResetTrigger(trigger));
			}
		}

		public void reset()
		{
			resets_.ForEach(r => r());
			resets_.Clear();
		}
	}
}
