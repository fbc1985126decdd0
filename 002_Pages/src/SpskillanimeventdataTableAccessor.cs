
/// <summary>
/// Binds the generated table reader to the "spskillAnimeventdata" table.
/// </summary>
public class SpskillanimeventdataTableAccessor : MsgPackTable.SpskillanimeventdataTableAccessorBase
{
	public SpskillanimeventdataTableAccessor()
		: base("spskillAnimeventdata", false)
	{ }
}
