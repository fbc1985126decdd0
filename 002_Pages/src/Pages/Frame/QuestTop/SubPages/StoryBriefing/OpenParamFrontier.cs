/*
 * Builds briefing parameters for a frontier hex. It opens that map's hex table, reads the stage,
 * titles, support type, enemy attribute ids and before script from the hex's row, and disposes the
 * table afterwards.
 */
namespace Pages.Frame.QuestTop.SubPages.StoryBriefing
{
	using Pages.Frame.QuestTop.SubPages.FrontierMap;
	using Pages.Frame.QuestTop.SubPages.FrontierMap.March;

	/// <summary>
	/// 開拓マップのヘックスから開く出撃前説明: the hex table of the map names the stage.
	/// </summary>
	public sealed class OpenParamFrontier : OpenParam
	{
		public uint froId;
		public string mapId;
		public long hexIdIndex;
		public string hexId;
		public BuffData buff;
		public Data marchData;
		public Quest_LevelTableAccessor.SupportType supType;
		public uint areaEATblId;
		public uint bossEATblId;

		public static OpenParamFrontier create(QuestType questType, long? expireAt, string mapId, long hexIdIndex, BuffData buff, HexData.Status status, Data marchData)
		{
			var hexTbl = new Frontier_HexTableAccessor(mapId + "_hex");
			var hexId = hexTbl.getKeyFromHash((uint)hexIdIndex);	// the hex's row key, whose hash the index is
			// The finally block disposes the table whether building the parameters succeeds or
			// throws.
			try {
				// A null expireAt becomes 0, and any status except Clear is reported as Played,
				// never New. The chapter title comes from the map table's name, not from the hex
				// table.
				return new OpenParamFrontier {
					questType = questType,
					froId = Singleton<Frontier_MapTableAccessor>.Instance.getFrontierId(mapId),
					mapId = mapId,
					hexIdIndex = hexIdIndex,
					hexId = hexId,
					buff = buff,
					marchData = marchData,
					supType = (Quest_LevelTableAccessor.SupportType)hexTbl.getSupportType(hexId),
					areaEATblId = hexTbl.getZakoAttr(hexId),
					bossEATblId = hexTbl.getBossAttr(hexId),
					stageId = hexTbl.getQuestId(hexId),
					chapTitle = Configs.getMessageStr(Singleton<Frontier_MapTableAccessor>.Instance.getName(mapId)),
					secTitle = Configs.getMessageStr(hexTbl.getName(hexId)),
					stageMission = null,
					expireAt = expireAt ?? 0,
					playStatus = status == HexData.Status.Clear ? PlayStatus.Clear : PlayStatus.Played,
					beforeScript = hexTbl.getBeforeScriptId(hexId),
				};
			} finally {
				hexTbl.Dispose();
			}
		}
	}
}
