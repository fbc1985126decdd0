/*
 * Shows the detail panel of a selection window for one character, one weapon or piece of
 * equipment, or one bare catalog entry, with its name, icon, stat values and arrows comparing it
 * against another item. setup must run first: it initialises the name, icon and skill-icon
 * handlers with the texture cluster manager and wires the level-up and remodel buttons. Each
 * public reset overload first hides everything through the private reset, then fills one nested
 * status block and stores an onHolding_ callback. Update feeds pointer input to fingerInput_ each
 * frame and runs that callback when a first complete hold is detected.
 */
using System;
using System.Linq;
using UI;
using NumericText = UI.NumericText;
using UniRx;
using UnityEngine;

namespace Common.SelectCatWin
{
	/// <summary>
	/// キャラ、武具、カタログの詳細情報表示の役割を担うクラス
	/// </summary>
	public sealed class InfoView : MonoBehaviourEx
	{

		[SerializeField]
		Common.CatalogName.Handler name_ = null;

		[SerializeField]
		GameObject iconBase_ = null;

		[SerializeField]
		Common.CatalogIcon.AutoHandler icon_ = null;

		/// <summary>
		/// Update does nothing at all while this checker is unassigned; when assigned, its
		/// pointer-inside state drives hold detection.
		/// </summary>
		[SerializeField]
		UIGraphicPointerInsideChecker insideChecker_ = null;

		[SerializeField]
		UIFlipButton lvupBtn_ = null;

		/// <summary>
		/// Only one of these icons is active at a time: index 0 for characters, index 1 for weapons
		/// and equipment, none for catalog entries.
		/// </summary>
		[SerializeField]
		GameObject[] lvupBtnIcon_ = null;

		/// <summary>
		/// Optional: every use of this button is null-checked.
		/// </summary>
		[SerializeField]
		UIFlipButton remodelBtn_ = null;
		
		/// <summary>
		/// Shared base for the four stat blocks; each one owns a root GameObject that showBasic and
		/// hideBasic toggle, and setParamArrow gives them all the same comparison-arrow behaviour.
		/// </summary>
		[Serializable]
		abstract class BaseStatus
		{

			public GameObject status;

			public abstract void setup(TexClusterForImage.ManagerRoot texClusterManager);

			public BaseStatus()
			{
			}

			public virtual void update()
			{
			}

			protected void showBasic()
			{
				this.status.SetActive(true);
			}

			protected void hideBasic()
			{
				this.status.SetActive(false);
			}

			/// <summary>
			/// Text colour used when an attribute value is absent, in place of the per-attribute
			/// colour from attrTextColor_.
			/// </summary>
			protected Color NormalAtrColor { get { return new Color32(0x3A, 0x3A, 0x3A, 0xFF); } }

			/// <summary>
			/// Shows an arrow for param1 minus param2, colours it through InfoView.getArrowColor
			/// and flips it vertically for a drop; every arrow field is optional and handled when
			/// null.
			/// </summary>
			protected void setParamArrow(UIImageEx arrow, int param1, int param2, InfoView infoView)
			{
				int diff = param1 - param2;

				// Equal values hide the arrow; with no comparison the callers pass 0, so a stat of
				// 0 shows no arrow.
				if (diff == 0)
				{
					if (arrow == null)
					{
						return;
					}
					arrow.
						gameObject
						.SetActive(false);
				}
				else
				{
					// Example: 120 against 100 gives diff 20, so the arrow is activated, coloured
					// with upColor_ and keeps y scale 1; 80 against 100 gives -20, downColor_ and
					// y scale -1.
					if (arrow != null && 
						arrow.gameObject.activeSelf == false
					)
					{
						arrow
							.gameObject
							.SetActive(true);                        
					}
					if (arrow != null)
					{
						arrow.color = infoView.getArrowColor(diff);
					}
					
                    if (arrow != null)
                    {
                        arrow.rectTransform.localScale = new Vector3(1, diff > 0 ? 1 : -1);
                    }                    
				}
			}
		}

		/// <summary>
		/// Character stat block: HP, long and short attack with their attributes, defence, speed,
		/// cost, special skill and the festival-advantage icon and line.
		/// </summary>
		[Serializable]
		sealed class CharaStatus : BaseStatus
		{
            // @note hp

            public NumericText.Root hp;

			[SerializeField]
			UIImageEx hpArrow_ = null;

            // @note lAtk

            public NumericText.Root lAtk;
			[SerializeField]
			UIImageEx lAtkArrow_ = null;
			[SerializeField]
			AttrIcon.Handler lAttrIcon_ = null;
			public NumericText.Root lAtr;
			[SerializeField]
			UIImageEx lAtrArrow_ = null;

            // @note sAtk

