/*
 * Asset that holds named item heights and the score an item is worth. getItemInfo returns the
 * first entry with that name and throws when no entry matches.
 */
using System.Linq;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy.Data
{
	/// <summary>
	/// ゲームアイテムデータ
	/// </summary>
	[CreateAssetMenu(menuName = "Flappy/ItemData")]
	public class Item : ScriptableObject
	{
		[System.Serializable]
		public class Info
		{
			public string name;
			public float height; // 配置位置の高さ
		}

		public uint score;

		public Info[] list;

		/// <summary>
		/// 名前からInfoを探す
		/// </summary>
		public Info getItemInfo(string name)
		{
			return list.First(a => a.name == name);
		}
	}
}
