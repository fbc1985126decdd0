using MsgPackTable;

public class Armament_SeriesTableAccessor : Armament_SeriesTableAccessorBase
{
	/// <summary>
	/// A series as a number: None for no series, else the row's place in the series table plus 1.
	/// </summary>
	public enum Series
	{
		None = 0,
	}

	public static Series getSeries(uint seriesId)
	{
		var index = System.Array.IndexOf(Singleton<Armament_SeriesTableAccessor>.Instance.HashKeys, seriesId);
		return seriesId == 0 || index < 0 ? Series.None : (Series)(index + 1);
	}

	/// <summary>
	/// Loads the "armament_series" table, not from Resources.
	/// </summary>
	public Armament_SeriesTableAccessor()
		: base("armament_series", false)
	{
	}
}
