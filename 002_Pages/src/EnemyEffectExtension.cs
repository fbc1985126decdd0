using System.Linq;

/// <summary>
/// Builds enemy effect data from the enemy_effect_parameter table.
/// </summary>
internal static class EnemyEffectExtension
{
	/// <summary>
	/// 演出IDから敵演出データを構築して返す (無ければ null).
	/// </summary>
	public static EnemyEffect convert(this Enemy_Effect_ParameterTableAccessor acc, string effectId)
	{
		if (!acc.containsKey(effectId))
		{
			return null;
		}
		var effect = new EnemyEffect();
		var models = acc.getModels(effectId);
		if (models != null) { effect.modelIds = models.ToList(); }
		var scales = acc.getScales(effectId);
		if (scales != null) { effect.scales = scales.ToList(); }
		var delays = acc.getDelays(effectId);
		if (delays != null) { effect.delays = delays.ToList(); }
		var sounds = acc.getSounds(effectId);
		if (sounds != null) { effect.soundIds = sounds.ToList(); }
		effect.cache = (int)acc.getCache(effectId);
		// Delays are read by model index, so a shorter list counts as no delay.
		while (effect.delays.Count < effect.modelIds.Count) { effect.delays.Add(0f); }
		return effect;
	}
}
