/// <summary>
/// Defines one area sync status, AreaBattleEnd, with the explicit value 100.
/// </summary>
public enum AreaSyncStatus
{
	AreaBattleEnd = 100
}
