
/// <summary>
/// Opens the "quality_growth_types" table through the generated base reader.
/// </summary>
public class Quality_Growth_TypesTableAccessor : global::MsgPackTable.Quality_Growth_TypesTableAccessorBase
{
	public Quality_Growth_TypesTableAccessor()
		: base("quality_growth_types", false)
	{
	}
}
