using MsgPackTable;

public class Armament_SeriesTableAccessor : Armament_SeriesTableAccessorBase
{
	/// <summary>
	/// Loads the "armament_series" table, not from Resources.
	/// </summary>
	public Armament_SeriesTableAccessor()
		: base("armament_series", false)
	{
	}
}
