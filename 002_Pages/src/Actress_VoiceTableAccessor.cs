using MsgPackTable;

public class Actress_VoiceTableAccessor : Actress_VoiceTableAccessorBase
{
	/// <summary>
	/// Loads the "actress_voice" table, not from Resources.
	/// </summary>
	public Actress_VoiceTableAccessor()
		: base("actress_voice", false)
	{
	}
}
