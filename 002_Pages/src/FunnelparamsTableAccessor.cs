using MsgPackTable;

public class FunnelparamsTableAccessor : FunnelparamsTableAccessorBase
{
	/// <summary>
	/// Loads the "funnelparams" table, not from Resources.
	/// </summary>
	public FunnelparamsTableAccessor()
		: base("funnelparams", false)
	{
	}
}
