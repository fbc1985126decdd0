/*
 * Fills one scenario list row from its ElemInfo. It switches the NEW, locked and unlocked roots
 * and loads the button image. An unlocked row shows its title. A locked row gets a lock title and
 * a multi-line reason text, built in a StringBuilder with one line per unmet condition. The
 * conditions are checked in a fixed order: trust or fan points, then the required character or its
 * level, then the prerequisite story stage, then the previous scenario.
 */
using UI;
using UnityEngine;
using System.Text;
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;

namespace Pages.Frame.ArmamentTop.SubPages.ScenarioList.Holder
{
	[AddComponentMenu("Pages/Frame/ArmamentTop/SubPages/ScenarioList/Holder/Elem")]
	public sealed class Elem : Elem<ElemInfo>
	{
		[SerializeField]
		private GameObject isNewRoot_ = null;

		[SerializeField]
		private GameObject disableRoot_ = null;

		[SerializeField]
		private GameObject enableRoot_ = null;

		// ロックされているときの表示情報
		[SerializeField]
		private UITextEx condition_ = null;

		// 通常時の表示情報
		[SerializeField]
		private UITextEx title_ = null;

		// 通常時の未読バージョン
		[SerializeField]
		private UITextEx titleD_ = null;

		/// <summary>
		/// Both branches assign all three texts, so nothing set by an earlier reset stays visible
		/// on this row.
		/// </summary>
		public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);

			// Uses CanRead, not IsOpen, so a row with a premise warning is still shown as
			// readable.
			var isOpen = elemInfo.CanRead;
			//NEW表示
			isNewRoot_.SetActive(elemInfo.IsNew);
			disableRoot_.SetActive(!isOpen);
			enableRoot_.SetActive(isOpen);
			image_.load(elemInfo.btnImage, elemInfo.btnImage);
			if (!isOpen)
			{
				var message = Singleton<MessageTableAccessor>.InstanceOrNull;

				var sb = new StringBuilder();
				//おんなたらし度溜まっているか
				if (!elemInfo.IsEnoughTrustOrFan)
				{
					// The template gets four arguments in order: fan label, required fan number,
					// trust label, required trust. The line is skipped if either point total is
					// met.
					sb.AppendFormat(
						message.getMessage("P_ARMATOP_MSG_SCENALIST_LOCK_ACTRESSPOINT")
						, message.getMessage("P_ARMATOP_MSG_SCENALIST_REQUIRED_ACT_POINT"), elemInfo.requiredFanNumber
						, message.getMessage("P_ARMATOP_MSG_SCENALIST_REQUIRED_TRUST_POINT"), elemInfo.requiredTrust);
					sb.AppendLine();
				}
				//必要キャラが存在
				var hasChara = elemInfo.requiredUnit.Count != 0;
				if (hasChara)
				{
					var requiredCharaId = elemInfo.requiredUnit;
					var catalogTable = Singleton<CatalogTableAccessor>.InstanceOrNull;
					var baseTable = Singleton<Chara_BaseTableAccessor>.InstanceOrNull;
					//キャラは入手済み
					if (elemInfo.HasChara)
					{
						//キャラレベルが不足
						if (!elemInfo.IsEnoughCharaLv)
						{

							sb.AppendFormat(
								message.getMessage("P_ARMATOP_MSG_SCENALIST_LOCK_CHARA_LV")
								, message.getMessage(baseTable.getName(requiredCharaId[0])), catalogTable.get(requiredCharaId[0]).rarity
								, elemInfo.requiredUnitLevel);
							sb.AppendLine();
						}
					}
					else
					{
						//レベル指定がある場合はレベル表示を追記する。
						if (elemInfo.requiredUnitLevel > 1)
						{
							sb.AppendFormat(
								message.getMessage("P_ARMATOP_MSG_SCENALIST_LOCK_CHARA_LV")
								, message.getMessage(baseTable.getName(requiredCharaId[0])), catalogTable.get(requiredCharaId[0]).rarity
								, elemInfo.requiredUnitLevel);
						}
						else
						{
							sb.AppendFormat(
								message.getMessage("P_ARMATOP_MSG_SCENALIST_LOCK_NO_CHARA")
								, message.getMessage(baseTable.getName(requiredCharaId[0])), catalogTable.get(requiredCharaId[0]).rarity);
						}
						sb.AppendLine();
					}
				}
				//前提ストーリーのチェック
				if (elemInfo.IsScenarioLockStage)
				{
					// The array holds part, chapter and section names in that order, filling
					// format slots 0, 1 and 2.
					var stage = elemInfo.getQuestStageName();
					sb.AppendFormat(Configs.getMessageStr("P_ARMATOP_MSG_SCENALIST_LOCK_STAGE"), stage[0], stage[1], stage[2]);
					sb.AppendLine();
				}

				//前シナリオのチェック
				if (elemInfo.lockReason.Contains(ElemInfo.LockReason.ShortScenario))
				{
					var prevMissionId = string.Empty;
					var tab = Singleton<Actress_ScenarioTableAccessor>.Instance;
					var scenarioNum = tab.getScenarioNumber(elemInfo.id);
					var groupNum = tab.getScenarioGroup(elemInfo.id);
					var id = tab.getId(elemInfo.id);
					// The scenario's table id is split by the splitter message, and its first four
					// pieces are reused below to rebuild candidate ids.
					var actressId = id.Split(message.getMessage("P_ARMATOP_MSG_SCENALIST_MISSIONID_SPLITTER").ToCharArray());
					var format = message.getMessage("P_ARMATOP_MSG_SCENALIST_MISSIONID_FORMAT");
					// Tries counter values 0 to 98 and stops at the first existing id in the same
					// group whose scenario number is one less. For example, scenario number 3
					// looks for number 2.
					for (int i = 0; i < 99; i++)
					{
						var missionId = string.Format(format, actressId[0], actressId[1], actressId[2], actressId[3], i);
						if (tab.containsKey(missionId))
						{
							if (tab.getScenarioGroup(missionId) == groupNum && tab.getScenarioNumber(missionId) == scenarioNum - 1)
							{
								prevMissionId = missionId;
								break;
							}
						}
					}
					sb.AppendFormat(message.getMessage("P_ARMATOP_MSG_SCENALIST_LOCK_SCENARIO"), message.getMessage(tab.getName(prevMissionId)));
					sb.AppendLine();
				}

				// Trailing newline characters are trimmed so the last AppendLine does not leave an
				// empty line at the bottom.
				condition_.text = sb.ToString().TrimEnd(System.Environment.NewLine.ToCharArray());
				title_.text = string.Empty;
				// A locked row shows its title only through the lock title template in titleD_,
				// and title_ is cleared.
				titleD_.text = string.Format(message.getMessage("P_ARMATOP_MSG_SCENALIST_LOCK_TITLE"), elemInfo.title);
			}
			else
			{
				condition_.text = string.Empty;
				title_.text = elemInfo.title;
				titleD_.text = string.Empty;
			}

		}

	}
}
