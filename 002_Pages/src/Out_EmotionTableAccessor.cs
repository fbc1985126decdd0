using MsgPackTable;

public class Out_EmotionTableAccessor : Out_EmotionTableAccessorBase
{
	/// <summary>
	/// Loads the "out_emotion" table, not from Resources.
	/// </summary>
	public Out_EmotionTableAccessor()
		: base("out_emotion", false)
	{
	}
}