            public NumericText.Root sAtk;
			[SerializeField]
			UIImageEx sAtkArrow_ = null;
			[SerializeField]
			AttrIcon.Handler sAttrIcon_ = null;
			public NumericText.Root sAtr;
			[SerializeField]
			UIImageEx sAtrArrow_ = null;

            // @note def

            public NumericText.Root def;
			[SerializeField]
			UIImageEx defArrow_ = null;

            // @note spd

            public NumericText.Root spd;
			[SerializeField]
			UIImageEx spdArrow_ = null;

            // @note capCurrent & capLimit

            public NumericText.Root capCurrent_;
            public NumericText.Root capLimit_;
			[SerializeField]
			UIImageEx capArrow_ = null;

            [SerializeField]
			Common.FestaAdvChara.IconHandle fesAdvCharaIcon_ = null;

			[SerializeField]
			Holder.FestaAdvLine fesAdvLine_ = null;

			public global::UI.UITextEx skillName;
			public TexClusterForImage.ImageWithTexCluster skillIcon;

			public CharaStatus()
			{ }

			/// <summary>
			/// Guarded by IsInitiaized, so calling setup from every InfoView.setup does not set the
			/// skill icon up twice.
			/// </summary>
			public override void setup(TexClusterForImage.ManagerRoot texClusterManager)
			{
				if (!skillIcon.IsInitiaized)
				{
					skillIcon.setup(texClusterManager);
				}
			}

			/// <summary>
			/// The only override of update, so fesAdvLine_ is the only status member that needs a
			/// per-frame tick.
			/// </summary>
			public override void update()
			{
				base.update();
				fesAdvLine_.update();
			}

			/// <summary>
			/// Each stat is compared with the same stat of compParam, or with 0 when compParam is
			/// null, so without a comparison every positive value gets an up arrow.
			/// </summary>
			public void viewParam(uint id, Helper.CalcCharacterParameter param, InfoView infoView, Helper.CalcCharacterParameter compParam)
			{
				showBasic();
				hp.setValue(param.Hp.Total);
				setParamArrow(hpArrow_, param.Hp.Total, compParam == null ? 0 : compParam.Hp.Total, infoView);

				lAtk.setValue(param.LAtk.Total);
				setParamArrow(lAtkArrow_, param.LAtk.Total, compParam == null ? 0 : compParam.LAtk.Total, infoView);

				sAtk.setValue(param.SAtk.Total);
				setParamArrow(sAtkArrow_, param.SAtk.Total, compParam == null ? 0 : compParam.SAtk.Total, infoView);

				def.setValue(param.Def.Total);
				setParamArrow(defArrow_, param.Def.Total, compParam == null ? 0 : compParam.Def.Total, infoView);

				spd.setValue(param.Spd.Total);
				setParamArrow(spdArrow_, param.Spd.Total, compParam == null ? 0 : compParam.Spd.Total, infoView);

				// @note 編成中Cost
				capCurrent_.setValue(param.Cost.total);
				setParamArrow(spdArrow_, param.Spd.Total, compParam == null ? 0 : compParam.Spd.Total, infoView);

				// @note 最大コスト
				capLimit_.setValue(param.Cost.capacity);

				// An attribute value of 0 means no attribute: the icon gets index -1, the text is
				// emptied, the normal colour is used and the arrow is hidden instead of compared.
				var lAttr = param.Attr.infoL;
				if (lAttr.value == 0)
				{
					lAttrIcon_.setIdx(-1);
					lAtr.setValue(null);
					lAtr.color = NormalAtrColor;
					if (lAtrArrow_ != null)
					{
						lAtrArrow_.gameObject.SetActive(false);
					}
				}
				else
				{
					var lAttrInfo = param.Attr.infoL;

					lAttrIcon_.setIdx(lAttrInfo.index);
					lAtr.setValue(lAttrInfo.value);
					lAtr.color = infoView.attrTextColor_.getColor(lAttrInfo.index);
					setParamArrow(lAtrArrow_, lAttrInfo.value, compParam == null ? 0 : compParam.Attr.infoL.value, infoView);
                    
				}

				var sAttr = param.Attr.infoS;
				if (sAttr.value == 0)
				{
					sAttrIcon_.setIdx(-1);
					sAtr.setValue(null);
					sAtr.color = NormalAtrColor;
					if (sAtrArrow_ != null)
					{
						sAtrArrow_.gameObject.SetActive(false);
					}
				}
				else
				{
					var sAttrInfo = param.Attr.infoS;

					sAttrIcon_.setIdx(sAttrInfo.index);
					sAtr.setValue(sAttrInfo.value);
					sAtr.color = infoView.attrTextColor_.getColor(sAttrInfo.index);
					setParamArrow(sAtrArrow_, sAttrInfo.value, compParam == null ? 0 : compParam.Attr.infoS.value, infoView);
				}

                //スキル

				var skillactiveTable = Singleton<SkillactiveTableAccessor>.Instance;
				// id must be present in the user's character list, because the special skill is
				// read from the owned character and not from a table.
				var spSkillId = UserStatus.Instance.characterList[id].SpSklId;
				skillName.text = InfoView.getMsg(skillactiveTable.getName(spSkillId));
				var name = skillactiveTable.getIcon(spSkillId);
				skillIcon.load(name, name);

				// Both festival-advantage views are refreshed by character id on every viewParam
				// call.
				fesAdvCharaIcon_.refresh(id);
				fesAdvLine_.refresh(Holder.FestaAdvLine.getLineDatas(id));
			}

