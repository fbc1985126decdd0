using System.Collections.Generic;
using MsgPackTable;

public class Advantage_CharaTableAccessor : Advantage_CharaTableAccessorBase
{
	/// <summary>
	/// Loads the "advantage_chara" table, not from Resources.
	/// </summary>
	public Advantage_CharaTableAccessor()
		: base("advantage_chara", false)
	{
	}

	/// <summary>
	/// The bonus characters of the quest on show (the briefing sets them, other windows read them),
	/// by the hash of the chara base id.
	/// </summary>
	public readonly Dictionary<uint, WebApi.Decoder.CommonAdvantageUnitType> map = new Dictionary<uint, WebApi.Decoder.CommonAdvantageUnitType>();

	public void setupQuestData(IEnumerable<WebApi.Decoder.CommonAdvantageUnitType> units)
	{
		map.Clear();
		if (units == null) return;
		foreach (var u in units)
		{
			if (u != null) map[StrId.cnv(u.UnitId)] = u;
		}
	}

	public void clearQuestData()
	{
		map.Clear();
	}
}
