using MsgPackTable;

public class DefinesTableAccessor : DefinesTableAccessorBase
{
	public static DefinesTableAccessor Instance { get { return Singleton<DefinesTableAccessor>.Instance; } }
	public static DefinesTableAccessor InstanceOrNull { get { return Singleton<DefinesTableAccessor>.InstanceOrNull; } }
	/// <summary>
	/// Loads the "defines" table, not from Resources.
	/// </summary>
	public DefinesTableAccessor()
		: base("defines", false)
	{
	}
}
