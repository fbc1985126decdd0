
/// <summary>
/// Opens a chapter table whose name the caller passes through.
/// </summary>
public class Quest_ChapterTableAccessor : global::MsgPackTable.Quest_ChapterTableAccessorBase
{
	public Quest_ChapterTableAccessor(string name)
		: base(name, false)
	{
	}
}
