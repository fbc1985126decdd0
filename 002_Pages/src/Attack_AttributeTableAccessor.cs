using MsgPackTable;

public class Attack_AttributeTableAccessor : Attack_AttributeTableAccessorBase
{
	/// <summary>
	/// Loads the "attack_attribute" table, not from Resources.
	/// </summary>
	public Attack_AttributeTableAccessor()
		: base("attack_attribute", false)
	{
	}
}
