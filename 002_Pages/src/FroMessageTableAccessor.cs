using System.Collections.Generic;

/// <summary>
/// Frontier texts: each map names its own message sheet (Frontier_MapTableAccessor.getMsgTableName);
/// a sheet is read on first use and kept.
/// </summary>
public class FroMessageTableAccessor
{
	public static FroMessageTableAccessor Instance { get { return Singleton<FroMessageTableAccessor>.Instance; } }

	readonly Dictionary<string, MessageTableAccessor.MessageTable> sheets_ = new Dictionary<string, MessageTableAccessor.MessageTable>();

	public string getMessage(string id, uint mapHash)
	{
		var sheetName = Frontier_MapTableAccessor.Instance.getMsgTableName(mapHash);
		if (string.IsNullOrEmpty(sheetName))
		{
			return string.Empty;
		}
		MessageTableAccessor.MessageTable sheet;
		if (!sheets_.TryGetValue(sheetName, out sheet))
		{
			sheet = new MessageTableAccessor.MessageTable(sheetName);
			sheets_.Add(sheetName, sheet);
		}
		return sheet.getMessage(id);
	}
}
