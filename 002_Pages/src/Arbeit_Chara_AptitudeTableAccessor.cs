using MsgPackTable;

public class Arbeit_Chara_AptitudeTableAccessor : Arbeit_Chara_AptitudeTableAccessorBase
{
	/// <summary>
	/// Loads the "arbeit_chara_aptitude" table, not from Resources.
	/// </summary>
	public Arbeit_Chara_AptitudeTableAccessor()
		: base("arbeit_chara_aptitude", false)
	{
	}
}
