using MsgPackTable;

public class Chara_PreferenceTableAccessor : Chara_PreferenceTableAccessorBase
{
	public static Chara_PreferenceTableAccessor Instance { get { return Singleton<Chara_PreferenceTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "chara_preference" table, not from Resources.
	/// </summary>
	public Chara_PreferenceTableAccessor()
		: base("chara_preference", false)
	{
	}
}
