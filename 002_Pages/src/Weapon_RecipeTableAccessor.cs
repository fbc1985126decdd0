public class Weapon_RecipeTableAccessor : MsgPackTable.Weapon_RecipeTableAccessorBase
{
	public Weapon_RecipeTableAccessor()
		: base("weapon_recipe", false)
	{
	}
}
