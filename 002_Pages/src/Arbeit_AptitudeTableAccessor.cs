using MsgPackTable;

public class Arbeit_AptitudeTableAccessor : Arbeit_AptitudeTableAccessorBase
{
	/// <summary>
	/// Loads the "arbeit_aptitude" table, not from Resources.
	/// </summary>
	public Arbeit_AptitudeTableAccessor()
		: base("arbeit_aptitude", false)
	{
	}
}
