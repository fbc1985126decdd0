/*
 * Shows one building's name plate in the festa street. refresh sets the level or status text, the
 * colours and the marks from a building id and flags, and hides the plate when the id is 0. While
 * a building is set, update then moves the plate to the local position it is given.
 */
using System;
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies.Street.NamePlate
{
	public sealed class Plate : MonoBehaviourEx
	{
		[SerializeField]
		private UI.UIImageEx icon_ = null;

		[SerializeField]
		private UI.UITextEx textArea_ = null;

		[SerializeField]
		private GameObject lvUpMark_ = null;

		[SerializeField]
		private GameObject tutoArrowMark_ = null;

		[SerializeField]
		private Color maxLvTextColor_ = Color.red;

		[SerializeField]
		private Color nonMaxLvTextColor_ = Color.black;

		[SerializeField]
		private Color maxLvIconColor_ = Color.red;

		[SerializeField]
		private Color nonMaxLvIconColor_ = Color.blue;

		/// <summary>
		/// Id from the last refresh. A value of 0 means no building: the plate stays hidden and
		/// update leaves its position alone.
		/// </summary>
		private UInt32 bldId_ = 0;

		//============================================================

		public void setup()
		{
			gameObject.SetActive(false);
		}

		public void update(float dt, Vector3 lPos)
		{
			if (bldId_ != 0)
			{
				transform.localPosition = lPos;
			}
		}

		/// <summary>
		/// Text precedence is max level, then waiting, then the level read from the facility table.
		/// The level-up mark and the tutorial arrow change only for a nonzero id, and the arrow
		/// needs both withTutoArrow and isEnable2LvUp.
		/// </summary>
		public void refresh(UInt32 bldId, bool isMaxLv, bool isWaiting, bool isEnable2LvUp, bool withTutoArrow)
		{
			Festa_FacilityTableAccessor facTbl = Singleton<Festa_FacilityTableAccessor>.Instance;

			this.bldId_ = bldId;

			if (bldId != 0)
			{
				if (isMaxLv)
				{
					textArea_.text = Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_NAMEPLATE_MAXLV");
				}
				else if (isWaiting)
				{
					textArea_.text = Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_NAMEPLATE_WAIT");
				}
				else
				{
					textArea_.text = string.Format(
						Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_NAMEPLATE_LV"),
						facTbl.getLevel(bldId));
				}
				textArea_.color = (isMaxLv ? maxLvTextColor_ : nonMaxLvTextColor_);
				icon_.color = (isMaxLv ? maxLvIconColor_ : nonMaxLvIconColor_);
			}

			gameObject.SetActive(bldId != 0);

			if (bldId != 0)
			{
				lvUpMark_.SetActive(isEnable2LvUp);
			}

			if (bldId != 0)
			{
				tutoArrowMark_.SetActive(withTutoArrow && isEnable2LvUp);
			}
		}
	}
}
