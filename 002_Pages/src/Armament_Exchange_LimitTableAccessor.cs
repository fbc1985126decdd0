using MsgPackTable;

public class Armament_Exchange_LimitTableAccessor : Armament_Exchange_LimitTableAccessorBase
{
	/// <summary>
	/// Loads the "armament_exchange_limit" table, not from Resources.
	/// </summary>
	public Armament_Exchange_LimitTableAccessor()
		: base("armament_exchange_limit", false)
	{
	}
}
