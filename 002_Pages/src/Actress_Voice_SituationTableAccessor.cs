using MsgPackTable;

public class Actress_Voice_SituationTableAccessor : Actress_Voice_SituationTableAccessorBase
{
	public static Actress_Voice_SituationTableAccessor Instance { get { return Singleton<Actress_Voice_SituationTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "actress_voice_situation" table, not from Resources.
	/// </summary>
	public Actress_Voice_SituationTableAccessor()
		: base("actress_voice_situation", false)
	{
	}
}
