namespace Pages.Frame.QuestTop.SubPages.StoryBriefing.AreaHolder
{
	/// <summary>
	/// One area of the stage: its map icon and the attribute its enemies are weak to. Frontier
	/// stages may override the attribute through an enemy attribute set (the last area is the
	/// boss's).
	/// </summary>
	public sealed class ElemInfo
	{
		public readonly QuestType questType;
		public readonly OpenParam.PlayStatus playStatus;
		public readonly int areaNo;
		public readonly string iconName;
		public readonly float loadDelay;
		public readonly int lv;
		public readonly EnemyparameterTableAccessor.WeakAttr mapWeakAttr;

		/// <summary>-2: not selected.</summary>
		public int SelIdx { get; private set; }

		public ElemInfo(QuestType questType, OpenParam.PlayStatus playStatus, int areaNo, uint stageId, float loadDelay, uint areaEaId, uint bossEaId, int lv = -1)
		{
			this.questType = questType;
			this.playStatus = playStatus;
			this.areaNo = areaNo;
			this.loadDelay = loadDelay;
			this.lv = lv;
			SelIdx = -2;

			var areas = questType.StgTbl.get(stageId).areas;
			var area = areas[areaNo];
			iconName = Singleton<MapTableAccessor>.Instance.getIcon(area.map);
			var eaId = areaNo == areas.Count - 1 && bossEaId != 0 ? bossEaId : areaEaId;
			mapWeakAttr = eaId != 0
				? new EnemyparameterTableAccessor.WeakAttr(Singleton<EnemyattributesetTableAccessor>.Instance.getWeakAttr(eaId))
				: area.weakAttr;
		}

		public void selected(int selIdx)
		{
			SelIdx = selIdx;
		}
	}
}
