/*
 * Draws one unit row layout. It toggles the filled, empty, selection and tap-mask parts from the
 * row data. For a filled row it shows the face, a retired marker, an hp gauge, and remaining-use
 * counts for the top, bottom and special skills. The special skill shows a description text
 * instead of counters when its maximum is -1. Stat parts are hidden in Edit mode. The row size is
 * a fixed serialized value.
 */
using System;
using BattleUI;
using Common.Helper;
using Sub.UI;
using TexClusterForImage;
using UI;
using NumericText = UI.NumericText;
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin.UnitHolder {
	public class ElemParam : MonoBehaviourEx {
		/// <summary>
		/// Size used for the row width and, in Edit mode, for the row's sizeDelta.
		/// </summary>
		[SerializeField] private Vector2 size_ = new Vector3(-1, -1);

		[SerializeField] private GameObject unitRoot_ = null;
		[SerializeField] private GameObject emptyRoot_ = null;
		[SerializeField] private GameObject[] selectLabel_ = null;
		[SerializeField] private GameObject unselectlabel_ = null;
		[SerializeField] private GameObject unableTapMask_ = null;


		[SerializeField] private global::Common.CatalogIcon.AutoHandler face_ = null;
		[SerializeField] private UIImageEx retire_ = null;

		[SerializeField] private GameObject healAnim_ = null;

		[SerializeField] private GameObject params_ = null;

		[Serializable]
		private class Hp
		{
			public RectTransform gauge;
			public RectTransform gaugeMax;
			public UIImageEx img;
			public BarAnimStage color;
		}
		[Serializable]
		private class SkillCnt
		{
			public NumericText.Root num;
			public NumericText.Root max;
		}
		[Serializable]
		private class SpSkillCnt
		{
			public UITextEx text = null;
			public NumericText.Root num;
			public NumericText.Root max;
			public void setActive(int spMax)
			{
				// A special maximum of -1 shows the description text in place of the maximum
				// counter.
				text.gameObject.SetActive(-1 == spMax);
				max.gameObject.SetActive(!(-1 == spMax));
			}
		}
		[SerializeField] private Hp hp_ = null;
		[SerializeField] private SkillCnt tops_ = null;
		[SerializeField] private SkillCnt btms_ = null;
		[SerializeField] private SpSkillCnt sp_ = null;
		[SerializeField] private UITextEx spText_ = null;

		/// <summary>
		/// The row last refreshed, kept for playEffect.
		/// </summary>
		ElemInfo elemInfo_;
		private float hpMax_;
		private int topsSkillMax_;
		private int btmsSkillMax_;
		private int spSkillMax_;

		public void setup(TexClusterForImage.ManagerRoot texClusterManager)
		{
			face_.setup(texClusterManager);
		}
		public void refresh(ElemInfo elemInfo, bool isEditMode)
		{
			elemInfo_ = elemInfo;
			unitRoot_.SetActive(0 != elemInfo.id);
			emptyRoot_.SetActive(0 == elemInfo.id);
			params_.SetActive(!isEditMode);
			if (healAnim_ != null) healAnim_.SetActive(false);
			// The tap mask appears only in Select mode on rows that cannot be tapped.
			unableTapMask_.SetActive(!isEditMode && !elemInfo.enableTap);

			foreach(var al in selectLabel_) al.SetActive(false);
			unselectlabel_.SetActive(false);
			if(!isEditMode)
			{
				// selectIdx picks which position label to show, so it must be below
				// selectLabel_.Length.
				if (0 <= elemInfo.selectIdx) selectLabel_[elemInfo.selectIdx].SetActive(true);
				else unselectlabel_.SetActive(true);
			}

			if (elemInfo.stock != null)
			{
				face_.load(elemInfo.stock.chara);
				var c = elemInfo.stock.continuousParam;
				retire_.gameObject.SetActive(!c.isAlive);
				var chara = elemInfo.stock.chara;
				var charaParams = new CalcCharacterParameter(chara);
				// The maximum hp comes from the character's computed parameters, and the current
				// hp from the march's ongoing state.
				hpMax_ = charaParams.Hp.Total;
				chara.calcSkillCount(out topsSkillMax_,
				                     out btmsSkillMax_,
				                     out spSkillMax_);

				// Example: hp 30 of 100 gives 0.3. Below battleWarningHp the gauge uses the
				// warning colour Col1.
				bool isHpWarning = (c.hp / hpMax_) < Singleton<DefinesTableAccessor>.Instance.battleWarningHp;
				hp_.img.color = isHpWarning ? hp_.color.Col1 : hp_.color.Col0;
				// The gauge width scales the full width by the hp ratio. Example: 200 wide at 0.3
				// gives 60.
				hp_.gauge.sizeDelta = new Vector2( hp_.gaugeMax.sizeDelta.x * (c.hp / hpMax_), 0 );

				// Remaining uses are the maximum minus the uses already spent. Example: max 3,
				// used 1 shows 2.
				int topsSklCnt = topsSkillMax_ - c.topsSkillCount;
				tops_.max.setValue(topsSkillMax_);
				tops_.num.setValue(topsSklCnt);

				int btmsSklCnt = btmsSkillMax_ - c.btmsSkillCount;
				btms_.max.setValue(btmsSkillMax_);
				btms_.num.setValue(btmsSklCnt);
				if (spSkillMax_ == -1)
				{
					var acttable = Singleton<SkillactiveTableAccessor>.Instance;
					sp_.text.text = String.Format( acttable.getParamDesc(chara.SpSklId)[0].desc, spSkillMax_ );
				}
				else
				{
					int spSklCnt = spSkillMax_ - c.spSkillCount;
					sp_.max.setValue(spSkillMax_);
					sp_.num.setValue(spSklCnt);
				}
				sp_.setActive(spSkillMax_);
			}
		}
		public void playEffect()
		{
			if(elemInfo_?.stock != null && elemInfo_.stock.continuousParam.isAlive)
			{
				// The effect is turned off and then on so its animation restarts each time.
				if (healAnim_ != null) healAnim_.SetActive(false);
				if (healAnim_ != null) healAnim_.SetActive(true);
			}
		}

		public Vector2 getSize()
		{
			return size_;
		}
	}
}
