/// <summary>
/// Per enemy type data.
/// </summary>
public static class EnemyTypeHelper
{
	/// <summary>
	/// No type names a common effect in this tree's tables, so every slot is empty and the
	/// callers play nothing.
	/// </summary>
	private static readonly string[] noEffects_g = new string[ (int)Btl.UnitCtrl.Enemy.CommonEffectType.Max ];

	/// <summary>
	/// The common effect ids of a type, indexed by CommonEffectType (appear, fatal, destroy,
	/// escape); an empty id means none.
	/// </summary>
	public static string[] getCmnEffects( EnemyParams.Type type )
	{
		return noEffects_g;
	}
}
