/*
 * Asset for one pattern: an ordered list of names that ManagerBase.getName hands out one at a
 * time, plus one item entry.
 */
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy.Data
{
	/// <summary>
	/// パターンアセット
	/// </summary>
	[CreateAssetMenu(menuName = "Flappy/PatternData")]
	public class Pattern : ScriptableObject
	{
		[System.Serializable]
		public class Item
		{
			public string name;
			public int index;
		}

		public string[] line;

		public Item item;
	}
}
