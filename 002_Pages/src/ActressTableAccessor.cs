using MsgPackTable;

public class ActressTableAccessor : ActressTableAccessorBase
{
	public static ActressTableAccessor Instance { get { return Singleton<ActressTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "actress" table, not from Resources.
	/// </summary>
	public ActressTableAccessor()
		: base("actress", false)
	{
	}

	/// <summary>
	/// The ex-actress id (voice and demo key) of the actress's first character in chara_base; 0 if she has none.
	/// </summary>
	public uint getDefaultExId(uint actressHash)
	{
		var cb = Chara_BaseTableAccessor.Instance;
		foreach (var key in cb.Keys)
		{
			if (cb.getActressId(key) == actressHash) return cb.getExActressId(key);
		}
		return 0;
	}
}
