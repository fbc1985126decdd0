/// <summary>
/// Collaboration equipment: the leg equipment of a collaborating actress takes its own entries (dash sounds,
/// cut demo sounds) from lists indexed by that actress's collaboration id; the game's own equipment takes index 0.
/// </summary>
public static partial class Collabo
{
	public static int getLegListIndex(uint legEquipId)
	{
		uint actressId = Singleton<Equipment_BaseTableAccessor>.Instance.getActressId(legEquipId);
		return actressId == 0 ? 0 : (int)ActressTableAccessor.Instance.getCollaborationId(actressId);
	}

	public static int getLegListIndex(UserData.Unit unit)
	{
		var leg = unit?.Character?.LegEquip;
		return leg == null ? 0 : getLegListIndex(leg.Id);
	}
}