			public void hideParam()
			{
				hideBasic();
			}
		}

		/// <summary>
		/// Weapon stat block: cost, one attack value for either the long or short slot, the
		/// second-attribute value, the weapon type name and the markers for a weapon type or
		/// attribute the equipped character is good with.
		/// </summary>
		[Serializable]
		sealed class ArmStatus : BaseStatus
		{
			public GameObject armBase;
			public NumericText.Root cost;

			public GameObject lAtkBase;
			public GameObject sAtkBase;
			public NumericText.Root atk;
			[SerializeField]
			UIImageEx atkArrow_ = null;

			public NumericText.Root atr;
			[SerializeField]
			UIImageEx atrArrow_ = null;
			[SerializeField]
			AttrIcon.Handler attrIcon_ = null;

			[SerializeField]
			GameObject strongWeapon_ = null;
			[SerializeField]
			GameObject strongAnd_ = null;
			[SerializeField]
			GameObject strongAttr_ = null;
			[SerializeField]
			global::UI.UITextEx type_ = null;

			public ArmStatus()
			{}

			public override void setup(TexClusterForImage.ManagerRoot texClusterManager)
			{
			}

			public void viewParam(uint id, Helper.CalcCharacterParameter param, InfoView infoView, uint compId, Helper.CalcCharacterParameter compParam)
			{
				// These guards stop the compParam.setting.wepL or wepS chain from being read when
				// there is no comparison weapon, in which case 0 is compared instead.
				Func<bool> checkL = () => compParam != null && compParam.setting != null && compParam.setting.wepL != null;
				Func<bool> checkS = () => compParam != null && compParam.setting != null && compParam.setting.wepS != null;

				showBasic();
				armBase.SetActive(true);

				cost.setValue(param.Cost.total);
				// The catalog category decides which slot of param is read; a weapon that is not
				// WeaponL is read from the short-weapon slot.
				bool isWepL = CT.get(id).category == CatalogTableAccessor.Category.WeaponL;
				if (isWepL)
				{
					atk.setValue(param.setting.wepL.LvData.LAtk);
					setParamArrow(atkArrow_, param.setting.wepL.LvData.LAtk, checkL.Invoke() ? compParam.setting.wepL.LvData.LAtk : 0, infoView);
				}
				else
				{
					atk.setValue(param.setting.wepS.LvData.SAtk);
					setParamArrow(atkArrow_, param.setting.wepS.LvData.SAtk, checkS.Invoke() ? compParam.setting.wepS.LvData.SAtk : 0, infoView);
				}

				//属性
				var attrValue = (isWepL ? param.setting.wepL.LvData.LAttr[param.WepLAttr.infoL.index] : param.setting.wepS.LvData.SAttr[param.WepSAttr.infoS.index]);
				// The table's second attribute decides whether any attribute value is shown;
				// Nothing hides the value, arrow and icon together.
				var weptAttrTable = Singleton<Weapon_BaseTableAccessor>.Instance;
				var wepAttribute = weptAttrTable.get(id).attribute;

				if (wepAttribute.snd == Attribute.Second.Nothing)
				{
					atr.setValue(null);
					atr.color = this.NormalAtrColor;
					if (atrArrow_ != null)
					{
						atrArrow_.gameObject.SetActive(false);
					}
					attrIcon_.setIdx(-1);
				}
				else
				{
					atr.setValue(attrValue);
					atr.color = infoView.attrTextColor_.getColor(isWepL ? param.WepLAttr.infoL.index : param.WepSAttr.infoS.index);

					// An attribute arrow is drawn only when a comparison weapon exists with a
					// non-zero id and the same second attribute, since values of different
					// attributes are not compared.
					if (compParam != null && compId != 0 && wepAttribute.snd == weptAttrTable.get(compId).attribute.snd)
					{
						if (isWepL)
						{
							setParamArrow(atrArrow_, attrValue, checkL.Invoke() ? compParam.setting.wepL.LvData.LAttr[compParam.WepLAttr.infoL.index] : 0, infoView);
						}
						else
						{
							setParamArrow(atrArrow_, attrValue, checkS.Invoke() ? compParam.setting.wepS.LvData.SAttr[compParam.WepSAttr.infoS.index] : 0, infoView);
						}
					}
					else
					{
						if (atrArrow_ != null)
						{
							atrArrow_.gameObject.SetActive(false);
						}
					}

					attrIcon_.setIdx(isWepL ? param.WepLAttr.infoL.index : param.WepSAttr.infoS.index);
				}

				lAtkBase.SetActive(isWepL);
				sAtkBase.SetActive(!isWepL);
				var charaTA = Singleton<Chara_BaseTableAccessor>.InstanceOrNull;
				var wepTA = Singleton<Weapon_BaseTableAccessor>.InstanceOrNull;
				// Both flags start false, so a character whose preferred weapon type is 0 never
				// gets the weapon-type marker.
				var goodWepType = false;
				var goodAttr = false;
				if (isWepL)
				{
					if (charaTA.getGoodLWeapon(param.setting.chara.Id) != 0)
					{
						goodWepType = charaTA.getGoodLWeapon(param.setting.chara.Id) == wepTA.getType(param.setting.wepL.Id);
					}
					// goodAttr is the character's preferred attribute checked against the weapon's
					// second attribute, and it is set whether or not a preferred weapon type
					// exists.
					goodAttr = charaTA.getGoodAttr(param.setting.chara.Id) == wepTA.getAttribute2nd(param.setting.wepL.Id);
				}
				else if (!isWepL)
				{
					if (charaTA.getGoodSWeapon(param.setting.chara.Id) != 0)
					{
						goodWepType = charaTA.getGoodSWeapon(param.setting.chara.Id) == wepTA.getType(param.setting.wepS.Id);
					}
					goodAttr = charaTA.getGoodAttr(param.setting.chara.Id) == wepTA.getAttribute2nd(param.setting.wepS.Id);
				}

				// The three markers are toggled on activity alone; their text colour is set to
				// Color.clear each time, so they are never drawn as visible text here.
				strongWeapon_.SetActive(goodWepType);
				strongWeapon_.GetComponent<global::UI.UITextEx>().color = Color.clear;

				strongAttr_.SetActive(goodAttr);
				strongAttr_.GetComponent<global::UI.UITextEx>().color = Color.clear;

				// The joining marker shows only when both conditions hold.
				strongAnd_.SetActive(goodWepType && goodAttr);
				strongAnd_.GetComponent<global::UI.UITextEx>().color = Color.clear;

				if (isWepL)
				{
					// The numeric type from the weapon table is cast to the long or short weapon
					// type enum so TypeName can pick the label.
					type_.text = Helper.CalcCharacterParameter.TypeName((Helper.CalcCharacterParameter.WepLType)wepTA.getType(param.setting.wepL.Id));
				}
				else
				{
					type_.text = Helper.CalcCharacterParameter.TypeName((Helper.CalcCharacterParameter.WepSType)wepTA.getType(param.setting.wepS.Id));
				}
			}

