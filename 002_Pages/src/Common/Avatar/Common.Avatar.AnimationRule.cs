/*
 * Looks up avatar animation rules and skill-state codes for equipment parts. The four mode lookups
 * only pass their arguments to the shared AnimationRuleManager instance, which runs the rule
 * search and returns key/value pairs. The skill-state helpers hash a part ID with CRC32 (seeded
 * with uint.MaxValue), read the part's active skill and that skill's enter motion from the
 * equipment and skill tables, and choose a state code from the part's unique motion mask.
 * parseStateId splits a state ID into a one- or two-character category and a numeric suffix.
 */
namespace Common.Avatar
{
    using System.Collections.Generic;

    public static class AnimationRule
    {
        /// <summary>
        /// Optional settings passed through unchanged to every rule search; the index fields start
        /// at -1, and the rule-type fields default to RuleType.Normal, the enum's first value.
        /// </summary>
        public class Param
        {
            public RuleType startDemoRuleType;
            public RuleType clearDemoRuleType;
            public int partyIndex = -1;
            public int startCutDemoIndex = -1;
        }

        /// <summary>
        /// 戦闘パーツシーン用のアニメーションルール検索を行い、そのキーと値を返します
        /// </summary>
        public static Dictionary<string, string> getBattleMode(string[] stateIds, uint chrBaseIdHash, string bodyPartId, string armPartId, string legPartId, string shortWepId, string longWepId, string spAtkId, Param param = null)
        {
            return get()
                .getBattleMode(stateIds, chrBaseIdHash, bodyPartId, armPartId, legPartId, shortWepId, longWepId, spAtkId, param);
        }

        /// <summary>
        /// 軽量モードアニメーションルール検索を行い、そのキーと値を返します
        /// </summary>
        public static Dictionary<string, string> getOptimaizeMode(string[] stateIds, uint chrBaseIdHash, string bodyPartId, string armPartId, string legPartId, string shortWepId, string longWepId, Param param = null)
        {
            return get()
                    .getOptimaizeMode(stateIds, chrBaseIdHash, bodyPartId, armPartId, legPartId, shortWepId, longWepId, param);
        }
        
        /// <summary>
        /// ホーム選択画面用のアニメーションルール検索を行い、そのキーと値を返します
        /// </summary>
        public static Dictionary<string, string> getHomeMode(string[] stateIds, uint chrBaseIdHash, string bodyPartId, Param param = null)
        {
            return get()
                .getHomeMode(stateIds, chrBaseIdHash, bodyPartId, param);
        }
        
        /// <summary>
        /// Takes the same full part and weapon set as getBattleMode, but runs the manager's custom
        /// home search.
        /// </summary>
        public static Dictionary<string, string> getCustomHomeMode(string[] stateIds, uint chrBaseIdHash, string bodyPartId, string armPartId, string legPartId, string shortWepId, string longWepId, string spAtkId, Param param = null)
        {
            return get()
                .getCustomHomeMode(stateIds, chrBaseIdHash, bodyPartId, armPartId, legPartId, shortWepId, longWepId, spAtkId, param);
        }

        /// <summary>
        /// アームパーツアクティブスキル用の状態を取得する
        /// </summary>
        public static string getArmSkillState(string armPartId) {
            // アームパーツIDのハッシュを計算
            var armPartIdHash = PMath.CRC32.compute(
                armPartId,
                uint.MaxValue
            );
            // The string overload only hashes and delegates, so it agrees with the uint overload
            // given the CRC32 of the same ID.
            return getArmSkillState(armPartIdHash);
        }

