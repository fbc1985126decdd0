namespace Common.Avatar
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Weapon parts that follow the avatar's state: the weapon sync table names, for each avatar
    /// state, the state a weapon of the category plays. Other weapons have no column and play the
    /// avatar's state of the same name, where their animator has it.
    /// </summary>
    public abstract class WeaponPartsSyncAnimController : PartsSyncAnimController
    {
        public enum Category
        {
            Melee,
            SP_Melee,
            LongWeapon,
            LongSpWeapon,
            OtherWeapon,
            OtherSpWeapon,
        }

        private readonly Category category_;

        protected WeaponPartsSyncAnimController(IEnumerable<Transform> targets, Category category)
            : base(targets)
        {
            category_ = category;
            setupSyncData();
        }

        protected override Dictionary<string, int> getSyncDataCore()
        {
            var tbl = Avatar_Weapon_Sync_AnimationTableAccessor.Instance;
            return convertHashMap(tbl.Keys.ToDictionary(key => key, key => getWeaponState(tbl, key)));
        }

        private string getWeaponState(Avatar_Weapon_Sync_AnimationTableAccessor tbl, string avatarState)
        {
            switch (category_) {
            case Category.Melee: return tbl.getMeleeWeapon(avatarState);
            case Category.SP_Melee: return tbl.getSpMeleeWeapon(avatarState);
            case Category.LongWeapon: return tbl.getShotWeapon(avatarState);
            case Category.LongSpWeapon: return tbl.getSpShotWeapon(avatarState);
            default: return avatarState;
            }
        }
    }
}