			public void hideParam()
			{
				this.hideBasic();
				this.armBase.SetActive(false);
			}
		}

		/// <summary>
		/// Equipment stat block: cost, HP, defence, speed and active skill for either slot, plus a
		/// type label that only the EquipL slot shows.
		/// </summary>
		[Serializable]
		sealed class EquStatus : BaseStatus
		{
			public GameObject equBase;
			public NumericText.Root cost;

			[SerializeField]
			GameObject typeObj_ = null;
			public global::UI.UITextEx type;
			public NumericText.Root hp;
			[SerializeField]
			UIImageEx hpArrow_ = null;
			public NumericText.Root def;
			[SerializeField]
			UIImageEx defArrow_ = null;
			public NumericText.Root spd;
			[SerializeField]
			UIImageEx spdArrow_ = null;

			public global::UI.UITextEx skillName;
			public TexClusterForImage.ImageWithTexCluster skillIcon;

			public EquStatus()
			{
			}

			public override void setup(TexClusterForImage.ManagerRoot texClusterManager)
			{
				if (!skillIcon.IsInitiaized)
				{
					skillIcon.setup(texClusterManager);
				}
			}

			public void viewParam(uint id, Helper.CalcCharacterParameter param, InfoView infoView, Helper.CalcCharacterParameter compParam)
			{
				// The second guard checks equA, the slot used for every category other than
				// EquipL.
				Func<bool> checkL = () => compParam != null && compParam.setting != null && compParam.setting.equL != null;
				Func<bool> checkS = () => compParam != null && compParam.setting != null && compParam.setting.equA != null;

				showBasic();
				this.equBase.SetActive(true);
				var equTable = Singleton<Equipment_BaseTableAccessor>.InstanceOrNull;
				var type = Singleton<CatalogTableAccessor>.InstanceOrNull.get(id).category;

				// EquipL items read the equL slot and show the type label; any other category
				// reads equA and hides it.
				if (type == CatalogTableAccessor.Category.EquipL)
				{
					var checkFlag = checkL.Invoke();

					cost.setValue(param.setting.equL.LvData.Cost);
					hp.setValue(param.setting.equL.LvData.Hp);
					setParamArrow(hpArrow_, param.setting.equL.LvData.Hp, checkFlag ? compParam.setting.equL.LvData.Hp : 0, infoView);
					def.setValue(param.setting.equL.LvData.Def);
					setParamArrow(defArrow_, param.setting.equL.LvData.Def, checkFlag ? compParam.setting.equL.LvData.Def : 0, infoView);
					spd.setValue(param.setting.equL.LvData.Spd);
					setParamArrow(spdArrow_, param.setting.equL.LvData.Spd, checkFlag ? compParam.setting.equL.LvData.Spd : 0, infoView);
					typeObj_.SetActive(true);

					string[] equTypes = new string[] {
						Configs.getMessageStr("SYSTEM_MSG_SELWIN_PARAM_TYPE_LIGHT"),
						Configs.getMessageStr("SYSTEM_MSG_SELWIN_PARAM_TYPE_BALANCE"),
						Configs.getMessageStr("SYSTEM_MSG_SELWIN_PARAM_TYPE_HEAVY")
					};

					// The table type must be 1, 2 or 3: 1 picks the first message and 3 the last,
					// and any other value throws IndexOutOfRangeException.
					this.type.text = equTypes[equTable.getType(id) - 1];
				}
				else
				{
					var checkFlag = checkS.Invoke();
					cost.setValue(param.setting.equA.LvData.Cost);
					hp.setValue(param.setting.equA.LvData.Hp);
					setParamArrow(hpArrow_, param.setting.equA.LvData.Hp, checkFlag ? compParam.setting.equA.LvData.Hp : 0, infoView);
					def.setValue(param.setting.equA.LvData.Def);
					setParamArrow(defArrow_, param.setting.equA.LvData.Def, checkFlag ? compParam.setting.equA.LvData.Def : 0, infoView);
					spd.setValue(param.setting.equA.LvData.Spd);
					setParamArrow(spdArrow_, param.setting.equA.LvData.Spd, checkFlag ? compParam.setting.equA.LvData.Spd : 0, infoView);

					typeObj_.SetActive(false);
				}

				// The skill shown is looked up from the equipment table by catalog id, so it does
				// not depend on which slot was used above.
				var equipmentTA = Singleton<Equipment_BaseTableAccessor>.Instance;
				var skillTA = Singleton<SkillactiveTableAccessor>.Instance;
				skillName.text = InfoView.getMsg(skillTA.getName(equipmentTA.getActiveSkill(id)));
				var name = skillTA.getIcon(equipmentTA.getActiveSkill(id));


				skillIcon.load(name, name);
			}

