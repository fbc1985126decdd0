using MsgPackTable;

public class Festa_FacilityTableAccessor : Festa_FacilityTableAccessorBase
{
	public static Festa_FacilityTableAccessor Instance { get { return Singleton<Festa_FacilityTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "festa_facility" table, not from Resources.
	/// </summary>
	public Festa_FacilityTableAccessor()
		: base("festa_facility", false)
	{
	}
}