        /// <summary>
        /// アームパーツアクティブスキル用の状態を取得する
        /// </summary>
        public static string getArmSkillState(uint armPartIdHash) {
            var armPartTA = Equipment_BaseTableAccessor.Instance;
            var skillActiveTA = SkillactiveTableAccessor.Instance;

            var activeSkillId = armPartTA.getActiveSkill(armPartIdHash);
            var enterMotionId = skillActiveTA.getEnterMotionId(activeSkillId);
            // 準備モーションが空なら変更なし
            if(string.IsNullOrEmpty(enterMotionId)) {
                return string.Empty;
            }

            // The mask is read only after the enter-motion check, so a skill with no enter motion
            // returns empty even if the part has unique animations.
            var animMask = armPartTA.getUniqueMotionMask(armPartIdHash);
            var existMask = AnimationRuleManager.hasUniqueAnimation(animMask,
                                                                    AnimationRuleManager.UniqueAnimIndex
                                                                                        .InLoopOut);
            
            // 専用の在/ループ/出アニメーションがあったら v01 に置き換え
            if(existMask) {
                return "v01";
            }
            // なかったら r01 に置き換え
            return "r01";
        }

        /// <summary>
        /// レッグパーツアクティブスキル用の状態を取得する
        /// </summary>
        public static string getLegSkillState(string legPartId) {
            // レッグパーツIDのハッシュを計算
            var legPartIdHash = PMath.CRC32.compute(
                legPartId,
                uint.MaxValue
                );
            return getLegSkillState(legPartIdHash);
        }

        /// <summary>
        /// レッグパーツアクティブスキル用の状態を取得する
        /// </summary>
        public static string getLegSkillState(uint legPartIdHash) {
            // Mirrors getArmSkillState step for step, but yields w01 or r02 instead of v01 or r01.
            var legPartTA = Equipment_BaseTableAccessor.Instance;
            var skillActiveTA = SkillactiveTableAccessor.Instance;

            var activeSkillId = legPartTA.getActiveSkill(legPartIdHash);
            var enterMotionId = skillActiveTA.getEnterMotionId(activeSkillId);
            // 準備モーションが空なら変更なし
            if(string.IsNullOrEmpty(enterMotionId)) {
                return string.Empty;
            }

            var animMask = legPartTA.getUniqueMotionMask(legPartIdHash);
            var existMask = AnimationRuleManager.hasUniqueAnimation(animMask,
                                                                    AnimationRuleManager.UniqueAnimIndex
                                                                                        .InLoopOut);

            // 専用の在/ループ/出アニメーションがあったら w01 に置き換え
            if(existMask) {
                return "w01";
            }
            // なかったら r02 に置き換え
            return "r02";
        }

        public static bool parseStateId(string state , out string stateCategory , out string stateNumber) {
            stateCategory = string.Empty;
            stateNumber = string.Empty;

            // A category plus at least one digit needs two characters, so null, empty and
            // one-character input fail here without touching Substring.
            if(string.IsNullOrEmpty(state) || state.Length <= 1) {
                return false;
            }

            string tmpCategory = state.Substring(0 , 1);
            string tmpNumber = state.Substring(1);

            int number = 0;
            // With a one-character category, "v01" gives category "v" and number "01"; the parsed
            // int is discarded, so leading zeros stay in the returned string. int.TryParse also
            // accepts a leading sign, so "a-1" yields "a" and "-1".
            if(int.TryParse(tmpNumber , out number)) {
                stateCategory = tmpCategory;
                stateNumber = tmpNumber;
                return true;
            }
            else {
                // str(2文字) + number の形式を判定
                tmpCategory = state.Substring(0 , 2);
                // For "ab3", "b3" failed above, so this retry gives "ab" and "3". A two-character
                // input such as "ab" leaves an empty suffix, which fails to parse instead of
                // throwing.
                tmpNumber = state.Substring(2);

                number = 0;
                if(int.TryParse(tmpNumber , out number)) {
                    stateCategory = tmpCategory;
                    stateNumber = tmpNumber;
                    return true;
                }
            }
            // Reached when neither split leaves a parsable int, including digits too large for
            // int, such as "a99999999999".
            return false;
        }

        /// <summary>
        /// Every lookup above goes through this accessor, so they all share the single manager
        /// instance.
        /// </summary>
        private static AnimationRuleManager get()
        {
            return AnimationRuleManager.Instance;
        }

        public enum RuleType
        {
            Normal,
            ActressNumber,
            RandomMotion,
            NormalStand,
        }
    }
}