			public void hideParam()
			{
				this.hideBasic();
				this.equBase.SetActive(false);
			}
		}

		/// <summary>
		/// Catalog-only block that shows just the entry's description text.
		/// </summary>
		[Serializable]
		sealed class CatalogStatus : BaseStatus
		{
			public global::UI.UITextEx desc;

			public CatalogStatus()
			{
			}

			public override void setup(TexClusterForImage.ManagerRoot texClusterManager)
			{
			}

			public void viewParam(uint id)
			{
				this.showBasic();
				var cat = CT.get(id);
				this.desc.text = InfoView.getMsg(cat.getDesc());
			}

			public void hideParam()
			{
				hideBasic();
				// The description is also cleared when hidden, so a later show never briefly
				// displays the previous entry's text.
				this.desc.text = null;
			}
		}

		const string INVALID_STRING = "none";

		string noPrmStr_;
		
		/// <summary>
		/// Chosen by getArrowColor for a negative difference; upColor_ is used for a positive one.
		/// </summary>
		[SerializeField]
		UnityEngine.Color downColor_ = Color.red;
		[SerializeField]
		UnityEngine.Color upColor_ = Color.blue;

		[SerializeField]
		AttrTextColor.Handler attrTextColor_ = null;

		/// <summary>
		/// The four blocks are all hidden on every reset, and at most one is filled afterwards.
		/// </summary>
		[SerializeField]
		CharaStatus charaStatus_ = null;
		[SerializeField]
		ArmStatus armStatus_ = null;
		[SerializeField]
		EquStatus equStatus_ = null;
		[SerializeField]
		CatalogStatus catStatus_ = null;

		[SerializeField]
		GameObject strongPoint_ = null;

