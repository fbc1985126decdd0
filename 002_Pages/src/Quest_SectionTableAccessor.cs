
/// <summary>
/// Opens a section table whose name the caller passes through.
/// </summary>
public class Quest_SectionTableAccessor : global::MsgPackTable.Quest_SectionTableAccessorBase
{
	public Quest_SectionTableAccessor(string name)
		: base(name, false)
	{
	}
}
