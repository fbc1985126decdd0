using MsgPackTable;

public class Actress_Voice_Force_EventTableAccessor : Actress_Voice_Force_EventTableAccessorBase
{
	/// <summary>
	/// Loads the "actress_voice_force_event" table, not from Resources.
	/// </summary>
	public Actress_Voice_Force_EventTableAccessor()
		: base("actress_voice_force_event", false)
	{
	}
}
