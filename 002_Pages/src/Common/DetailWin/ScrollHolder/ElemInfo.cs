/*
 * Describes one row of the detail scroll list: its row type, the priority that orders it, whether
 * it closes a group, and the data its component reads. Each constructor fills only the fields its
 * kind of row needs. The rest keep their defaults, such as null data, a zero uid or a zero open
 * level. All fields are readonly; only the change-button callback can be set after construction.
 */
using System;
using UnityEngine;
using Common.PageLayout.BaseHolders;

namespace Common.DetailWin.ScrollHolder
{
    public class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo
    {
        /// <summary>
        /// Picks the prefab an Elem instantiates; Default has no prefab and only marks that the
        /// type should be inferred from data.
        /// </summary>
        public enum Type
        {
            Default                     = -1,
            SkillBody                   = 0,
            SPLabel                     = 1,
            LongWeaponMiniSkillHeader   = 2,
            ShortWeaponMiniSkillHeader  = 3,
            ArmEquipMiniSkillHeader     = 4,
            LegEquipMiniSkillHeader     = 5,
            PassiveLabel                = 6,
            PassiveSkill                = 7,
            LockPassiveSkill            = 8,
            CustomLabel                 = 9,
            CustomInfo                  = 10,
            CustomInfoMini              = 11,
            WeaponSpec                  = 12,
            EquipSpec                   = 13,
            ActiveLabel                 = 14,
            ActiveSkill                 = 15,
            Flavour                     = 16,
            CharaSpec                   = 17,
            SkillTopFrame               = 18,
            Blank                       = 19,
            EvoTree                     = 20,
            EvoTreeLabel                = 21,
        };

        /// <summary>
        /// Lower values come first; ScrollHolder.push inserts rows by this value.
        /// </summary>
        public readonly int                 sortPriority;
        public readonly Type                type;
        public readonly UserData.BaseWithLvData data = null;
        public readonly uint                uid = 0;
        /// <summary>
        /// Passed on to the row; Body sets it on rows that end a section of the list.
        /// </summary>
        public readonly bool                isLast;
        public readonly ushort              skillOpenLv = 0;
        public readonly UserData.BaseWithLvData subData = null;
        public readonly uint[] ids = null;

        /// <summary>
        /// Always zero for these rows.
        /// </summary>
        public override uint CatId { get { return 0; } }

        // コンストラクタ
        public ElemInfo(
            Type type,
            int pri,
            bool isLast = false)
        {
            this.type = type;
            this.sortPriority = pri;
            this.isLast = isLast;
        }
        public ElemInfo(
            UserData.BaseWithLvData data,
            int pri,
            Type type = Type.Default)
        {
            // With Default, Chara, Equip and Wep data all map to SkillBody; other data leaves the
            // field at its default value 0, which is also SkillBody.
            if (type == Type.Default)
            {
                if (data is UserData.Chara || data is UserData.Equip)
                    this.type = Type.SkillBody;
                else if (data is UserData.Wep)
                    this.type = Type.SkillBody;
            }
            else
                this.type = type;

            this.sortPriority = pri;
            this.data = data;
        }
        public ElemInfo(
            Type type,
            uint uid,
            int pri,
            bool isLast = false)
        {
            this.type = type;
            this.sortPriority = pri;
            this.isLast = isLast;
            this.uid = uid;
        }

        public ElemInfo(UserData.Equip equipData, int pri, bool isLast = false, UserData.Chara charaData = null)
        {
            // Equipment rows are always ActiveSkill; the optional character is kept as subData,
            // which stays null otherwise.
            type = Type.ActiveSkill;
            sortPriority = pri;
            data = equipData;
            this.isLast = isLast;

            if (charaData != null) {
                subData = charaData;
            }
        }

        public ElemInfo(ushort openLv, int pri, bool isLast = false)
        {
            // Locked passive rows carry only the level at which the skill opens.
            this.type = Type.LockPassiveSkill;
            this.skillOpenLv = openLv;
            this.sortPriority = pri;
            this.isLast = isLast;
        }

        //進化ツリー用
        public ElemInfo(UserData.Arma data, uint[] evo, int pri)
        {
            // Evolution tree rows keep the Arma data and the given id array by reference.
            type = Type.EvoTree;
            this.data = data;
            ids = evo;
            this.sortPriority = pri;
        }

        /// <summary>
        /// Set through setOnChangeBtn; Body sets it on the SP label row to open the skill selector.
        /// </summary>
        public Action OnChangeBtn { get; private set; }

        public void setOnChangeBtn(Action proc)
        {
            OnChangeBtn = proc;
        }
    }
}
