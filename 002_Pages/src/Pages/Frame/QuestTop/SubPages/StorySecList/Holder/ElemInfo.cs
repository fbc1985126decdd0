/*
 * Turns one server section record plus a chosen difficulty into display values. The constructor
 * computes everything once, using the quest type's section, level and stage tables, so the fields
 * stay fixed. PlayStatus, SectionType and the start time then decide how Elem shows the row and
 * whether it can be tapped.
 */
using Common.PageLayout.BaseHolders;
using System.Linq;
using WebApi.Decoder;

namespace Pages.Frame.QuestTop.SubPages.StorySecList.Holder
{
	public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
	{
		public override uint CatId { get { return 0; } }

		/// <summary>
		/// The numeric values index Elem's per-status objects.
		/// </summary>
		public enum PlayStatus
		{
			New         = 0,
			Played      = 1,
			Clear       = 2,
			Complete    = 3,
			PriorNotice = 4
		}

		public enum SectionType
		{
			Battle		= 0,
			Scenario	= 1,
			SubGame		= 2,
		}

		#region variables
		public readonly	WebApi.Decoder.CommonQuestSectionType rawData;

		public readonly	uint		id;

		public readonly	QuestType	questType;

		public readonly	string		title;

		public readonly	string		desc;

		public readonly	int			recomLv;

		public readonly float		sortPriority;

		public readonly PlayStatus	playStatus;

		public readonly long		startAt;

		public readonly uint		scenarioId;

		public readonly Difficulty	difficulty;

		public readonly int			titleIndex;

		public readonly string		titleStr;

		/// <summary>
		/// Null for scenario sections.
		/// </summary>
		public readonly uint		[]rewardCatIds;

		public readonly bool		isRewardDetailEnable;

		private string				spriteName_;

		public override string		SpriteName { get { return spriteName_; } }

		/// <summary>
		/// Shares the banner name with SpriteName.
		/// </summary>
		public override string		SpriteABName { get { return spriteName_; } }

		public SectionType			SecType
		{
			get {
				// Having no scenario means a battle. Otherwise a Quiz marks the row as a sub-game,
				// and its absence marks it as a scenario.
				if (scenarioId == 0) {
					return SectionType.Battle;
				}

				if (scenarioId != 0 && rawData.Quiz == null) {
					return SectionType.Scenario;
				}

				if (scenarioId != 0 && rawData.Quiz != null) {
					return SectionType.SubGame;
				}

				return SectionType.Battle;
			}
		}
		#endregion

		#region constructors

		public ElemInfo(
			CommonQuestSectionType data,
			Difficulty difficulty
		) {
			rawData 	= data;
			id			= StrId.cnv(data.SectionId);
			questType	= QuestType.getFromIndex(data.QuestType);
			title		= Configs.getMessageStr(questType.SecTbl.getName(id));
			desc		= Configs.getMessageStr(questType.SecTbl.getDesc(id));
			sortPriority = questType.SecTbl.getSortPriority(id);
			this.difficulty = difficulty;
			titleIndex	= questType.SecTbl.getTitleIndex(id);
			titleStr	= questType.SecTbl.getTitleStr(id);
			// A missing start time becomes 0.
			startAt		= data.StartAt != null ? data.StartAt.Value : 0;
			scenarioId	= StrId.cnv(questType.SecTbl.getScenario(id));

			CommonQuestLevelType level;
			uint lvId;
			// Battle sections take the level for the chosen difficulty. An unknown difficulty logs
			// a warning and falls back to Normal. Scenario sections use the scenario level and
			// have no level id.
			if (scenarioId == 0) {
				switch (difficulty) {
					case Difficulty.Normal:
						level	= data.Normal;
						lvId	= StrId.cnv(questType.SecTbl.getNormal(id));
						break;

					case Difficulty.Hard:
						level	= data.Hard;
						lvId	= StrId.cnv(questType.SecTbl.getHard(id));
						break;

					default:
						Diagnostics.Error.warn("invalid difficulty:" + difficulty);
						level	= data.Normal;
						lvId	= StrId.cnv(questType.SecTbl.getNormal(id));
						break;
				}
			} else {
				level	= data.Scenario;
				lvId	= 0;
			}

			// Starts enabled. With a level id, only stage type 0 keeps it enabled, and a missing
			// stage line also keeps it enabled.
			isRewardDetailEnable = true;
			if (lvId != 0) {
				// When there is no level id, recomLv stays 0, which Elem shows with its none mark.
				recomLv = questType.LvTbl.getRecomLv(lvId);
				var stgLine = questType.StgTbl.get(StrId.cnv(questType.LvTbl.getQuestId(lvId)));
				if (null != stgLine) {
					isRewardDetailEnable = (0 == stgLine.stageType);
				}
			}

			// An unknown status logs a warning and is treated as Played.
			switch (level.Status) {
                case 0: playStatus = PlayStatus.New;         break;
                case 1: playStatus = PlayStatus.Played;      break;
                case 2: playStatus = PlayStatus.Clear;       break;
                case 3: playStatus = PlayStatus.Complete;    break;
                case 4: playStatus = PlayStatus.PriorNotice; break;
                default:
                    Diagnostics.Error.warn("invalid status:" + level.Status);
					playStatus = PlayStatus.Played;
                    break;
			}

			if (scenarioId == 0) {
				var rwdIDs = questType.LvTbl.getFirstRewardCatalogIds(lvId);
				rewardCatIds = rwdIDs.Select((uint i) => i).ToArray();
			} else {
				rewardCatIds = null;
			}

			var banner		= questType.SecTbl.getBanner(id);
			// An empty banner becomes null, so Elem skips loading it.
			spriteName_	= !string.IsNullOrEmpty(banner) ? banner : null;
		}
		#endregion

		#region properties

		public bool IsGotClearReward
		{
			// Clear and Complete both count as having received the clear reward.
			get { return playStatus == PlayStatus.Clear || playStatus == PlayStatus.Complete; }
		}

		public bool IsNotStart
		{
			get {
				// PriorNotice is always not started. New is not started only before startAt; for
				// example, with startAt 1000 and a clock of 900, this is true.
				return (
					playStatus ==  PlayStatus.PriorNotice ||
					(playStatus == PlayStatus.New && Timer.ServerClock.CurrentUTS < startAt)
				);
			}
		}
		#endregion
	}
}
