using MsgPackTable;

public class Actress_Voice_Force_EventTableAccessor : Actress_Voice_Force_EventTableAccessorBase
{
	public static Actress_Voice_Force_EventTableAccessor Instance { get { return Singleton<Actress_Voice_Force_EventTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "actress_voice_force_event" table, not from Resources.
	/// </summary>
	public Actress_Voice_Force_EventTableAccessor()
		: base("actress_voice_force_event", false)
	{
	}
}
