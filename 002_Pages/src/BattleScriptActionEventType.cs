/// <summary>
/// Script action event codes. WaveBattleEnd is -1, None is 0 and BulletHit is 1. Enemy events take
/// 10000 to 10009, and the custom enemy events take 19000 to 19010.
/// </summary>
public enum BattleScriptActionEventType
{
	WaveBattleEnd = -1,
	None,
	BulletHit,
	EnemyEvent = 10000,
	EnemyAppearDemoStart = 10001,
	EnemyAppearDemoEnd = 10002,
	EnemyDefeatDemoStart = 10003,
	EnemyDefeatDemoEnd = 10004,
	EnemyChanceTimeStart = 10005,
	EnemyChargeAttackChargeStart = 10006,
	EnemyChargeAttackChargeBreak = 10007,
	EnemyChargeAttackAttackStart = 10008,
	EnemyChargeAttackAttackEnd = 10009,
	EnemyEventCustom0 = 19000,
	EnemyEventCustom1 = 19001,
	EnemyEventCustom2 = 19002,
	EnemyEventCustom3 = 19003,
	EnemyEventCustom4 = 19004,
	EnemyEventCustom5 = 19005,
	EnemyEventCustom6 = 19006,
	EnemyEventCustom7 = 19007,
	EnemyEventCustom8 = 19008,
	EnemyEventCustom9 = 19009,
	EnemyEventCustom10 = 19010
}
