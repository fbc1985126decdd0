
public class SkilldetailTableAccessor : MsgPackTable.SkilldetailTableAccessorBase
{
	/// <summary>
	/// Binds the fixed table name "skillDetail".
	/// </summary>
	public SkilldetailTableAccessor()
		: base("skillDetail", false)
	{
	}
}
