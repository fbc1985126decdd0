namespace Common.Avatar
{
    using System.Collections.Generic;

    /// <summary>
    /// Picks the clips an avatar loads: a map from each original clip of the controller to the
    /// clip that overrides it, by the animation mode of the avatar's setting and its parts.
    /// </summary>
    public class AnimationSelector
    {
        private const string BATTLE_ANIM_KEY = "battle";
        private const string ORGANIZATION_ANIM_KEY = "organization";

        /// <summary>Parts are body, arm and leg in that order.</summary>
        public Dictionary<string, string> getAnimClipPairs(AvatarSetting setting, string[] animStateNames, uint chrBaseIdHash, AvatarAssetsCache.BlendingParts[] parts, string shortWeaponId, string longWeaponId, string spAttackId, AnimationRule.Param exParam = null)
        {
            switch (setting.AnimMode) {
            case AvatarSetting.AnimationMode.Battle:
                return getBattleAnimClipPairs(chrBaseIdHash, parts, shortWeaponId, longWeaponId, spAttackId, exParam);
            case AvatarSetting.AnimationMode.Organization:
                return getOptimaizeAnimClipPairs(animStateNames, chrBaseIdHash, parts, shortWeaponId, longWeaponId, exParam);
            case AvatarSetting.AnimationMode.Custom_Home:
                return getCustomHomeAnimClipPairs(animStateNames, chrBaseIdHash, parts, shortWeaponId, longWeaponId, spAttackId, exParam);
            default:
                return getHomeAnimClipPairs(animStateNames, chrBaseIdHash, parts, exParam);
            }
        }

        /// <summary>The states listed under a key of the state set table; none when the key is missing.</summary>
        protected string[] getStateIds(string key)
        {
            var tbl = Avatar_State_Set_ListTableAccessor.Instance;
            return tbl.containsKey(key) ? tbl.getStates(key).toArray() : new string[0];
        }

        /// <summary>A battle avatar plays every battle state, whatever the caller names.</summary>
        protected virtual Dictionary<string, string> getBattleAnimClipPairs(uint chrBaseIdHash, AvatarAssetsCache.BlendingParts[] parts, string shortWeaponId, string longWeaponId, string spAttackId, AnimationRule.Param exParam = null)
        {
            return AnimationRule.getBattleMode(getStateIds(BATTLE_ANIM_KEY), chrBaseIdHash, parts[0].Id, parts[1].Id, parts[2].Id, shortWeaponId, longWeaponId, spAttackId, exParam);
        }

        protected virtual Dictionary<string, string> getOptimaizeAnimClipPairs(string[] animStateNames, uint chrBaseIdHash, AvatarAssetsCache.BlendingParts[] parts, string shortWeaponId, string longWeaponId, AnimationRule.Param exParam = null)
        {
            var states = (animStateNames == null || animStateNames.Length == 0) ? getStateIds(ORGANIZATION_ANIM_KEY) : animStateNames;
            return AnimationRule.getOptimaizeMode(states, chrBaseIdHash, parts[0].Id, parts[1].Id, parts[2].Id, shortWeaponId, longWeaponId, exParam);
        }

        protected virtual Dictionary<string, string> getHomeAnimClipPairs(string[] animStateNames, uint chrBaseIdHash, AvatarAssetsCache.BlendingParts[] parts, AnimationRule.Param exParam = null)
        {
            return AnimationRule.getHomeMode(animStateNames ?? new string[0], chrBaseIdHash, parts[0].Id, exParam);
        }

        protected virtual Dictionary<string, string> getCustomHomeAnimClipPairs(string[] animStateNames, uint chrBaseIdHash, AvatarAssetsCache.BlendingParts[] parts, string shortWeaponId, string longWeaponId, string spAttackId, AnimationRule.Param exParam = null)
        {
            return AnimationRule.getCustomHomeMode(animStateNames ?? new string[0], chrBaseIdHash, parts[0].Id, parts[1].Id, parts[2].Id, shortWeaponId, longWeaponId, spAttackId, exParam);
        }
    }
}
