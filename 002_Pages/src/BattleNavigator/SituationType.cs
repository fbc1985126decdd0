/*
 * Navigator situation codes. Apart from None (0), the values sit in numbered blocks: 1001xx for
 * quest start, 1002xx for clears, 1003xx for HP thresholds, 1004xx for quest time, 1005xx for
 * appearances, 1006xx for defeats, then 100700 and 100800.
 */
namespace BattleNavigator
{
	public enum SituationType
	{
		None,
		StartQuest = 100100,
		StartQuestWave = 100101,
		AreaClear = 100200,
		StageClear = 100201,
		HP50PercentLess = 100300,
		HP25PercentLess = 100301,
		/// <summary>
		/// QuestTime members run from 100401 to 100407, and no member has the value 100400.
		/// </summary>
		QuestTime001 = 100401,
		QuestTime002 = 100402,
		QuestTime003 = 100403,
		QuestTime004 = 100404,
		QuestTime005 = 100405,
		QuestTime006 = 100406,
		QuestTime007 = 100407,
		RareEnemyAppearance = 100500,
		MiddleBossAppearance = 100501,
		LargeBossAppearance = 100502,
		SpecialBossAppearance = 100503,
		DefeatedTarget = 100600,
		DefeatedAll = 100601,
		DefeatedTargetParts = 100700,
		ChanceTimingBoss = 100800
	}
}