		/// <summary>
		/// Replaced by each reset overload that gets past its early returns, and run from Update
		/// when a hold completes; it opens the detail window for the item shown.
		/// </summary>
		System.Action onHolding_;

		public InfoView() { }
		
		InputSystem.FingerInput fingerInput_ = new InputSystem.FingerInput(false);

		/// <summary>
		/// Both callbacks are optional; without onLvup the level-up button is left with no listener
		/// at all.
		/// </summary>
		public void setup(
			TexClusterForImage.ManagerRoot texClusterManager,
			Action onLvup = null,
			Action onRemodel = null)
		{
			if (!this.name_.IsInitialized)
			{
				this.name_.setup(texClusterManager);
			}

			if (!this.icon_.IsInitialized)
			{
				this.icon_.setup(texClusterManager);
			}

			this.charaStatus_.setup(texClusterManager);
			this.armStatus_.setup(texClusterManager);
			this.equStatus_.setup(texClusterManager);
			this.catStatus_.setup(texClusterManager);


			// All level-up icons start hidden until a reset overload picks one.
			for (int i = 0; i < lvupBtnIcon_.Length; i++)
			{
				lvupBtnIcon_[i].SetActive(false);
			}

			// Existing listeners are removed first, so calling setup again replaces the level-up
			// handler rather than adding a second one.
			this.lvupBtn_.onClick.RemoveAllListeners();
			if (onLvup != null)
			{
				this.lvupBtn_.onClick.AddListener(() => { onLvup(); });
			}

			if (onRemodel != null && remodelBtn_ != null)
			{
				this.remodelBtn_.onClick.AddListener(() => { onRemodel(); });
			}
		}

		#region - Helper method

		/// <summary>
		/// Shorthand for the catalog table singleton used to read categories, names and
		/// descriptions.
		/// </summary>
		static CatalogTableAccessor CT
		{
			get
			{
				return Singleton<CatalogTableAccessor>.Instance;
			}
		}

		static string getMsg(string key)
		{
			return Configs.getMessageStr(key);
		}
		#endregion

		#region - Update
		/// <summary>
		/// Runs every frame; status blocks are ticked before input so the hold callback acts on an
		/// up-to-date panel.
		/// </summary>
		void Update()
		{
			// @hack
			if (null == insideChecker_) return;

			charaStatus_.update();
			armStatus_.update();
			equStatus_.update();
			catStatus_.update();

			// The hold callback fires only when the last drag reports isCompHoldFirst, that is, on
			// the first completed hold of the gesture.
			fingerInput_.update(insideChecker_.IsPointerInside);
			if (fingerInput_.IsLastDragged)
			{
				if (fingerInput_.LastDraggedParam.isCompHoldFirst)
				{
					if (onHolding_ != null) onHolding_();
				}
			}
		}
		#endregion

		#region - view
		/// <summary>
		/// Returns the panel to empty: name, icon, every status block, the level-up button and the
		/// strong-point marker are hidden; onHolding_ is left as it was.
		/// </summary>
		private void reset()
		{
			this.name_.gameObject.SetActive(false);
			this.iconBase_.SetActive(false);
			this.charaStatus_.hideParam();
			this.armStatus_.hideParam();
			this.equStatus_.hideParam();
			this.catStatus_.hideParam();
			lvupBtn_.gameObject.SetActive(false);
			strongPoint_.SetActive(false);

			// The remodel button is optional, so it is hidden only when assigned.
			if (remodelBtn_ == null) return;
			remodelBtn_.gameObject.SetActive(false);
		}
        #endregion

        #region - reset
		/// <summary>
		/// キャラを渡し、詳細情報を表示する
		/// </summary>
		/// <param name="data"></param>
		/// <param name="status"></param>
		public void reset(
			UserData.Chara data, CatStatus.Base status, UserData.Chara compData = null)
		{
			// Clearing first means a null character leaves the panel empty.
			this.reset();

			if (data == null)
			{
				return;
			}

			// The comparison parameter is built only when compData is given, which makes
			// charaStatus_ compare against 0 otherwise.
			var prm = new Common.Helper.CalcCharacterParameter(data);

			this.name_.gameObject.SetActive(true);
			this.name_.setName(data.Id);

			// An id of 0 keeps the icon hidden but still shows the name and stats.
			if (data.Id == 0)
			{
				this.iconBase_.SetActive(false);
			}
			else
			{
				this.iconBase_.SetActive(true);
				this.icon_.load(data);
			}

			// 育成ボタンのアイコンは非所持の時のみ表示
			for (int i = 0; i < lvupBtnIcon_.Length; i++)
			{
				lvupBtnIcon_[i].SetActive(i == 0);
			}

			// Level-up stays visible but becomes non-interactable once the level reaches MaxLv.
			this.lvupBtn_.interactable = data.LvData.Lv < data.LvData.MaxLv;
			lvupBtn_.gameObject.SetActive(true);
			this.charaStatus_.viewParam(data.Id, prm, this,
				compData == null ? null : new Common.Helper.CalcCharacterParameter(compData));


			// @note 長押し
			onHolding_ = () =>
			{
				// getParentRT is evaluated when the hold fires, not when reset runs, so the window
				// attaches to whatever root exists then.
				Common.DetailWin.Chara.Body.create(getParentRT(), data, null, true);
			};	
		}

