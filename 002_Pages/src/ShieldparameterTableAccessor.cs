
/// <summary>
/// Binds the generated table reader to the "shieldParameter" table.
/// </summary>
public class ShieldparameterTableAccessor : global::MsgPackTable.ShieldparameterTableAccessorBase
{
	public ShieldparameterTableAccessor()
		: base("shieldParameter", false)
	{
	}
}
