
/// <summary>
/// Opens the "skillDetail" table, with one shared instance through Singleton.
/// </summary>
public class SkilldetailTableAccessor : MsgPackTable.SkilldetailTableAccessorBase
{
	public static SkilldetailTableAccessor Instance { get { return Singleton<SkilldetailTableAccessor>.Instance; } }
	public SkilldetailTableAccessor()
		: base("skillDetail", false)
	{
	}
}
