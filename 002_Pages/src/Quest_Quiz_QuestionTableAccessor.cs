
/// <summary>
/// Opens the "quest_quiz_question" table and exposes one shared instance through Singleton.
/// </summary>
public class Quest_Quiz_QuestionTableAccessor : global::MsgPackTable.Quest_Quiz_QuestionTableAccessorBase
{
	public static Quest_Quiz_QuestionTableAccessor Instance { get { return Singleton<Quest_Quiz_QuestionTableAccessor>.Instance; } }
	public Quest_Quiz_QuestionTableAccessor()
		: base("quest_quiz_question", false)
	{
	}
}
