using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敵演出. One row of the enemy_effect_parameter table: the effect models played together, each
/// with its scale and start delay, and the sounds played with them.
/// </summary>
public class EnemyEffect
{
	public List<string> modelIds = new List<string>();
	public List<float> scales = new List<float>();
	public List<float> delays = new List<float>();
	public List<string> soundIds = new List<string>();
	/// <summary>エフェクトのプール数.</summary>
	public int cache;

	/// <summary>
	/// index 番目のモデルの拡縮. A missing effect or scale, or a scale of 0, plays at size 1.
	/// </summary>
	public static Vector3 getScaleSafe(EnemyEffect effect, int index)
	{
		if (effect == null || index < 0 || effect.scales.Count <= index || effect.scales[index] == 0f)
		{
			return Vector3.one;
		}
		return Vector3.one * effect.scales[index];
	}
}
