/*
 * Asset that holds named obstacle heights plus score, scroll, gap and spacing values. getHeight
 * looks up a name in the private list and throws InvalidOperationException when no entry matches.
 */
using System.Linq;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy.Data
{
	/// <summary>
	/// 障害物データ
	/// </summary>
	[CreateAssetMenu(menuName = "Flappy/ObstacleData")]
	public class Obstacle : ScriptableObject
	{
		[System.Serializable]
		public class Info
		{
			public string name;
			public float height; // 配置位置の高さ
		}

		[SerializeField]
		private Info[] list_;

        public uint score; // スコア.

		public float scroll; // スクロール速度.

        public float gap = 1; // 配置間隔.

		public float space = 6; // 障害物と敵の間隔

		public float getHeight(string name)
		{
			return list_.First(a => a.name == name).height;
		}
	}
}
