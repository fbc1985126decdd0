/// <summary>
/// Contract that looks up an Armament_SeriesTableAccessor.Series record by an unsigned integer id.
/// </summary>
public interface Armament_TableAccessor
{
	Armament_SeriesTableAccessor.Series getArmaSeries(uint id);
}
