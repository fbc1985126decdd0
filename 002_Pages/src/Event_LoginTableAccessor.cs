using MsgPackTable;

public class Event_LoginTableAccessor : Event_LoginTableAccessorBase
{
	public static Event_LoginTableAccessor Instance { get { return Singleton<Event_LoginTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "event_login" table, not from Resources.
	/// </summary>
	public Event_LoginTableAccessor()
		: base("event_login", false)
	{
	}
}
