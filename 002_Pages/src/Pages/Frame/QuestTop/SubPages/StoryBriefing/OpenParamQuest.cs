/*
 * Builds briefing parameters for a quest section at the chosen difficulty. The CRC32 of the
 * section id picks the level id from the section table, and the CRC32 of that level id keys the
 * level table for the stage id and missions.
 */
namespace Pages.Frame.QuestTop.SubPages.StoryBriefing
{
	using System.Collections.Generic;
	using PMath;
	using WebApi.Decoder;

	/// <summary>
	/// 話数（セクション）から開く出撃前説明: the level of the chosen difficulty.
	/// </summary>
	public sealed class OpenParamQuest : OpenParam
	{
		public CommonQuestSectionType data;
		public Difficulty difficulty;
		public CommonQuestLevelType lvData;

		public static OpenParamQuest create(QuestType questType, CommonQuestSectionType secData, Difficulty difficulty)
		{
			var secHash = CRC32.compute(secData.SectionId, uint.MaxValue);
			var lvId = difficulty == Difficulty.Hard ? questType.SecTbl.getHard(secHash) : questType.SecTbl.getNormal(secHash);
			var lvHash = CRC32.compute(lvId, uint.MaxValue);
			// lvData comes from the server section data and may be null; the mission flags and the
			// play status both allow for that.
			var lvData = difficulty == Difficulty.Hard ? secData.Hard : secData.Normal;

			// Mission ids of 0 are empty slots; the cleared flags line up with the ids.
			var missions = new List<BattleStartSetting.Mission>();
			var ids = questType.LvTbl.getStageMission(lvHash);
			var msnTbl = Singleton<Stage_MissionTableAccessor>.Instance;
			for (var i = 0; i < ids.Length; ++i) {
				if (ids[i] == 0) continue;
				// A mission counts as cleared only when a flag exists at the same index i. For
				// example, ids {7, 0, 9} with flags {true, false, true} gives missions 7 and 9,
				// both cleared.
				missions.Add(new BattleStartSetting.Mission {
					idHash = ids[i],
					text = Configs.getMessageStr(msnTbl.getName(ids[i])),
					isCleard = lvData != null && lvData.Missions != null && i < lvData.Missions.Count && lvData.Missions[i],
				});
			}

			// No level data means PlayStatus.New, and a missing expire time becomes 0.
			return new OpenParamQuest {
				questType = questType,
				data = secData,
				difficulty = difficulty,
				lvData = lvData,
				stageId = questType.LvTbl.getQuestId(lvHash),
				chapTitle = Configs.getMessageStr(questType.ChapTbl.getName(questType.SecTbl.getChapterId(secHash))),
				secTitle = Configs.getMessageStr(questType.SecTbl.getName(secHash)),
				stageMission = missions.ToArray(),
				expireAt = secData.ExpireAt ?? 0,
				playStatus = lvData != null ? (PlayStatus)lvData.Status : PlayStatus.New,
				beforeScript = questType.SecTbl.getBeforeScriptId(secHash),
			};
		}
	}
}
