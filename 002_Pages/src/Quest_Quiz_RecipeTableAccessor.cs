
public class Quest_Quiz_RecipeTableAccessor : global::MsgPackTable.Quest_Quiz_RecipeTableAccessorBase
{
	/// <summary>
	/// Binds the fixed table name "quest_quiz_recipe".
	/// </summary>
	public Quest_Quiz_RecipeTableAccessor()
		: base("quest_quiz_recipe", false)
	{
	}
}
