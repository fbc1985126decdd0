/// <summary>
/// Lock-on interest kinds valued 0 to 10; the HITPOINT, ATTRIBUTE_BEST and WEAPON_TYPE names alias
/// earlier members, WEIGHT_MIN is 9 and RANDOM is 10.
/// </summary>
public enum BattleLockonInterestType
{
	DIST_MIN,
	DIST_MAX,
	HPR_MIN,
	HPR_MAX,
	ATTR2ND_ST,
	ACTRESS,
	GEAR_TYPE,
	GEAR,
	DEFENSE,
	WEIGHT_MIN = 9,
	HITPOINT_MIN = HPR_MIN,
	HITPOINT_MAX = HPR_MAX,
	ATTRIBUTE_BEST = ATTR2ND_ST,
	WEAPON_TYPE = GEAR_TYPE,
	RANDOM = WEIGHT_MIN + 1
}
