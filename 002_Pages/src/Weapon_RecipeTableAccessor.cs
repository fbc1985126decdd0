/// <summary>
/// Accessor over the weapon_recipe table that also implements IsOpenAccessor and is reachable
/// through Singleton.
/// </summary>
public class Weapon_RecipeTableAccessor : MsgPackTable.Weapon_RecipeTableAccessorBase, IsOpenAccessor
{
	public static Weapon_RecipeTableAccessor Instance { get { return Singleton<Weapon_RecipeTableAccessor>.Instance; } }
	public Weapon_RecipeTableAccessor()
		: base("weapon_recipe", false)
	{
	}
}
