using MsgPackTable;

public class PlayershotextensionTableAccessor : PlayershotextensionTableAccessorBase
{
	/// <summary>
	/// Loads the "playershotextension" table, not from Resources.
	/// </summary>
	public PlayershotextensionTableAccessor()
		: base("playershotextension", false)
	{
	}
}
