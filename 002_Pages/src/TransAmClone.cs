/// <summary>
/// An after-image of a unit in its trans-am state, placed by TransAmCloneDischarger.
/// </summary>
public class TransAmClone
{
	/// <summary>
	/// How the after-image is drawn; cut demos give it as a table number.
	/// </summary>
	public enum EffectType
	{
		Add,
		Noize,
	}
}
