/*
 * Draws one squad cell. `refresh` stores the info and holder, toggles the unit, empty, selection
 * and tap-mask objects, and, when a stock exists, fills the HP gauge, skill counts and tension
 * display from the stock's carried parameters. `update` runs each frame and compares the short and
 * long weapon attributes with the holder's target weak attribute to show advantage markers.
 * `playEffect` restarts the heal animation for living units.
 */
namespace Pages.Frame.QuestTop.MarchSquad.UnitHolder
{
	using UnityEngine;
	using TexClusterForImage;
	using Btl;
	using Common.CatalogIcon;
	using UI;
	
	public class ElemParam : MonoBehaviourEx
	{
		[SerializeField] private GameObject unitRoot_ = default;
		[SerializeField] private GameObject emptyRoot_ = default;
		[SerializeField] private GameObject[] selectLabel_ = default;
		[SerializeField] private GameObject unselectlabel_ = default;
		[SerializeField] private GameObject unableTapMask_ = default;
		[SerializeField] private AutoHandler face_ = default;
		[SerializeField] private UIImageEx retire_ = default;
		[SerializeField] private GameObject healAnim_ = default;
	
		#region [Serialize] ステータスとスキル

		// ステータスとスキル.
		[SerializeField] private GameObject params_ = default;
	
		/// <summary>
		/// Col0 is the normal HP bar colour and Col1 is the warning colour.
		/// </summary>
		[System.Serializable]
		private class Hp
		{
			public RectTransform gauge;
			public RectTransform gaugeMax;
			public UIImageEx img;
			public BattleUI.BarAnimStage color;
		}
		
		[SerializeField] private Hp hp_ = default;
		
		[System.Serializable]
		private class SkillCnt
		{
			public UI.NumericText.Root num;
			public UI.NumericText.Root max;
		}
		[SerializeField] private SkillCnt tops_;
		[SerializeField] private SkillCnt btms_;
		
		[System.Serializable]
		private class SpSkillCnt
		{
			public UITextEx text;
			public UI.NumericText.Root num;
			public UI.NumericText.Root max;

			/// <summary>
			/// A value of -1 shows the description text and hides the maximum count; any other
			/// value does the reverse.
			/// </summary>
			public void setActive(int spMax)
			{
				this.text.gameObject.SetActive(-1 == spMax);
				this.max.gameObject.SetActive(!(-1 == spMax));
			}
		}
		[SerializeField] private SpSkillCnt sp_ = default;
		[SerializeField] private UITextEx spText_;
		// ステータスとスキル.
		#endregion [Serialize] ステータスとスキル
		
		#region [Serialize] 「機嫌」と褥のアドバンテージ
		
		// 褥のアドバンテージ.
		[SerializeField] private Common.TensionIcon.Handler tension_ = default;
		
		// 褥のアドバンテージ可視化用ゲージ.
		[SerializeField] private TensionGauge tensionGauge_ = default;

		#endregion [Serialize] 「機嫌」と褥のアドバンテージ
		
		
		// 選択UI.
		[SerializeField] private GameObject selectableRoot_ = default;

		// 属性強化.
		[SerializeField] private GameObject advnRoot_ = default;
		
		// 属性有利(小).
		[SerializeField] private GameObject advnWepS_ = default;

		// 属性有利(大).
		[SerializeField] private GameObject advnWepL_ = default;

		// 有効なセルのサイズ.
		[SerializeField] private Vector2 size_ = new Vector3(-1.0f, -1.0f);
		
	
		private ScrollHolder parent_ = default;
		
		private ElemInfo elemInfo_ = default;

		/// <summary>
		/// Cached by `refresh` from the character's calculated totals.
		/// </summary>
		private float hpMax_ = default;
		
		private int topsSkillMax_ = default;
		
		private int btmsSkillMax_ = default;
		
		private int spSkillMax_ = default;
		
		
		#region Methods
		
		public void setup(ManagerRoot texClusterManager)
		{
			this.face_.setup(texClusterManager);
		}

