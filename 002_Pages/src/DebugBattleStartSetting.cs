/*
 * A BattleStartSetting subclass with two constructors that take the level and round offsets in the
 * order zakoLevel, bossLevel, zakoRound, bossRound and forward everything to the base. Neither
 * passes march params, so each resets the static march state to no march, and isPresetBattle ends
 * up false in both.
 */
using UnityEngine;
using WebApi.Decoder;

/// <summary>
/// 通常クエストバトルの開始に必要なParameterを保持するクラス
/// HomeでなくとろQuestから渡されてくる。
/// QuestTopデバッグページから開く場合には不要な値をDebugNmlQuestParamでオーバーライドして渡す。
/// </summary>
public class DebugBattleStartSetting : BattleStartSetting {
    /// <summary>
    /// Wraps sectionId and level in a QuestNmlInfo and calls the base constructor that takes
    /// separate values, whose parameter order already matches zakoLevel, bossLevel, zakoRound,
    /// bossRound.
    /// </summary>
    public DebugBattleStartSetting(bool isOnlineMode, bool isScenarioSkip, int questType, string sectionId, int level, int partyIndex, long? supporterId, string supporterName, string stageCode, int areaNo,
								   UserData.Unit[] playerSettings, int zakoLevel, int bossLevel, int zakoRound, int bossRound, UserData.User[] userInfos, Mission[] missions, string chapterName, string sectionName, Stage_Data_TableAccessor stageTable, int supportType = 2, int perfectNum = 0, int perfectChain = 0, int perfectMax = 5, bool isCleared = false) : base(isOnlineMode, isScenarioSkip, questType, new QuestNmlInfo(sectionId, level) , partyIndex, supporterId, supporterName, stageCode, areaNo,
                                                                                                                                                                                                                                                                             playerSettings, userInfos, missions, chapterName, sectionName, stageTable, supportType, zakoLevel, bossLevel, zakoRound, bossRound, perfectNum, perfectChain, perfectMax, isCleared)
    {
    }

    /// <summary>
    /// Takes any QuestInfo and packs the offsets into a levelOffset, reordering them to the level,
    /// round, level, round order its constructor takes.
    /// </summary>
    public DebugBattleStartSetting(bool isOnlineMode, bool isScenarioSkip, int questType, QuestInfo questInfo, int partyIndex, long? supporterId, string supporterName, string stageCode, int areaNo,
                                   UserData.Unit[] playerSettings, int zakoLevel, int bossLevel, int zakoRound, int bossRound, UserData.User[] userInfos, Mission[] missions, string chapterName, string sectionName, Stage_Data_TableAccessor stageTable,
                                   int supportType, PerfectInfo perfect, bool isCleared) : base(isOnlineMode, isScenarioSkip, questType, questInfo, partyIndex, supporterId, supporterName, stageCode, areaNo,
                                                                                                playerSettings, userInfos, missions, chapterName, sectionName, stageTable, supportType, new levelOffset(zakoLevel, zakoRound, bossLevel, bossRound), perfect, isCleared, false) {
    }
}
