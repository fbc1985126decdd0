/*
 * Shows a popup listing a character's skills in one sorted scroll list. The list holds the SP
 * skill with a button to change it, the body info and the active skills of the arm and leg
 * equipment. A passive section follows, gathered from the character, both weapons and both
 * equipment pieces, including memoca slots. Rows get increasing priorities, so they appear in push
 * order, and choosing a new SP skill updates the character and rebuilds every row. When the window
 * is destroyed, an SP skill change since opening is sent through the unit modify API, and onClose
 * receives whether it changed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UI;
using Sub.UI.SimpleWindow;
using static Extensions;
using Sub.UI;
using UniRx;
using Common.DetailWin.ScrollHolder;

namespace Common.DetailWin.Skill
{
    [AddComponentMenu("Common/DetailWin/Skill")]
    public sealed class Body : SimpleWindow.BodyBase
    {
        [SerializeField] ScrollHolder.ScrollHolder holder_;
        [SerializeField] UIButtonEx closeBtn_;

        /// <summary>
        /// Holds the SP skill id as it was at setup; OnDestroy compares the current id against it.
        /// </summary>
        SkillDataChecker skillDataChecker_;

        Action<bool> onClose_;
        /// <summary>
        /// Whether the shared passive label block was pushed in the current rebuild; it is cleared
        /// at the start of each rebuild so the block appears once.
        /// </summary>
        bool psvLbl_ = false;
        RectTransform parentTrans_;
        UserData.Chara data_;

        /// <summary>武器/防具 スキル詳細</summary>
        public static void create(RectTransform parent, UserData.Chara data, Action<bool> onClose)
        {
            create(Game.TexManager, parent, data, onClose);
        }

        static void create(
            TexClusterForImage.ManagerRoot texManager,
            RectTransform parent,
            UserData.Chara data,
            Action<bool> onClose)
        {
            // Creates the window at a fixed size and hands the created body to setup with the same
            // arguments.
            SimpleWindow.create(
                parent,
                "SkillDetailWindow",
                new Vector2(690.0f, 719.0f),
                FadingObject.FadeInAnim.ZoomOut1,
                FadingObject.FadeOutAnim.ZoomOut1,
                (SimpleWindow a) => 
                {
                    // onClose gets false here only when no body exists, since an existing body
                    // reports through its own OnDestroy.
                    if (a.Body == null) {
                        onClose?.Invoke(false); 
                    }
                    a.close(false, null, true); 
                },
                false, 
                false,
                (ret) => (ret as Body).setup(texManager, parent, data, onClose)
            );
        }

		/// <summary>
		/// The checker is created before the first rebuild, so it records the SP skill as it was
		/// when the window opened.
		/// </summary>
		void setup(
            TexClusterForImage.ManagerRoot texManager,
            RectTransform parent,
            UserData.Chara data,
            Action<bool> onClose)
        {
            this.parentTrans_ = parent;

            // データ詳細
            data_ = data;

            // main
            onClose_ = onClose;

            // 各リストを
            skillDataChecker_ = new SkillDataChecker(data);

            closeBtn_.onClick.AddListener(() =>
            {
                close(null, false);
            });

            // スクロールビューセットアップ
            holder_.setup(texManager);

            rebuildHolder();
        }

        private void rebuildHolder()
        {
            // Clearing the flag and all rows lets a rebuild after an SP change start from scratch;
            // sortPri restarts at 0 and grows by one per row, so push appends rows in call order.
            psvLbl_ = false;
            holder_.removeAll();

            int sortPri = 0;

            // SP
            {
                var spLbl = new ElemInfo(ElemInfo.Type.SPLabel, sortPri++, false);
                spLbl.setOnChangeBtn(() =>
                {
                        // Opens the skill selector; picking the current SP skill does nothing, and
                        // any other id is written to the character before the list is rebuilt.
                        Common.SkillSelectWin.Body.create(this.parentTrans_, this.data_, (uint newSklId)=>
                        {
                            if(newSklId == this.data_.SpSklId) {
                                return;
                            }
                            data_.setSpSkill(newSklId);
                            this.rebuildHolder();
                        });
                });
                holder_.push(spLbl);
            }
            
            holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, false));

            // body info
            holder_.push(new ElemInfo(data_, sortPri++));
            
            // ACTIVE
            {
                var actLbl = new ElemInfo(ElemInfo.Type.ActiveLabel, sortPri++, false);
                holder_.push(actLbl);
                holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, false));
            }

            // schl top
            holder_.push(new ElemInfo(ElemInfo.Type.SkillTopFrame, sortPri++, false));

            // The arm equipment's header type comes from its catalog category and is followed by
            // its ActiveSkill row, which carries the character as subData.
            holder_.push(new ElemInfo(getElemType(data_.ArmEquip.Id), sortPri++, false));

            // 防具
            holder_.push(new ElemInfo(data_.ArmEquip, sortPri++, false, data_));

            holder_.push(new ElemInfo(getElemType(data_.LegEquip.Id), sortPri++, false));

            // 脚
            holder_.push(new ElemInfo(data_.LegEquip, sortPri++, true, data_));

            holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, false));
            
            /*
             * PSV
             */
            var psvSkillList = new System.Collections.Generic.List<uint>();

            // Passive ids are gathered in a fixed order: character, long weapon, short weapon,
            // arm, leg. Each passiveSkill call below gets the count of ids before its own slice as
            // startIndex; with 2 character ids and 1 long weapon id, the short weapon starts
            // reading at index 2.
            var charaPsv = getPassiveSkillList(data_);
            psvSkillList.AddRange(charaPsv);

            var wepLongPsv = getPassiveSkillList(data_.WepLong);
            psvSkillList.AddRange(wepLongPsv);

            var wepShortPsv = getPassiveSkillList(data_.WepShort);
            psvSkillList.AddRange(wepShortPsv);

            var armEquipPsv = getPassiveSkillList(data_.ArmEquip);
            psvSkillList.AddRange(armEquipPsv);

            var legEquipPsv = getPassiveSkillList(data_.LegEquip);
            psvSkillList.AddRange(legEquipPsv);

            // The passive section and its surrounding blank rows appear only if some source gave
            // at least one id.
            if (psvSkillList.Count > 0)
            {
                holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, true));

                // チャラの
                sortPri = passiveSkill(data_, sortPri, psvSkillList, 0);

                // 武器（長）
                sortPri = passiveSkill(data_.WepLong, sortPri, isSetMemoca(data_.WepLong), psvSkillList, charaPsv.Count);

                // 武器（短）
                sortPri = passiveSkill(data_.WepShort, sortPri, isSetMemoca(data_.WepShort), psvSkillList, charaPsv.Count + wepLongPsv.Count);

                // 防具
                sortPri = passiveSkill(data_.ArmEquip, sortPri, isSetMemoca(data_.ArmEquip), psvSkillList, charaPsv.Count + wepLongPsv.Count + wepShortPsv.Count);

                // 脚
                sortPri = passiveSkill(data_.LegEquip, sortPri, isSetMemoca(data_.LegEquip), psvSkillList, charaPsv.Count + wepLongPsv.Count + wepShortPsv.Count + armEquipPsv.Count);

                holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, true));
            }
            psvSkillList = null;
        }


        /// <summary>
        /// Returns the non-zero passive ids of the character's current level data, or an empty list
        /// when that array is empty.
        /// </summary>
        System.Collections.Generic.List<uint> getPassiveSkillList(UserData.Chara chara)
        {
            var ret = new System.Collections.Generic.List<uint>();

            var lvData = chara.LvData;
            
            if(lvData.PsvSkills.Length <= 0)
                return ret;

            this.getPassiveSkillList(lvData, ref ret);
            
            return ret;
        }
        System.Collections.Generic.List<uint> getPassiveSkillList(UserData.Arma arma)
        {
            var ret = new System.Collections.Generic.List<uint>();

            var lvData = arma.LvData;

            // The list is empty only when there are no level passives and no filled memoca slot.
            // Otherwise non-zero level passives come first, then non-zero memoca ids in slot
            // order, which is the order memoca reads them back.
            if (lvData.PsvSkills.Length <= 0 
                && !isSetMemoca(arma)
                )
                return ret;

            this.getPassiveSkillList(lvData, ref ret);

            // メモカを
            for (int i = 0; i < arma.MemocaSlotNum; ++i) {
                var mc = arma.getMemoca(i);
                if (mc != 0) {
                    ret.Add(mc);
                }
            }
            
            return ret;
        }
        /// <summary>
        /// Appends non-zero ids only, so the flat list has no zeros and its indexes line up with
        /// the loops in passiveSkill that skip zeros.
        /// </summary>
        void getPassiveSkillList(UserData.LvData lvData, ref System.Collections.Generic.List<uint> ret)
        {
            foreach (var lvPsv in lvData.PsvSkills)
            {
                if (lvPsv != 0)
                {
                    ret.Add(lvPsv);
                }
            }
        }
        /// <summary>
        /// True when any memoca slot holds a non-zero id.
        /// </summary>
        private bool isSetMemoca(UserData.Arma arma)
        {
            if (arma.MemocaSlotNum > 0)
            {
                for (int i = 0; i < arma.MemocaSlotNum; ++i)
                    if (arma.getMemoca(i) != 0)
                        return true;
            }
            return false;
        }        

        /// <summary>
        /// Pushes one PassiveSkill row for each non-zero entry of the character's level data, taken from
        /// psvSkillList starting at startIndex, then a LockPassiveSkill row for each master skill
        /// above the current level. Returns the next priority.
        /// </summary>
        int passiveSkill(UserData.Chara chara, int sortPri, System.Collections.Generic.List<uint> psvSkillList, int startIndex)
        {
            var plvPsvs = chara.LvData.PsvSkills;

            var charaTb = Chara_BaseTableAccessor.Instance;
            // Master passive ids come from the character table and pair by index with the open
            // levels read below.
            var psvs = StrId.cnv(charaTb.getPassiveSkills(chara.Id));
            // Master data counts as absent when the table gives no ids or only zeros.
            bool isNoneMsaterData = psvs.Length <= 0 || System.Linq.Enumerable.All(psvs, _s => _s == 0);
            
            // Nothing is pushed, not even the label, when there is neither master data nor level
            // data.
            if (isNoneMsaterData && plvPsvs.Length <= 0)
              return sortPri;

            // Whichever source first has something to show pushes the passive label block.
            if(! psvLbl_){
                psvLbl_ = true;
                sortPri = this.pushPassiveLabelSkillTopFrame(sortPri);
            }

            var openLevels = charaTb.getPassiveSkillsOpenLevel(chara.Id);
            var isLockPrgTiming = false;
            var lockPsvIndex = -1;
            // Scanning backward, the first hit is the highest index whose master skill is non-zero
            // and opens above the character's level; that row is the final locked one.
            if(!isNoneMsaterData)
            {
                // ロックされているものを探す
                for (int i = psvs.Length - 1; 0 <= i; --i)
                {
                    var psv = psvs[i];
                    var openLv = openLevels[i];
                    if (0 < psv && chara.LvData.Lv < openLv)
                    {
                        isLockPrgTiming = true;  
                        lockPsvIndex = i;  // 1番最後に見つけたロックがかかるものを取得
                        break;
                    }
                }
            }
            bool el_last = false; // 最後要素か
            // Zero entries of PsvSkills are skipped here, because zeros were dropped when the
            // list was built.
            for (int i = 0; i < plvPsvs.Length; ++i)
            {
                if (plvPsvs[i] == 0) continue;
                // The row is last in the whole list when startIndex reaches the final index, but
                // never while locked rows follow.
                el_last = (psvSkillList.Count - 1 <= startIndex);
                bool isLast = (isLockPrgTiming == false ? el_last : false);
                holder_.push(new ElemInfo(ElemInfo.Type.PassiveSkill, psvSkillList[startIndex], sortPri++, isLast));
                startIndex++;
            }

            if (isLockPrgTiming)
            {
                for (int i = 0; i < psvs.Length; ++i)
                {
                    var psv = psvs[i];
                    var openLv = openLevels[i];
                    if (0 < psv && chara.LvData.Lv < openLv)
                    {
                        // Only the locked row at lockPsvIndex can be last, and only when the final
                        // unlocked row reached the end of the list; with locked indexes 1 and 3,
                        // lockPsvIndex is 3 and index 1 is never last.
                        bool  isLast = (el_last && ! (lockPsvIndex > i));
                        holder_.push(new ElemInfo(openLv, sortPri++, isLast));
                    }
                }
            }

            return sortPri;
        }

        /// <summary>
        /// Reads the equipment's master passive ids and open levels and hands them to the shared
        /// Arma version.
        /// </summary>
        int passiveSkill(UserData.Equip equip, int sortPri, bool hasMemoca, System.Collections.Generic.List<uint> psvSkillList, int startIndex)
        {
            var equipTb = Equipment_BaseTableAccessor.Instance;
            var masterSkills = StrId.cnv(equipTb.getPassiveSkills(equip.Id));
            var openLvs = equipTb.getPassiveSkillsOpenLevel(equip.Id);

            return passiveSkill(equip, sortPri, hasMemoca, psvSkillList, masterSkills, openLvs, startIndex);
        }

        /// <summary>
        /// Same as the equipment overload, but reads the weapon table.
        /// </summary>
        int passiveSkill(UserData.Wep wep, int sortPri, bool hasMemoca, System.Collections.Generic.List<uint> psvSkillList, int startIndex)
        {
            var wepTb = Weapon_BaseTableAccessor.Instance;
            var masterSkills = StrId.cnv(wepTb.getPassiveSkills(wep.Id));
            var openLvs = wepTb.getPassiveSkillsOpenLevel(wep.Id);

            return passiveSkill(wep, sortPri, hasMemoca, psvSkillList, masterSkills, openLvs, startIndex);
        }

        int passiveSkill(UserData.Arma arma, int sortPri, bool hasMemoca, 
            System.Collections.Generic.List<uint> psvSkillList, uint[] masterSkills, ParameterTable.IArray<ushort> openLvs,
            int startIndex)
        {
            var plvPsvs = arma.LvData.PsvSkills;
            bool isNoneMsaterData = masterSkills.Length <= 0 || System.Linq.Enumerable.All(masterSkills, _s => _s == 0);
            // Unlike the character version, a filled memoca slot alone is enough to show this
            // source.
            if (isNoneMsaterData && plvPsvs.Length <= 0 && !hasMemoca)
                return sortPri;

            if (!psvLbl_) {
                psvLbl_ = true;
                sortPri = this.pushPassiveLabelSkillTopFrame(sortPri);
            }

            var isLockPrgTiming = false;
            var lockPsvIndex = -1;
            if (!isNoneMsaterData)
            {
                // ロックされているものを探す
                for (int i = masterSkills.Length - 1; 0 <= i; --i) {
                    var psv = masterSkills[i];
                    var openLv = openLvs[i];
                    if (0 < psv && arma.LvData.Lv < openLv) {
                        isLockPrgTiming = true;
                        lockPsvIndex = i;  // 1番最後に見つけたロックがかかるものを取得
                        break;
                    }
                }
            }

            bool el_last = false; // 最後要素か
            // Tracks whether the category header was pushed before the first non-zero level
            // passive; memoca receives the flag and adds the header only if none was pushed.
            bool firstLbl = false;
            for (int i = 0; i < plvPsvs.Length; ++i)
            {
                if (plvPsvs[i] == 0) continue;
                if (!firstLbl) {
                    firstLbl = true;
                    holder_.push(new ElemInfo(getElemType(arma.Id), sortPri++, false));
                }
                el_last = (psvSkillList.Count - 1 <= startIndex);
                // When memoca rows follow, no passive or locked row of this source is marked last.
                bool isLast = (!hasMemoca && (isLockPrgTiming == false ? el_last : false));
                holder_.push(new ElemInfo(ElemInfo.Type.PassiveSkill, psvSkillList[startIndex], sortPri++, isLast));
                startIndex++;
            }
            
            if (isLockPrgTiming)
            {
                for (int i = 0; i < masterSkills.Length; ++i)
                {
                    var psv = masterSkills[i];
                    var openLv = openLvs[i];
                    if (0 < psv && arma.LvData.Lv < openLv)
                    {
                        bool isLast = !hasMemoca && (el_last != false && !(lockPsvIndex > i));
                        holder_.push(new ElemInfo(openLv, sortPri++, isLast));
                    }
                }
            }
            
            // Memoca rows keep reading psvSkillList from where the level passives stopped.
            sortPri = memoca(arma, sortPri, psvSkillList, startIndex, firstLbl);
            return sortPri;
        }

        /// <summary>
        /// Pushes the label, a blank and a top frame, and returns the priority after them.
        /// </summary>
        int pushPassiveLabelSkillTopFrame(int sortPri)
        {
            holder_.push(new ElemInfo(ElemInfo.Type.PassiveLabel, sortPri++, false));
            holder_.push(new ElemInfo(ElemInfo.Type.Blank, sortPri++, true));
            holder_.push(new ElemInfo(ElemInfo.Type.SkillTopFrame, sortPri++, false));
            return sortPri;
        }

        int memoca(
            UserData.Arma arma,
            int sortPri, 
            System.Collections.Generic.List<uint> psvSkillList,
            int startIndex,
            bool nameLbl)
        {

            if (arma.MemocaSlotNum > 0)
            {
                // Slots are copied first, and rows are pushed only if at least one is non-zero.
                var mcArray = new uint[arma.MemocaSlotNum];
                var isMemoca = false;
                for (int i = 0; i < arma.MemocaSlotNum; ++i) {
                    mcArray[i] = arma.getMemoca(i);
                    if (mcArray[i] != 0) {
                        isMemoca = true;
                    }
                }
                if (isMemoca) {
                    for (int i = 0; i < mcArray.Length; ++i) {
                        if (mcArray[i] != 0) {
                            if (!nameLbl) {
                                nameLbl = true;
                                holder_.push(new ElemInfo(getElemType(arma.Id), sortPri++, false));
                            }
                            // Each filled slot becomes a CustomInfoMini row holding the next id
                            // from the list, marked last when it uses the list's final index.
                            holder_.push(new ElemInfo(ElemInfo.Type.CustomInfoMini, psvSkillList[startIndex], sortPri++, (psvSkillList.Count - 1 == startIndex)));
                            startIndex++;
                        }
                    }
                }
                
                mcArray = null;
            }
            return sortPri;
        }

        /// <summary>
        /// Maps the catalog category of the id to a mini skill header type; any category other than
        /// the four listed makes the lookup throw.
        /// </summary>
        ElemInfo.Type getElemType(uint uid)
        {
            var endic = new System.Collections.Generic.Dictionary<CatalogTableAccessor.Category, ElemInfo.Type>() {
                { CatalogTableAccessor.Category.WeaponL, ElemInfo.Type.LongWeaponMiniSkillHeader },
                { CatalogTableAccessor.Category.WeaponS, ElemInfo.Type.ShortWeaponMiniSkillHeader },
                { CatalogTableAccessor.Category.EquipA, ElemInfo.Type.ArmEquipMiniSkillHeader },
                { CatalogTableAccessor.Category.EquipL, ElemInfo.Type.LegEquipMiniSkillHeader },
            };
            
            var catTb = CatalogTableAccessor.InstanceOrNull;
            var category = catTb.get(uid).category;
            return endic[category];
        }


        //============================================================


        void OnDestroy()
        {
            // The references are dropped first; data_ and the checker are still read below.
            holder_ = null;
            closeBtn_ = null;

            // Only an SP skill change triggers the update. It sends the unit's key, the unique ids
            // of its four items and the SP skill key, and Subscribe starts the call.
            if (skillDataChecker_.isChanged())
            {
                var par = new System.Collections.Generic.Dictionary<string, object>();
                par.Add("unit_id", Singleton<Chara_BaseTableAccessor>.Instance.getKeyFromHash(this.data_.Id));
                par.Add("combat_weapon_number", this.data_.WepShort.UniqueId);
                par.Add("shooting_weapon_number", this.data_.WepLong.UniqueId);
                par.Add("arm_number", this.data_.ArmEquip.UniqueId);
                par.Add("leg_number", this.data_.LegEquip.UniqueId);
                par.Add("sp_skill_id", Singleton<SkillactiveTableAccessor>.Instance.getKeyFromHash(this.data_.SpSklId));
                WebApi.Caller.api_unit_modify(par).Subscribe();
            }

            // onClose gets the same changed flag, so the caller learns whether the SP skill was
            // modified.
            onClose_(skillDataChecker_.isChanged());
        }

        /// <summary>
        /// Records the SP skill id at construction and compares it with the character's current
        /// one; no other field is tracked.
        /// </summary>
        class SkillDataChecker
        {
            UserData.Chara chara_;

            /** スキルが変更されたか？ */
            uint  spSkl_;

            public SkillDataChecker(UserData.Chara chara)
            {
                this.chara_ = chara;
                this.spSkl_ = chara.SpSklId;
            }

            public bool isChanged()
            {
                if (spSkl_ != chara_.SpSklId) return true;

                return false;
            }
        };
    }
}
