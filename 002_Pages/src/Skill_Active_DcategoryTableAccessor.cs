
/// <summary>
/// Binds the generated table reader to the "skill_active_dcategory" table.
/// </summary>
public class Skill_Active_DcategoryTableAccessor : MsgPackTable.Skill_Active_DcategoryTableAccessorBase
{
	public Skill_Active_DcategoryTableAccessor()
		: base("skill_active_dcategory", false)
	{
	}
}
