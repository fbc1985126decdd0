using MsgPackTable;

/// <summary>
/// The game's text: "system_message" rows give the text of each message id. Other sheets (a quiz's
/// own, for one) are read through MessageTable.
/// </summary>
public class MessageTableAccessor : System_MessageTableAccessorBase
{
	public static MessageTableAccessor Instance { get { return Singleton<MessageTableAccessor>.Instance; } }
	public static MessageTableAccessor InstanceOrNull { get { return Singleton<MessageTableAccessor>.InstanceOrNull; } }

	/// <summary>
	/// One message sheet by its table name; an unknown id gives an empty string.
	/// </summary>
	public class MessageTable : AccessorBase
	{
		public MessageTable(string tableName)
			: base(tableName, false)
		{
		}

		public string getMessage(string id)
		{
			return getJp(id);
		}
	}

	public MessageTableAccessor()
		: base("system_message", false)
	{
	}

	public string getMessage(string id)
	{
		return getJp(id);
	}

	/// <summary>
	/// Ends with one value once the rows can be read; the constructor has read them already.
	/// </summary>
	public UniRx.IObservable<UniRx.Unit> setupAsync()
	{
		return UniRx.Observable.ReturnUnit();
	}
}
