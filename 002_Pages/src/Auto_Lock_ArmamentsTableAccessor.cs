using MsgPackTable;

public class Auto_Lock_ArmamentsTableAccessor : Auto_Lock_ArmamentsTableAccessorBase
{
	public static Auto_Lock_ArmamentsTableAccessor Instance { get { return Singleton<Auto_Lock_ArmamentsTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "auto_lock_armaments" table, not from Resources.
	/// </summary>
	public Auto_Lock_ArmamentsTableAccessor()
		: base("auto_lock_armaments", false)
	{
	}
}
