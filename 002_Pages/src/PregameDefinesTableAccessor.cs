/// <summary>
/// Settings the title screens need before any download ("pregame_defines" from Resources).
/// </summary>
public class PregameDefinesTableAccessor : MsgPackTable.DefinesTableAccessorBase
{
	public PregameDefinesTableAccessor()
		: base("pregame_defines", true)
	{
	}

	public new string getString(string key)
	{
		return base.getString(key);
	}

	public new double getDouble(string key)
	{
		return base.getDouble(key);
	}
}
