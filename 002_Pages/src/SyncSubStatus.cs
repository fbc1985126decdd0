/// <summary>
/// Sync sub-status values Game (0) and NotBattle (1).
/// </summary>
public enum SyncSubStatus
{
	Game,
	NotBattle
}
