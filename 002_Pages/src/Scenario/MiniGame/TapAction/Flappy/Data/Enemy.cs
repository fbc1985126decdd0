/*
 * Asset that holds named enemy settings plus score, scroll and spacing values shared by all
 * enemies. getInfo returns the first entry with a matching name and throws
 * InvalidOperationException when no entry matches.
 */
using System.Linq;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy.Data
{
	/// <summary>
	/// 敵制御クラス
	/// </summary>
	[CreateAssetMenu(menuName = "Flappy/EnemyData")]
	public class Enemy : ScriptableObject
	{
		public enum Type
		{
			Single,
			Twin,
		}

		[System.Serializable]
		public class Info
		{
			public string name;
			public Type type;
			public float speed; // 上下移動速度
			public float range; // 上下移動の範囲
			public float height; // 配置位置の高さ
		}

		public uint score;
		public float scroll;
		public float space;

		public Info[] enemies;

		/// <summary>
		/// 指定した名前の情報を返す.
		/// </summary>
		public Info getInfo(string name)
		{
			return enemies.First(a => a.name == name);
		}
	}
}
