/*
 * Data asset listing, for each time after a kill, the blasts to place as offsets and scales.
 */
using System;
using UnityEngine;

namespace Defense
{
	/// <summary>
	/// 撃破時の爆風の並び: 時間毎に置く爆風.
	/// </summary>
	[CreateAssetMenu(menuName = "Defense/BlastSequence")]
	public class BlastSequence : ScriptableObject
	{
		[Serializable]
		public class BlastDisp
		{
			// 撃破位置からの距離.
			public Vector2 position;
			public float scale = 1.0f;
		}

		[Serializable]
		public class Item
		{
			// 撃破からの秒数.
			public float time;
			public BlastDisp[] infos = new BlastDisp[0];
		}

		public Item[] items = new Item[0];
	}
}
