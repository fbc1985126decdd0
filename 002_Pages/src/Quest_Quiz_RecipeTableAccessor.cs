
/// <summary>
/// Opens the "quest_quiz_recipe" table, with one shared instance through Singleton.
/// </summary>
public class Quest_Quiz_RecipeTableAccessor : global::MsgPackTable.Quest_Quiz_RecipeTableAccessorBase
{
	public static Quest_Quiz_RecipeTableAccessor Instance { get { return Singleton<Quest_Quiz_RecipeTableAccessor>.Instance; } }
	public Quest_Quiz_RecipeTableAccessor()
		: base("quest_quiz_recipe", false)
	{
	}
}
