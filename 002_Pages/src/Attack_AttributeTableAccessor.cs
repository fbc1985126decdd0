using MsgPackTable;

public class Attack_AttributeTableAccessor : Attack_AttributeTableAccessorBase
{
	public static Attack_AttributeTableAccessor Instance { get { return Singleton<Attack_AttributeTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "attack_attribute" table, not from Resources.
	/// </summary>
	public Attack_AttributeTableAccessor()
		: base("attack_attribute", false)
	{
	}
}
