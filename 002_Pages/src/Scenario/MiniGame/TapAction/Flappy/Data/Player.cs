/*
 * Tuning values that CharaCtrl reads for the player: start position, gravity, tap velocity, the
 * item count that triggers the huge state, and the number of passes per mode that ends it.
 */
using UnityEngine;

namespace Scenario.MiniGame.TapAction.Flappy.Data
{
	/// <summary>
	/// プレイヤー
	/// </summary>
	[CreateAssetMenu(menuName = "Flappy/PlayerData")]
	public class Player : ScriptableObject
	{
		public float hugeRising; // アイテムをとったときの上昇力.
		public Vector2 initPos = Vector2.zero; // プレイヤーの初期位置.
		public float gravity = -9.8f; // 重力の力.
		public float rising = 6f; // 上昇する力.
		public int releaseObsNum = 3; // エイプリルフールモードで巨大化を何回で解除するか.
		public int releaseEnemyNum = 5; // レースモードで巨大化を何回で解除するか.
		public int itemMax = 3; // アイテムをいくつとったら巨大化するか.
	}
}
