public static partial class Collabo
{
	/// <summary>
	/// The barrier hit effects a collaborating unit brings instead of the default barrier, loaded
	/// through EffectManager; null for a unit without its own set. No table of this tree lists such
	/// a set, so every unit gets the default barrier.
	/// </summary>
	public static string[] hitBarrierEffectLoadRequest(UserData.Unit unit)
	{
		return null;
	}
}
