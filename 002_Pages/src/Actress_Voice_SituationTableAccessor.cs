using MsgPackTable;

public class Actress_Voice_SituationTableAccessor : Actress_Voice_SituationTableAccessorBase
{
	/// <summary>
	/// Loads the "actress_voice_situation" table, not from Resources.
	/// </summary>
	public Actress_Voice_SituationTableAccessor()
		: base("actress_voice_situation", false)
	{
	}
}