		/// <summary>
		/// 武具を渡し、詳細情報を表示する
		/// </summary>
		/// <param name="data"></param>
		/// <param name="status"></param>
		public void reset(UserData.Arma data, CatStatus.Base status, UserData.Arma data2 = null, UserData.Chara chara = null)
		{
			// Also used for equipment: the category read from the catalog decides which status
			// block is filled and how data is cast.
			this.reset();

			if (data == null)
			{
				return;
			}

			this.name_.
				gameObject
				.SetActive(true);
			this.name_.setName(data.Id);

            // Names longer than 10 characters are shrunk. Example: 12 characters give ratio (14 -
            // 12) / 4 = 0.5 and scale 0.85 * 0.5 + 1.0 * 0.5 = 0.925; 14 characters give 0.85, and
            // longer names go below 0.85.
            var nameLength = this.name_.getName()?.Length;
            if (nameLength != null && nameLength > 10)
            {
                var ratio = 1.0f * (14 - nameLength.Value) / 4;
                var scale = 0.85f * (1f - ratio) + 1.0f * ratio;
                this.name_.setScale(scale);

                // The shrunk body is shifted horizontally by a quarter of the gap between its
                // scaled width and the handler's Size; short names are reset to scale 1 at the
                // origin so no earlier offset remains.
                var rt = this.name_.BodyRectTransform;
                rt.anchoredPosition = new Vector2(
                    (rt.sizeDelta.x * scale - this.name_.Size.x) / 4, 
                    0f);
            }
            else {
                var scale = 1f;
                this.name_.setScale(scale);

                this.name_.BodyRectTransform.anchoredPosition = Vector2.zero;
            }

			var catType = CT.get(data.Id).category;

			// Exactly one of these four is non-null, matching the category, and it fills that slot
			// of the parameter alongside the optional character.
			var evoData = catType == CatalogTableAccessor.Category.EquipA ? (UserData.Equip)data : null;
			var evoData2 = catType == CatalogTableAccessor.Category.EquipL ? (UserData.Equip)data : null;
			var wepData = catType == CatalogTableAccessor.Category.WeaponS ? (UserData.Wep)data : null;
			var wepData2 = catType == CatalogTableAccessor.Category.WeaponL ? (UserData.Wep)data : null;
			var prm = new Common.Helper.CalcCharacterParameter(chara, evoData, evoData2, wepData, wepData2);

			if (data.Id == 0)
			{
				this.iconBase_.SetActive(false);
			}
			else
			{
				this.iconBase_.SetActive(true);
				this.icon_.load(data);
			}

			// 育成ボタンのアイコンは所持の時のみ表示
			for (int i = 0; i < lvupBtnIcon_.Length; i++)
			{
				lvupBtnIcon_[i].SetActive(i == 1);
			}
            
		    var weapon_base_table = Singleton<Weapon_BaseTableAccessor>.Instance;
		    var equip_base_table = Singleton<Equipment_BaseTableAccessor>.Instance;

            // Level-up is only possible below MaxLv; visibility set here is overridden at the end
            // of this method.
            this.lvupBtn_.interactable = data.LvData.Lv < data.LvData.MaxLv;
			lvupBtn_.gameObject.SetActive(!data.IsDefault);	

			// Weapons also show the strong-point marker, which the private reset hid.
			if (catType == CatalogTableAccessor.Category.WeaponL ||
				catType == CatalogTableAccessor.Category.WeaponS)
			{
                strongPoint_.SetActive(true);

				// data2 is cast with as, so a comparison item of the other kind becomes null and
				// its stats compare against 0.
				var data2Weapon = (catType == CatalogTableAccessor.Category.WeaponS ? data2 as UserData.Wep : null);
				var data2Weapon2 = (catType == CatalogTableAccessor.Category.WeaponL ? data2 as UserData.Wep : null);
				var prm2 = new Common.Helper.CalcCharacterParameter(chara, null, null, data2Weapon, data2Weapon2);
				this.armStatus_.viewParam(data.Id, prm, this, data2 == null ? 0 : data2.Id, prm2);
			}
			else
			{
				var data2Equip = (catType == CatalogTableAccessor.Category.EquipA ? data2 as UserData.Equip : null);
				var data2Equip2 = (catType == CatalogTableAccessor.Category.EquipL ? data2 as UserData.Equip : null);
				var prm2 = new Common.Helper.CalcCharacterParameter(chara, data2Equip, data2Equip2, null, null);
				this.equStatus_.viewParam(data.Id, prm, this, prm2);
			}

			// @note 長押し
			onHolding_ = () =>
			{
				Common.DetailWin.Armament.Body.create(getParentRT(), data, null);                
			};

			// 加撫ボタン
			var remodelId = data.Id;

			// found is set when a recipe exists for this item whose start time has passed and
			// whose target has a higher evolution phase than the item's current phase.
			var found = false;			
			if (catType == CatalogTableAccessor.Category.WeaponL || catType == CatalogTableAccessor.Category.WeaponS)
			{
				var tm = Singleton<Weapon_RecipeTableAccessor>.Instance;
				var phaseTm = Singleton<Weapon_Evo_PhaseTableAccessor>.Instance;
				foreach (var id in tm.HashKeys)
				{
					if (remodelId == tm.getCatalogId(id) &&
						TimeG.StartChecker.isStart(tm.getStartAt(id)) &&
						phaseTm.getPhase(remodelId) < phaseTm.getPhase(tm.getRemodelId(id)))
					{
						found = true;
						break;
					}
				}
			}
			else if (catType == CatalogTableAccessor.Category.EquipA || catType == CatalogTableAccessor.Category.EquipL)
			{
				var tm = Singleton<Equipment_RecipeTableAccessor>.Instance;
				var phaseTm = Singleton<Equipment_Evo_PhaseTableAccessor>.Instance;
				foreach (var id in tm.HashKeys)
				{
					if (remodelId == tm.getCatalogId(id) &&
						TimeG.StartChecker.isStart(tm.getStartAt(id)) &&
						phaseTm.getPhase(remodelId) < phaseTm.getPhase(tm.getRemodelId(id)))
					{
						found = true;
						break;
					}
				}
			}

			var userSt = UserStatus.Instance;
			// The remodel button needs such a recipe, the item at MaxLv and the tutorial flag
			// finished; outside this it stays hidden.
			var visibleRemodelBtn = found && data.LvData.Lv >= data.LvData.MaxLv && userSt.tutorialData.isFinishedFlag("labo_top_unlock");
			if (this.remodelBtn_ != null)
			{
				this.remodelBtn_.gameObject.SetActive(visibleRemodelBtn);
			}
			// Runs last and decides the final level-up visibility: only items with a non-zero
			// UniqueId, and never at the same time as the remodel button.
			this.lvupBtn_.gameObject.SetActive(data.UniqueId != 0 && !visibleRemodelBtn);
		}