		public void refresh(ElemInfo elemInfo, ScrollHolder parent)
		{
			this.parent_ = parent;
			this.elemInfo_ = elemInfo;
			
			// アンらの表示非表示.
			this.unitRoot_.SetActive(0 != elemInfo.id);
			this.emptyRoot_.SetActive(0 == elemInfo.id);
			
			if(this.healAnim_ != null)
				this.healAnim_.SetActive(false);
			// The mask shows on cells that cannot be tapped, such as empty or dead ones.
			this.unableTapMask_.SetActive(! elemInfo.enableTap);
			
			// 未選択の可視領域を走査する.
			foreach (var l in this.selectLabel_) l.SetActive(false);
			this.unselectlabel_.SetActive(false);
			
			if (0 <= elemInfo.selectIdx)
			{
				// `selectIdx` must be below `selectLabel_.Length`.
				this.selectLabel_[elemInfo.selectIdx].SetActive(true);
			}
			else
			{
				this.unselectlabel_.SetActive(true);
			}
			
			if (null != elemInfo.stock)
			{
				this.face_.load(elemInfo.stock.chara);
				
				// 連続で持ち歩くパラメータを取得
				var cp = elemInfo.stock.continuousParam;
				
				// カルーセルの再利用対策
				this.retire_.gameObject.SetActive(! cp.isAlive); // Deadの場合は表示.

				var chara = elemInfo.stock.chara;
				
				// HPゲージ用.
				var calc = new Common.Helper.CalcCharacterParameter(chara);
				this.hpMax_ = calc.Hp.Total;
				// スキルの数.
				chara.calcSkillCount(
					out this.topsSkillMax_,
					out this.btmsSkillMax_,
					out this.spSkillMax_);

				// `hpMax_` is a float, so the ratio is fractional. Example: 30 of 200 hp gives
				// 0.15, a warning if below `battleWarningHp`. With a `gaugeMax` width of 300, the
				// gauge width becomes 45.
				bool hpWarning = (cp.hp / this.hpMax_) < Singleton<DefinesTableAccessor>.Instance.battleWarningHp;
				this.hp_.img.color = hpWarning ? this.hp_.color.Col1 : this.hp_.color.Col0;
				this.hp_.gauge.sizeDelta = new Vector2(
					this.hp_.gaugeMax.sizeDelta.x * (cp.hp / this.hpMax_), 0.0f);

				// Shows the remaining uses as maximum minus used. For example, a maximum of 3 with
				// 1 used shows 2 of 3.
				int topsNum = this.topsSkillMax_ - cp.topsSkillCount;
				this.tops_.max.setValue(this.topsSkillMax_);
				this.tops_.num.setValue(topsNum);
				int btmsNum = this.btmsSkillMax_ - cp.btmsSkillCount;
				this.btms_.max.setValue(this.btmsSkillMax_);
				this.btms_.num.setValue(btmsNum);

				// A maximum of -1 shows the special skill's description text instead of counts.
				if (this.spSkillMax_ == -1)
				{
					var table = Singleton<SkillactiveTableAccessor>.Instance;
					this.sp_.text.text = string.Format(
						table.getParamDesc(chara.SpSklId)[0].desc,
						this.spSkillMax_);
				}
				else
				{
					int spNum = this.spSkillMax_ - cp.spSkillCount;
					this.sp_.max.setValue(this.spSkillMax_);
					this.sp_.num.setValue(spNum);
				}
				this.sp_.setActive(this.spSkillMax_);

				this.tension_.setVis(cp.isAlive);
				this.tension_.setIdx(cp.tensionIcon);
				// Dead units show a tension value of 0.
				this.tensionGauge_.refresh(
					this.elemInfo_.mapId,
					cp.isAlive ? cp.tensionValue : 0);
			}
		}
		
		public void update(float dt)
		{
			// Nothing happens until `refresh` has supplied a holder and info, or when the cell is
			// empty.
			if (null == this.parent_) return;
			if (this.elemInfo_ == null) return;
			if (this.elemInfo_.id == 0) return;
			
			UserData.Chara chara = this.elemInfo_.stock.chara;
			
			var wepT = Singleton<Weapon_BaseTableAccessor>.Instance;
			
			EnemyparameterTableAccessor.WeakAttr tgt = this.parent_.tgtWeakAttr;
			
			Weapon_BaseTableAccessor.Attribute wepSAttr =
				wepT.get(chara.WepShort.Id).attribute;
			Weapon_BaseTableAccessor.Attribute wepLAttr =
				wepT.get(chara.WepLong.Id).attribute;
			
			// `ws` and `wl` are true when the target weak attribute matches the short or long
			// weapon's attribute. Either one turns on the shared root.
			bool ws = tgt.equal(wepSAttr.snd);
			bool wl = tgt.equal(wepLAttr.snd);
			
			if (null != this.advnRoot_) this.advnRoot_.SetActive(ws || wl);
			if (null != this.advnWepS_) this.advnWepS_.SetActive(ws);
			if (null != this.advnWepL_) this.advnWepL_.SetActive(wl);
		}

		// 回復モーションを発火する.
		public void playEffect()
		{
			// Turning the object off and then on again restarts its animation. Dead units and
			// empty cells are skipped.
			if (this.elemInfo_?.stock != null && this.elemInfo_.stock.continuousParam.isAlive)
			{
				if(this.healAnim_ != null)
					this.healAnim_.SetActive(false);
				if(this.healAnim_ != null)
					this.healAnim_.SetActive(true);
			}
		}
		
		public void setSelectableUI(bool active)
		{
			this.selectableRoot_.SetActive(active);
		}

		public Vector2 getSize()
		{
			return this.size_;
		}
		
		#endregion Methods
	}
}
