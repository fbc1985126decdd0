/*
 * Groups patterns and deals them in random order without repeats. lotteryPattern removes each
 * drawn pattern from a working copy and refills the copy from list once it is empty.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy.Data
{
	/// <summary>
	/// パターンをまとめたデータ
	/// </summary>
	[CreateAssetMenu(menuName = "Flappy/WaveData")]
	public class Wave : ScriptableObject
	{
		public Pattern[] list;

		private List<Pattern> patterns_ = new List<Pattern>();

		public void setup()
		{
			patterns_ = list.ToList();
		}

		public void reset()
		{
			patterns_.Clear();
			patterns_ = list.ToList();
		}

		/// <summary>
		/// パターン抽選
		/// </summary>
		public Pattern lotteryPattern()
		{
			// With three patterns, each is drawn once before any repeats, although the last
			// pattern of one round can match the first of the next.
			if(patterns_.Count == 0) // なかったら同じパターンが続くのでリセット.
			{
				patterns_ = list.ToList();
			}
			// Random.Range with integers excludes the upper bound, so the index always falls
			// inside the list.
			var rand = Random.Range(0, patterns_.Count);
			var pattern = patterns_[rand];
			patterns_.Remove(pattern);
			return pattern;
		}

		/// <summary>
		/// 管理しているパターンの総数を返す
		/// </summary>
		public int getTotalNum()
		{
			// Counts the names across all patterns, not the number of patterns.
			var sum = 0;
			for(int i = 0; i < list.Length; i++)
			{
				sum += list[i].line.Length;
			}
			return sum;
		}
	}
}