		public void reset(
			uint catId, 
			Common.SelectCatWin.CatStatus.Base status = null, 
			long amount = -1)
		{
			// status and amount are not read; only catId decides what is shown.
			this.reset();

			if (catId == 0)
			{
				return;
			}

			// An unknown id leaves the panel empty, like an id of 0.
			var cat = CT.get(catId);
			if (cat == null)
			{
				return;
			}

            this.name_.gameObject.SetActive(true);
			this.name_.setName(catId);

            this.iconBase_.SetActive(true);
            this.icon_.load(cat.id);

			// 育成ボタンのアイコンは無し
			for (int i = 0; i < lvupBtnIcon_.Length; i++)
			{
				lvupBtnIcon_[i].SetActive(false);
			}

			// Catalog entries get only name, icon and description, with no level-up button and no
			// stat arrows.
			this.catStatus_.viewParam(cat.id);
			
			// @note 長押し
			onHolding_ = () =>
			{
				// Opens the armament detail window by catalog id rather than by a user item.
				Common.DetailWin.Armament.Body.create(getParentRT(), cat.id, null, null);
			};
		}

		/// <summary>
		/// Zero is never passed here by setParamArrow, so the else branch is reached only for a
		/// drop.
		/// </summary>
		Color getArrowColor(int n)
		{
			if (n > 0)
			{
				return this.upColor_;
			}

			return this.downColor_;
		}

		/// <summary>
		/// 親RectTransform取得
		/// </summary>
		/// <returns></returns>
		RectTransform getParentRT()
		{
			// Uses the parent of the first fullscreen root's RectTransform; when there is no root,
			// no parent, or the parent is not a RectTransform, it falls back to the page
			// controller's window root.
			return FullscreenWindow.RootFrame.AllRoots.FirstOrDefault()?.rectTransform?.parent as RectTransform ?? Pages.FramePageController.WindowRoot;
		}
		#endregion

		#region Warning
		private void printWarning(Common.SelectCatWin.CatStatus.Base status)
		{
		}
		#endregion
	}
}
