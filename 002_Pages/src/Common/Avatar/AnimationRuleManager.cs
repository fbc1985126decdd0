/*
 * Answers clip-rule queries for the game's avatars by forwarding each animation mode to one rule
 * editor that the singleton instance holds. The battle and optimize modes pass only the state ids
 * and part ids. The home and custom home modes first turn the character hash into a preference id
 * through the character base table.
 */
namespace Common.Avatar
{
    using System.Collections.Generic;

    /// <summary>
    /// The clip rules of the game's avatars: the same naming rules the viewer's rule editor
    /// applies (AnimationRuleEditorManager), fed from the character's tables. The home modes take
    /// the character's preference id as its setting number.
    /// </summary>
    public sealed class AnimationRuleManager
    {
        /// <summary>Bits of an equipment's unique motion mask.</summary>
        public enum UniqueAnimIndex
        {
            InLoopOut = 0,
        }

        public static AnimationRuleManager Instance { get { return Singleton<AnimationRuleManager>.Instance; } }

        /// <summary>
        /// Callers going through Instance share this one editor, so they all get the same naming
        /// rules.
        /// </summary>
        private readonly Sandbox.AliceViewer.AnimationRuleEditorManager rules_ = new Sandbox.AliceViewer.AnimationRuleEditorManager();

        public static bool hasUniqueAnimation(byte mask, UniqueAnimIndex index)
        {
            // Tests one bit of the mask; for example, InLoopOut (0) checks 1 << 0, so mask 5 gives
            // true and mask 4 gives false.
            return (mask & (1 << (int)index)) != 0;
        }

        public Dictionary<string, string> getBattleMode(string[] stateIds, uint chrBaseIdHash, string bodyPartId, string armPartId, string legPartId, string shortWepId, string longWepId, string spAtkId, AnimationRule.Param param)
        {
            return rules_.getBattleMode(stateIds, bodyPartId, armPartId, legPartId, shortWepId, longWepId, spAtkId);
        }

        public Dictionary<string, string> getOptimaizeMode(string[] stateIds, uint chrBaseIdHash, string bodyPartId, string armPartId, string legPartId, string shortWepId, string longWepId, AnimationRule.Param param)
        {
            return rules_.getOptimaizeMode(stateIds, bodyPartId, armPartId, legPartId, shortWepId, longWepId);
        }

        public Dictionary<string, string> getHomeMode(string[] stateIds, uint chrBaseIdHash, string bodyPartId, AnimationRule.Param param)
        {
            // The preference id is looked up again on every call, from the hash the caller passes
            // in.
            return rules_.getHomeMode(stateIds, bodyPartId, Chara_BaseTableAccessor.Instance.getPreferenceId(chrBaseIdHash));
        }

        public Dictionary<string, string> getCustomHomeMode(string[] stateIds, uint chrBaseIdHash, string bodyPartId, string armPartId, string legPartId, string shortWepId, string longWepId, string spAtkId, AnimationRule.Param param)
        {
            return rules_.getCustomHomeMode(stateIds, bodyPartId, armPartId, legPartId, shortWepId, longWepId, spAtkId, Chara_BaseTableAccessor.Instance.getPreferenceId(chrBaseIdHash));
        }
    }
}
