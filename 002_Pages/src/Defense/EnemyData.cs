/*
 * Per-enemy settings asset, made from the Defense/EnemyData create menu. It holds stats, effect
 * names, curve data and a blast sequence, and has no logic of its own.
 */
using UnityEngine;

namespace Defense
{
	/// <summary>
	/// 敵の性能.
	/// </summary>
	[CreateAssetMenu(menuName = "Defense/EnemyData")]
	public class EnemyData : ScriptableObject
	{
		public string enemyId;
		public EnemyType type;
		public float hp = 1;
		public float speed = 10.0f;
		public int score = 100;
		// 分裂数. 負ならランダム.
		public int spawnCount;
		// 撃破してから消えるまでの秒数.
		public float debris;
		public string hitEffect;
		public string destroyEffect;
		public EnemyCurveData curveData;
		public BlastSequence blastSequence;
	}
}
