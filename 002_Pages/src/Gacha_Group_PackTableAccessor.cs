using MsgPackTable;

public class Gacha_Group_PackTableAccessor : Gacha_Group_PackTableAccessorBase
{
	/// <summary>
	/// Loads the "gacha_group_pack" table, not from Resources.
	/// </summary>
	public Gacha_Group_PackTableAccessor()
		: base("gacha_group_pack", false)
	{
	}
}
