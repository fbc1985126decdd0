using MsgPackTable;

public class Equipment_RecipeTableAccessor : Equipment_RecipeTableAccessorBase, IsOpenAccessor
{
	public static Equipment_RecipeTableAccessor Instance { get { return Singleton<Equipment_RecipeTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "equipment_recipe" table, not from Resources.
	/// </summary>
	public Equipment_RecipeTableAccessor()
		: base("equipment_recipe", false)
	{
	}
}
