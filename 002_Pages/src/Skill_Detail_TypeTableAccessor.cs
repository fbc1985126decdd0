
/// <summary>
/// Binds the generated table reader to the "skill_detail_type" table.
/// </summary>
public class Skill_Detail_TypeTableAccessor : MsgPackTable.Skill_Detail_TypeTableAccessorBase
{
	public Skill_Detail_TypeTableAccessor()
		: base("skill_detail_type", false)
	{
	}
}
