/// <summary>
/// Age bands with the features each may use (table age_limit).
/// </summary>
public class Age_LimitTableAccessor : MsgPackTable.Age_LimitTableAccessorBase
{
	public Age_LimitTableAccessor()
		: base("age_limit", false)
	{
	}
}
