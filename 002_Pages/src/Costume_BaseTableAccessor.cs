using MsgPackTable;

public class Costume_BaseTableAccessor : Costume_BaseTableAccessorBase
{
	public static Costume_BaseTableAccessor Instance { get { return Singleton<Costume_BaseTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "costume_base" table, not from Resources.
	/// </summary>
	public Costume_BaseTableAccessor()
		: base("costume_base", false)
	{
	}
}
