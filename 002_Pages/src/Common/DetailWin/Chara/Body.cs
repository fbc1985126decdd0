/*
 * Builds a character detail popup: create opens a SimpleWindow prefab and, once it is loaded,
 * setup fills in the name, reading, two point counters and a scrolling list of rows. Rows are
 * pushed into holder_ with a running sort counter that every helper takes and returns, so rows
 * appear in push order. Passive skills are first flattened into one list covering the character,
 * long weapon, short weapon, arm equip and leg equip, in that order. Each passiveSkill call then
 * reads its own slice of that list from a start offset. The psvLbl_ flag is shared across those
 * calls, so the passive section label is pushed once, by the first source that has something to
 * show.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using UI;
using UI.NumericText;

using Sub.UI.SimpleWindow;
using static Sub.UI.SimpleWindow.FadingObject;

using UserData;

using Common.DetailWin.ScrollHolder;

using TexClusterForImage;

namespace Common.DetailWin.Chara
{
	[UnityEngine.AddComponentMenu("Common/DetailWin/Chara")]
	public sealed class Body : SimpleWindow.BodyBase
	{
		[SerializeField] private Common.CatalogName.Handler name_;
		[SerializeField] private UITextEx ruby_;
		[SerializeField] private Root actressPts_;
		[SerializeField] private Root trustPts_;
		[SerializeField] private ScrollHolder.ScrollHolder holder_;
		[SerializeField] private UIButtonEx closeBtn_;

		/// <summary>パッシブスキルラベル表示</summary>
		private bool psvLbl_ = false;

		/// <summary>
		/// Public entry point that supplies Game.TexManager as the texture manager. The private
		/// overload takes isMine before onClose, so the arguments are reordered here.
		/// </summary>
		public static void create(
			RectTransform parent,
			UserData.Chara data,
			Action onClose = null,
			bool isMine = true)
		{
			create(Game.TexManager, parent, data, isMine, onClose);
		}

		private static void create(
			ManagerRoot texManager,
			RectTransform parent,
			UserData.Chara data,
			bool isMine,
			Action onClose = null)
		{
			// The window's own close callback and closeBtn_ both run onClose before closing. setup
			// runs only in onLoaded, after the prefab instance exists, and the cast expects the
			// loaded body to be this component.
			SimpleWindow.create(
				parent,
				"CharaDetailWindow",
				new Vector2(724,1161),
				FadeInAnim.ZoomOut1,
				FadeOutAnim.ZoomOut1,
				(SimpleWindow sWin)=> {
					if (onClose != null) onClose();
					sWin.close();
				},
				onLoaded:(ret)=>{
					((Body)ret).setup(texManager, data, isMine, onClose);
				});
		}

		private void setup(
			ManagerRoot texManager,
			UserData.Chara data,
			bool isMine,
			Action onClose)
		{
			var msg = MessageTableAccessor.InstanceOrNull;
			var act = ActressTableAccessor.Instance;

			// The reading is looked up by actress id, while the name is set from the character id.
			uint aid = data.ActressId;
			ruby_.text = msg.getMessage(act.getRuby(aid));
			name_.setup(texManager);
			name_.setName(data.Id);
			// Point values are shown only when isMine is true and the actress id is in
			// UserStatus.Instance.actressList; otherwise both roots get null.
			if (isMine) {
				UserData.Actress act_data;
				if (UserStatus.Instance.actressList.TryGetValue(aid, out act_data)) {
					actressPts_.setValue(act_data.AP, false);
					trustPts_.setValue(act_data.LP, false);
				} else {
					actressPts_.setValue(null, false);
					trustPts_.setValue(null, false);
				}
			} else {
				actressPts_.setValue(null, false);
				trustPts_.setValue(null, false);
			}

			holder_.setup(texManager, ScrollHolder.ScrollHolder.Mode.Skill);
			// sp is the sort priority of each pushed row. The fixed rows below take 0 through 11,
			// and the passive section continues from 12.
			int sp = 0;
			holder_.push(new ElemInfo(data, sp++, ElemInfo.Type.CharaSpec));
			holder_.push(new ElemInfo(ElemInfo.Type.SPLabel, sp++));
			holder_.push(new ElemInfo(ElemInfo.Type.Blank, sp++));
			holder_.push(new ElemInfo(data, sp++, ElemInfo.Type.Default));
			holder_.push(new ElemInfo(ElemInfo.Type.ActiveLabel, sp++));
			holder_.push(new ElemInfo(ElemInfo.Type.Blank, sp++));
			holder_.push(new ElemInfo(ElemInfo.Type.SkillTopFrame, sp++));
			holder_.push(new ElemInfo(getElemType(data.ArmEquip.Id), sp++));
			holder_.push(new ElemInfo(data.ArmEquip, sp++, false, data));
			holder_.push(new ElemInfo(getElemType(data.LegEquip.Id), sp++));
			holder_.push(new ElemInfo(data.LegEquip, sp++, true, data));
			holder_.push(new ElemInfo(ElemInfo.Type.Blank, sp++, true));
			
			// The flatten order must match the order of the passiveSkill calls below, because each
			// call reads psvSkillList from the sum of the counts before it. Example: counts 2, 1,
			// 0, 3, 0 give start offsets 0, 2, 3, 3 and 6, and the last valid index is 5.
			var psvSkillList = new List<uint>();
			var charPsvSkillList = getPassiveSkillList(data);
			psvSkillList.AddRange(charPsvSkillList);
			var wepLongPsvSkillList = getPassiveSkillList(data.WepLong);
			psvSkillList.AddRange(wepLongPsvSkillList);
			var wepShortPsvSkillList = getPassiveSkillList(data.WepShort);
			psvSkillList.AddRange(wepShortPsvSkillList);
			var armEquipPsvSkillList = getPassiveSkillList(data.ArmEquip);
			psvSkillList.AddRange(armEquipPsvSkillList);
			var legEquipPsvSkillList = getPassiveSkillList(data.LegEquip);
			psvSkillList.AddRange(legEquipPsvSkillList);
			// With no passive skill or memoca anywhere, the whole passive section, including its
			// surrounding blanks, is skipped.
			if (psvSkillList.Count > 0) {
				holder_.push(new ElemInfo(ElemInfo.Type.Blank, sp++, true));
				sp = passiveSkill(data, sp, psvSkillList, 0);
				// isSetMemoca is passed as hasMemoca so that end flags move from skill rows to the
				// item's memoca rows.
				sp = passiveSkill(data.WepLong, sp, isSetMemoca(data.WepLong), psvSkillList, charPsvSkillList.Count);
				sp = passiveSkill(data.WepShort, sp, isSetMemoca(data.WepShort), psvSkillList, charPsvSkillList.Count + wepLongPsvSkillList.Count);
				sp = passiveSkill(data.ArmEquip, sp, isSetMemoca(data.ArmEquip), psvSkillList, charPsvSkillList.Count + wepLongPsvSkillList.Count + wepShortPsvSkillList.Count);
				sp = passiveSkill(data.LegEquip, sp, isSetMemoca(data.LegEquip), psvSkillList, charPsvSkillList.Count + wepLongPsvSkillList.Count + wepShortPsvSkillList.Count + armEquipPsvSkillList.Count);
				holder_.push(new ElemInfo(ElemInfo.Type.Blank, sp++, true));
			}
			psvSkillList = null;

			closeBtn_.onClick.AddListener(() => { if (onClose != null) onClose(); close(); });
		}

		/// <summary>パッシブスキル一覧を取得</summary>
		private List<uint> getPassiveSkillList(UserData.Chara chara)
		{
			var ret = new List<uint>();
			var lvData = chara.LvData;
			//装備しているものがないったら、ないったら、ない
			if ((lvData.PsvSkills.Length == 0)) {
				return ret;
			}
			getPassiveSkillList(lvData, ref ret);
			return ret;
		}

		/// <summary>パッシブスキル一覧を取得</summary>
		private List<uint> getPassiveSkillList(UserData.Arma arma)
		{
			var ret = new List<uint>();
			var lvData = arma.LvData;
			//装備しているものがないったら、ないったら、ない
			if ((lvData.PsvSkills.Length == 0) && !isSetMemoca(arma)) {
				return ret;
			}
			getPassiveSkillList(lvData, ref ret);
			//メモカ
			for (var i = 0; i < arma.MemocaSlotNum; i++) {
				var mc = arma.getMemoca(i);
				if (mc > 0) {
					ret.Add(mc);
				}
			}
			return ret;
		}

		private void getPassiveSkillList(LvData lvData, ref List<uint> ret)
		{
			// Zero entries are empty slots and are skipped. The display loops also skip ids <= 0,
			// which keeps their indices aligned with this list.
			foreach (var ps in lvData.PsvSkills) {
				if (ps > 0) {
					ret.Add(ps);
				}
			}
		}

		/// <summary>
		/// Returns true as soon as any slot holds a nonzero id; with zero slots it returns false.
		/// </summary>
		private bool isSetMemoca(UserData.Arma arma)
		{
			if (arma.MemocaSlotNum > 0) {
				for (var i = 0; i < arma.MemocaSlotNum; i++) {
					if (arma.getMemoca(i) > 0)
						return true;
				}
			}
			return false;
		}

		private int passiveSkill(UserData.Chara chara, int sortPri, List<uint> psvSkillList, int startIndex)
		{
			var skillList = chara.LvData.PsvSkills;
			var skillAcs = Chara_BaseTableAccessor.Instance;
			// Each nonempty master skill name is mapped to its first catalog id. noneMsterSkill is
			// true when the table lists none or only zeros; in that case, with no level skills,
			// nothing is pushed and sortPri comes back unchanged.
			var masterSkillIds = StrId.cnv(skillAcs.getPassiveSkills(chara.Id).Select(x => {
				return (string.IsNullOrEmpty(x)) ?
					null :
					Chara_SkillsTableAccessor.Instance.getCatalogIds(x).First();
			}));
			bool noneMsterSkill = ((masterSkillIds.Length <= 0) || masterSkillIds.All(_s => 0 == _s));
			if (noneMsterSkill && ((skillList.Length <= 0))) {
				return sortPri;
			}
			if (psvLbl_ == false) {
				psvLbl_ = true;
				sortPri = pushPassiveLabelSkillTopFrame(sortPri);
			}
			// lvs is indexed in parallel with masterSkillIds.
			var lvs = skillAcs.getPassiveSkillsOpenLevel(chara.Id);
			var isLock = false;
			var lockIndex = -1;
			if (noneMsterSkill == false) {
				// Scanning backwards finds lockIndex, the highest master slot whose id is nonzero
				// and whose open level is above the character's level.
				for (int i = masterSkillIds.Length - 1; i >= 0; i--) {
					uint sid = masterSkillIds[i];
					ushort lv = lvs[i];
					if ((0 < sid) && chara.LvData.Lv < lv) {
						isLock = true;
						lockIndex = i;
						break;
					}
				}
			}
			bool isEnd = false;
			// Rows for unlocked skills consume consecutive entries from startIndex. isEnd marks
			// the last entry of the whole flattened list, but the flag is withheld while locked
			// rows still follow.
			for (var i = 0; i < skillList.Length; i++) {
				if (skillList[i] <= 0) continue;
				isEnd = (psvSkillList.Count - 1) <= startIndex;
				var isEnd_ = isLock ? false : isEnd;
				holder_.push(new ElemInfo(ElemInfo.Type.PassiveSkill, psvSkillList[startIndex], sortPri++, isEnd_));
				startIndex++;
			}
			if (isLock) {
				// Locked rows carry the open level instead of a skill id. Only the row at
				// lockIndex can get the end flag, and only if the last unlocked row was the
				// overall last. Example: at Lv 10 with nonzero slots opening at 5, 15 and 20,
				// lockIndex is 2, rows for 15 and 20 are pushed, and only the 20 row can end the
				// list.
				for (int i = 0; i < masterSkillIds.Length; i++) {
					uint sid = masterSkillIds[i];
					ushort lv = lvs[i];
					if ((0 < sid) && chara.LvData.Lv < lv) {
						var isEnd_ = isEnd ? (lockIndex <= i) : false;
						holder_.push(new ElemInfo(lv, sortPri++, isEnd_));
					}
				}
			}
			return sortPri;
		}

		private int passiveSkill(UserData.Equip equip, int sortPri, bool hasMemoca, List<uint> psvSkillList, int startIndex)
		{
			var acs = Equipment_BaseTableAccessor.Instance;
			// Reads the master skills and their open levels from the equipment table by id, then
			// defers to the shared Arma overload.
			var masterSkills = StrId.cnv(acs.getPassiveSkills(equip.Id));
			var openLvs = acs.getPassiveSkillsOpenLevel(equip.Id);
			return passiveSkill(equip, sortPri, hasMemoca, psvSkillList, masterSkills, openLvs, startIndex);
		}

		private int passiveSkill(UserData.Wep wep, int sortPri, bool hasMemoca, List<uint> psvSkillList, int startIndex)
		{
			var acs = Weapon_BaseTableAccessor.Instance;
			// Same as the equipment wrapper, but reads from the weapon table.
			var masterSkills = StrId.cnv(acs.getPassiveSkills(wep.Id));
			var openLvs = acs.getPassiveSkillsOpenLevel(wep.Id);
			return passiveSkill(wep, sortPri, hasMemoca, psvSkillList, masterSkills, openLvs, startIndex);
		}

		private int passiveSkill(UserData.Arma arma, int sortPri, bool hasMemoca, List<uint> psvSkillList, uint[] masterSkills, ParameterTable.IArray<ushort> openLvs, int startIndex)
		{
			var skillList = arma.LvData.PsvSkills;
			// Same flow as the character version, plus a header row for the item's slot and
			// trailing memoca rows. The early return also requires no memoca, so an item whose
			// only entries are memocas still gets the section label.
			bool noneMsterSkill = ((masterSkills.Length <= 0) || masterSkills.All(_s => 0 == _s));
			if (noneMsterSkill && ((skillList.Length <= 0)) && !hasMemoca) {
				return sortPri;
			}
			if (psvLbl_ == false) {
				psvLbl_ = true;
				sortPri = pushPassiveLabelSkillTopFrame(sortPri);
			}
			var isLock = false;
			var lockIndex = -1;
			if (noneMsterSkill == false) {
				for (int i = masterSkills.Length - 1; i >= 0; i--) {
					uint sid = masterSkills[i];
					ushort lv = openLvs[i];
					if ((0 < sid) && arma.LvData.Lv < lv) {
						isLock = true;
						lockIndex = i;
						break;
					}
				}
			}
			bool isEnd = false;
			bool isFirst = false;
			for (var i = 0; i < skillList.Length; i++) {
				if (skillList[i] <= 0) continue;
				// The item header is pushed once, before the first skill row. isFirst is passed on
				// to memoca so that the header is not repeated.
				if (!isFirst) {
					isFirst = true;
					holder_.push(new ElemInfo(getElemType(arma.Id), sortPri++));
				}
				isEnd = (psvSkillList.Count - 1) <= startIndex;
				// When memocas follow, no skill or locked row gets the end flag.
				var isEnd_ = (!hasMemoca) && (isLock ? false : isEnd);
				holder_.push(new ElemInfo(ElemInfo.Type.PassiveSkill, psvSkillList[startIndex], sortPri++, isEnd_));
				startIndex++;
			}
			if (isLock) {
				for (int i = 0; i < masterSkills.Length; i++) {
					uint sid = masterSkills[i];
					ushort lv = openLvs[i];
					if ((0 < sid) && arma.LvData.Lv < lv) {
						var isEnd_ = (!hasMemoca) && (isEnd ? (lockIndex <= i) : false);
						holder_.push(new ElemInfo(lv, sortPri++, isEnd_));
					}
				}
			}
			// memoca continues at startIndex, just past this item's skills in the flattened list.
			sortPri = memoca(arma, sortPri, psvSkillList, startIndex, isFirst);
			return sortPri;
		}

		private int pushPassiveLabelSkillTopFrame(int sortPri)
		{
			// Pushes the section label, a blank and the top frame, and returns sortPri advanced by
			// three.
			holder_.push(new ElemInfo(ElemInfo.Type.PassiveLabel, sortPri++, false));
			holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, true));
			holder_.push(new ElemInfo(ElemInfo.Type.SkillTopFrame, sortPri++, false));
			return sortPri;
		}

		private int memoca(UserData.Arma arma, int sortPri, List<uint> psvSkillList, int startIndex, bool nameLbl)
		{
			// Reads each slot once and pushes one CustomInfoMini row per nonzero id, taking ids
			// from psvSkillList in the order getPassiveSkillList(Arma) appended them. The end flag
			// is set when the row uses the last index of the flattened list.
			if (arma.MemocaSlotNum > 0) {
				var memocaList = new uint[arma.MemocaSlotNum];
				var hasMemoca = false;
				for (var i = 0; i < arma.MemocaSlotNum; i++) {
					memocaList[i] = arma.getMemoca(i);
					if (memocaList[i] > 0)
						hasMemoca = true;
				}
				if (hasMemoca) {
					for (var i = 0; i < memocaList.Length; i++) {
						if (memocaList[i] > 0) {
							if (!nameLbl) {
								nameLbl = true;
								holder_.push(new ElemInfo(getElemType(arma.Id), sortPri++));
							}
							holder_.push(new ElemInfo(ElemInfo.Type.CustomInfoMini, psvSkillList[startIndex], sortPri++, ((psvSkillList.Count - 1) == startIndex)));
							startIndex++;
						}
					}
				}
				memocaList = null;
			}
			return sortPri;
		}

		private ElemInfo.Type getElemType(uint uid)
		{
			// Maps the catalog category of uid to a header row type. An id in any other category
			// makes the dictionary indexer throw KeyNotFoundException. The map is rebuilt on every
			// call.
			var equip = new Dictionary<CatalogTableAccessor.Category, ElemInfo.Type>{
				{CatalogTableAccessor.Category.WeaponL, ElemInfo.Type.LongWeaponMiniSkillHeader},
				{CatalogTableAccessor.Category.WeaponS, ElemInfo.Type.ShortWeaponMiniSkillHeader},
				{CatalogTableAccessor.Category.EquipA, ElemInfo.Type.ArmEquipMiniSkillHeader},
				{CatalogTableAccessor.Category.EquipL, ElemInfo.Type.LegEquipMiniSkillHeader}
			};
			var acs = CatalogTableAccessor.InstanceOrNull;
			var category = acs.get(uid).category;
			return equip[category];
		}

		private void OnDestroy()
		{
			// Clears the references to the serialized components when this object is destroyed.
			name_ = null;
			ruby_ = null;
			actressPts_ = null;
			trustPts_ = null;
			closeBtn_ = null;
			holder_ = null;
		}
	}
}
