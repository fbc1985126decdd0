/// <summary>
/// Sync status codes declared out of value order. None shares 0 with NotReady, so the two names
/// compare equal.
/// </summary>
public enum SyncStatus
{
	NotReady,
	Ready = 3,
	Result = 90,
	PrepareStart = 100,
	SyncStart = 101,
	StartStage = 102,
	CollectResult = 103,
	PrepareEnd = 104,
	EndStage = 105,
	LoadFile = 500,
	LoadMap = 980,
	StartDemo = 1000,
	WaitBattle = 1020,
	WaitAction = 1200,
	ForceExit = 1210,
	ForceRetry = 1220,
	AreaResult = 1230,
	None = 0,
	QuestStart1 = 110,
	Barrier = 106
}
