/// <summary>
/// Wave data accessor opening whichever table file the caller names.
/// </summary>
public class Wave_DataTableAccessor : MsgPackTable.Wave_DataTableAccessorBase
{
	public Wave_DataTableAccessor(string fileName)
		: base(fileName, false)
	{
	}
}
