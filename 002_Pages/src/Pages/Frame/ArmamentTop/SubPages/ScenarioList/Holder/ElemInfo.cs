/*
 * Holds the data for one scenario row. It is built from a ComuScenario record plus
 * Actress_Scenario table lookups. The constructor copies status, premise warning and lock reasons,
 * and resolves the required units: either one explicit target unit with its level, or every
 * character of the actress at the table's rarity. Status-based properties decide open, read and
 * new. The trust, character and level checks read UserStatus each time they are called, so they
 * follow current user data. Elem reads these properties on reset, and ScrollHolder orders rows by
 * sortPriority.
 */
using Common.PageLayout.BaseHolders;
using System.Collections.Generic;
using System.Linq;
using Sub.UI.FastScrollHolder;
using UserData;

namespace Pages.Frame.ArmamentTop.SubPages.ScenarioList.Holder
{
	public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
	{
		/// <summary>
		/// Every value below Lock counts as open in IsOpen.
		/// </summary>
		public enum Status
		{
			New = 1,
			AlreadyRead = 2,
			RewardDone = 3,
			Lock = 4
		}

		public enum LockReason
		{
			ShortScenario = 10,
			ShortQuest = 20,
			ShortUnit = 30,
			ShortUnitLevel = 40,
			ShortActressPoint = 50
		}

		public readonly uint id;
		public readonly float sortPriority;
		public readonly bool isActressScenario;

		public readonly string title;
		public readonly int chapNum;
		public readonly long requiredFanNumber;	// 開放に必要なパーセンテージ表記の"ぴったりおんな度"
		public readonly long requiredTrust;	// 開放に必要なおんなたらし度
		public readonly string requiredSections;
		public readonly bool isRequiredAnother;
		public readonly List<uint> requiredUnit;
		public readonly long requiredUnitLevel;
		public readonly string scenarioScriptName;
		public readonly uint[] rewardUids;
		public readonly int[] rewardCounts;
		public readonly List<LockReason> lockReason;
		public readonly string btnImage;

		private uint actId_;
		private Main.StaticParameters mParams_;

		public ElemInfo(Main.ComuScenario info, uint actId, Main.StaticParameters mParams)
		{
			var tCatalog = Singleton<CatalogTableAccessor>.Instance;
			var tActress = Singleton<Actress_ScenarioTableAccessor>.Instance;

			id = info.scenarioUId;
			// Group 1 marks a non-actress scenario. Any other group value sets isActressScenario.
			isActressScenario = 1 != tActress.getScenarioGroup(id);
			// The table index becomes the key ScrollHolder uses to order rows.
			sortPriority = tActress.getIndex(id);
			title = Configs.getMessageStr(tActress.getName(id));
			chapNum = (int)tActress.getScenarioNumber(id);
			scenarioScriptName = tActress.getActressScenarioScript(id);
			requiredFanNumber = tActress.getRequiredPoint(id);
			requiredTrust = tActress.getRequiredLovePoint(id);
			requiredSections = tActress.getRequiredSections(id);

			requiredUnit = new List<uint>();
			// A nonzero target unit means one specific character is required. isRequiredAnother is
			// set only in this branch.
			if (tActress.getTargetUnit(id) != 0u)
			{
				isRequiredAnother = true;
				requiredUnit.Add(tActress.getTargetUnit(id));
				requiredUnitLevel = (int)tActress.getTargetUnitLevel(id);
			}
			else
			{
				var rarity = tActress.getTargetActressRarity(id);
				var tChara = Singleton<Chara_BaseTableAccessor>.Instance;
				// Scans every Chara_Base key and keeps each one whose actress id equals actId and
				// whose catalog rarity equals the target rarity. This can yield zero, one or
				// several ids.
				foreach (var hashKey in tChara.HashKeys)
				{
					if (tChara.getActressId(hashKey) == actId
						&& tCatalog.get(hashKey).rarity == rarity)
					{
						requiredUnit.Add(hashKey);
					}
				}
				// キャラ指定がなかったらレベル判定しない
				if (requiredUnit.Count == 0)
				{
					// With an empty list, HasChara is false and Elem writes no character line.
					requiredUnitLevel = 0;
				}
				else
				{
					requiredUnitLevel = (int)tActress.getTargetActressLevel(id);
				}
			}

			rewardUids = tActress.getCatalogIds(id).toArray();
			// Counts are cast to int element by element, keeping the same order as rewardUids.
			rewardCounts = tActress.getCounts(id).Select(x => (int)x).ToArray();

			stat_ = info.status;
			isPremiseWarning_ = info.premiseWarning;
			lockReason = info.lockReason;
			btnImage = tActress.getButton(id);

			actId_ = actId;
			mParams_ = mParams;
		}

		public Status Stat { get { return stat_; } }

		private Status stat_;
		private bool isPremiseWarning_;

		public override string SpriteName { get { return btnImage; } }
		public override uint CatId { get { return 0; } }

		public bool IsOpen { get { return stat_ < Status.Lock; } }
		public bool IsRead { get { return stat_ == Status.AlreadyRead || stat_ == Status.RewardDone; } }
		/// <summary>
		/// A premise warning marks the row NEW even when its status is AlreadyRead or RewardDone.
		/// </summary>
		public bool IsNew { get { return stat_ == Status.New || IsPremiseWarning; } }
		public bool IsPremiseWarning { get { return IsOpen && isPremiseWarning_; } }
		public bool IsProgressShortage { get { return Status.Lock == stat_; } }
		/// <summary>
		/// The stage lock applies only when requiredSections is non-empty and appears in
		/// mParams_.NotProgress.
		/// </summary>
		public bool IsScenarioLockStage { get { return !string.IsNullOrEmpty(requiredSections) && mParams_.NotProgress.Contains(requiredSections); } }

		public bool IsEnoughTrustOrFan
		{
			get
			{
				Actress actress;
				UserStatus.Instance.actressList.TryGetValue(actId_, out actress);
				// An actress missing from the user's list gives false. Otherwise meeting either
				// threshold is enough: for example, AP 50 against 40 required passes even if LP is
				// short.
				return actress != null && (actress.AP >= requiredFanNumber || actress.LP >= requiredTrust);
			}
		}
		public bool CanRead { get { return IsOpen || IsRead || IsPremiseWarning; } }

		public bool HasChara
		{
			get
			{
				// True if the user owns any of the required ids, and false for an empty list.
				return requiredUnit.Any(x => UserStatus.Instance.characterList.ContainsKey(x));
			}
		}

		public bool IsEnoughCharaLv
		{
			get
			{
				List<Chara> charaList = getRequiredChara();
				if(charaList.Count > 0)
				{
					// Sorting by level in descending order puts the highest level first. For
					// example, levels 3 and 7 compare 7 with requiredUnitLevel.
					charaList.Sort((Chara x, Chara y) => (y.LvData.Lv - x.LvData.Lv));

					if(charaList[0].LvData.Lv >= requiredUnitLevel)
					{
						return true;
					}
					else
					{
						return false;
					}
				}

				// No owned required character means the level is never enough.
				return false;
			}
		}

		public List<Chara> getRequiredChara()
		{
			var charaList = new List<Chara>();

			var requireUnits = StrId.cnv(requiredUnit);
			for (int i = 0; i < requireUnits.Length; ++i)
			{
				var uid = requireUnits[i];

				// Collects the values of every characterList entry whose key equals the converted
				// id, keeping the order of requiredUnit.
				charaList.AddRange(UserStatus.Instance.characterList.Where(x => x.Key == uid).Select(x => x.Value));
			}
			return charaList;
		}

		public string[] getQuestStageName()
		{
			var message = Singleton<MessageTableAccessor>.Instance;
			var partTable = Singleton<Story_Quest_PartTableAccessor>.Instance;
			var chapTable = Singleton<Story_Quest_ChapterTableAccessor>.Instance;
			var sectionTable = Singleton<Story_Quest_SectionTableAccessor>.Instance;

			// The section id leads to its part and chapter. All three names are then looked up in
			// the message table.
			var partId = sectionTable.getPartId(requiredSections);
			var chapId = sectionTable.getChapterId(requiredSections);

			var partName = message.getMessage(partTable.getName(partId));
			var chapName = message.getMessage(chapTable.getName(chapId));
			var sectionName = message.getMessage(sectionTable.getName(requiredSections));
			return new string[] { partName, chapName, sectionName };
		}

		public void forceNew()
		{
			// Overrides the stored status. IsNew, IsOpen and CanRead then become true regardless
			// of the original status.
			stat_ = Status.New;
		}
	}
}
