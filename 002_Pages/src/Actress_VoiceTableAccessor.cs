using MsgPackTable;

public class Actress_VoiceTableAccessor : Actress_VoiceTableAccessorBase
{
	public static Actress_VoiceTableAccessor Instance { get { return Singleton<Actress_VoiceTableAccessor>.Instance; } }
	public static void create() { Singleton<Actress_VoiceTableAccessor>.create(); }
	/// <summary>
	/// Loads the "actress_voice" table, not from Resources.
	/// </summary>
	public Actress_VoiceTableAccessor()
		: base("actress_voice", false)
	{
	}
}
