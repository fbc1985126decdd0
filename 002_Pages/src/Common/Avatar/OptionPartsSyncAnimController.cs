/*
 * Drives option-part animations by building, for each mode state, maps from request names to
 * animator hashes and choosing which map to sync. The constructors read the option sync-animation
 * table through getOrgMap. setupState then creates STATE_MAX StateInfo entries, and each entry
 * renumbers the state names for its mode and converts them with the base class's convertHashMap.
 * currentState_ and isActive_ together select the map that getSyncDataCore returns, and every
 * change to either is followed by setupSyncData. startSkill and endSkill switch isActive_, and
 * changeState moves to another mode through a UniRx micro coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Common.Avatar
{
    /// <summary>
    /// オプションパーツのアニメーション制御クラス
    /// </summary>
    public sealed class OptionPartsSyncAnimController : PartsSyncAnimController
    {
        /// <summary>
        /// アバターオプションパーツのカテゴリ
        /// </summary>
        public enum Category
        {
            None = 0,
            Arm = 1,
            Leg = 2,
            Vernier = 3,
            SpArm = 4,
            SpLeg = 5,
        }

        private const int OPTION_SKILL_STATE_BATTLE_UNIQUE = 1;

        private const string SKILL_ON = "skill_on";

        private const string SKILL_OFF = "skill_off";

        private const string STATE_CHANGE = "state_change";

        /// <summary>
        /// Number of StateInfo entries built, so changeState accepts indices 0 through 4.
        /// </summary>
        private const int STATE_MAX = 5;

        private Category category_;

        /// <summary>
        /// When false, getSyncDataCore returns the inactive map, which can hold only a "default"
        /// entry.
        /// </summary>
        private bool isActive_;
        /// <summary>
        /// Index into stateInfo_ that selects the current mode.
        /// </summary>
        private int currentState_;
        private StateInfo[] stateInfo_;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targetParts">対象パーツ</param>
        /// <param name="category">アバターオプションパーツのカテゴリ</param>
        public OptionPartsSyncAnimController(AvatarAssetsCache.AttachmentParts targetParts, Category category)
            : base(targetParts.ChildrenPrefab)
        {
            this.category_ = category;

            var tableAccessor = AvatarattachmentTableAccessor.Instance;
            // The battle-unique check is made only in this constructor; the Transform-list
            // constructor always passes false.
            var isBattleUnique = (AvatarattachmentTableAccessor.AnimationType.BattleUnique == tableAccessor.getAnimationType(targetParts.TableId));
            setupState(STATE_MAX, category, isBattleUnique);

            //デフォルトは停止状態
            isActive_ = !(category == Category.Arm || category == Category.Leg);

            // Arm and Leg start inactive, while Vernier, the SP categories and None start active,
            // and the sync data is built only after that flag is set.
            setupSyncData();
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="targets">対象パーツ</param>
        /// <param name="category">アバターオプションパーツのカテゴリ</param>
        public OptionPartsSyncAnimController(System.Collections.Generic.IEnumerable<UnityEngine.Transform> targets, Category category)
            : base(targets)
        {
            this.category_ = category;

            // Without a table id this path never uses battle-unique names, so state 1 is the
            // default state.
            setupState(STATE_MAX, category, false);

            //デフォルトは停止状態
            isActive_ = !(category_ == Category.Arm || category_ == Category.Leg);

            setupSyncData();
        }

        public override void reset()
        {
            // Reset always returns to state 0, whichever state is the default for this part.
            currentState_ = 0;

            //デフォルトは停止状態
            isActive_ = !(category_ == Category.Arm || category_ == Category.Leg);
            setupSyncData();

            int apply_index = 0;
            // The active map is read whatever isActive_ is. TryGetValue leaves apply_index at 0
            // when STATE_CHANGE is absent, as for Vernier, whose map has no reserved entries.
            stateInfo_[currentState_].getSyncMap(true).TryGetValue(STATE_CHANGE, out apply_index);
            playAnimation(apply_index, 0f, 999);

            // The forced update runs before clearAnim, so the state-change animation is applied
            // and only then cleared.
            forceUpdateAnim(0);
            clearAnim();
        }

        /// <summary>
        /// スキル開始
        /// </summary>
        /// <param name="crossFade">クロスフェードの有無</param>
        /// <param name="transDuration">クロスフェード時間</param>
        public void startSkill(bool crossFade = false, float transDuration = 0)
        {
            // isActive_ is set and the sync data rebuilt before the request, so the full map,
            // which holds SKILL_ON, is in place when SKILL_ON is requested; the duration is used
            // only when crossFade is true.
            this.clearAnim();
            isActive_ = true;
            setupSyncData();
            this.request(SKILL_ON, crossFade ? transDuration : 0, 0);
        }

        /// <summary>
        /// スキル終了
        /// </summary>
        /// <param name="crossFade">クロスフェードの有無</param>
        /// <param name="transDuration">クロスフェード時間</param>
        public void endSkill(bool crossFade = false, float transDuration = 0)
        {
            this.clearAnim();
            // SKILL_OFF is requested while the full map is still current, because after the switch
            // to inactive only "default" remains.
            this.request(SKILL_OFF, crossFade ? transDuration : 0, 0);
            isActive_ = false;
            setupSyncData();
        }

        /// <summary>
        /// モード切替
        /// </summary>
        /// <param name="state"></param>
        /// <param name="isImmediate"></param>
        public void changeState(int state, bool isImmediate)
        {
            // changeStateCore has no yield before its end, so all of its work is done in its first
            // step; the subscription's result is discarded.
            Observable.FromMicroCoroutine(() => {
                return changeStateCore(state, isImmediate);
            })
            .Subscribe();
        }

        /// <summary>
        /// 同期用データの取得
        /// </summary>
        /// <returns></returns>
        protected override Dictionary<string, int> getSyncDataCore()
        {
            // Returns the current mode's map, choosing the full or inactive map by isActive_.
            return stateInfo_[currentState_].getSyncMap(isActive_);
        }

        private void setupState(int stateCnt, Category category, bool isBattleUnique)
        {
            var orgMap = getOrgMap(category);
            // Battle-unique parts use state 0 as their default mode; all other parts use state 1.
            var defaultStateNum = isBattleUnique ? 0 : 1; //バトルユニークアニメかどうか

            stateInfo_ = new StateInfo[stateCnt];
            for (var i = 0; i < stateInfo_.Length; ++i)
            {
                // The extra keys are added to the shared orgMap itself, so the default state and
                // every later state get them and earlier states do not; for a non-battle-unique
                // Arm, state 0 lacks r01 and v01 while states 1 to 4 have them. Add throws if the
                // table keys already contain these names.
                if (i == defaultStateNum)
                {           
                    switch (category)
                    {
                    case Category.Arm:
                        // These entries map to an empty name; in states above 0, parseStateId
                        // rejects the empty string and the value stays empty.
                        orgMap.Add("r01", string.Empty);
                        orgMap.Add("v01", string.Empty);
                        break;
                    case Category.Leg:
                        orgMap.Add("r02", string.Empty);
                        orgMap.Add("w01", string.Empty);
                        break;
                    default:
                        //何もしない
                        break;
                    }
                }

                stateInfo_[i] = new StateInfo(this, i, orgMap, isBattleUnique);
            }
        }

        /// <summary>
        /// Maps every table key to the category's call-state name, or to null when the table's flag
        /// for that category is off. Arm and Leg also get three reserved keys, and the names are
        /// renumbered later per state.
        /// </summary>
        private static Dictionary<string, string> getOrgMap(Category category)
        {
            var tbl = AvataroptionpartssyncanimationlistTableAccessor.Instance;
            var keys = tbl.Keys;

            Dictionary<string, string> orgMap = null;
            switch (category)
            {
            case Category.Arm:
                orgMap = keys.ToDictionary(key => key, key =>
                    {
                        if (!tbl.getArmAnimationFlag(key)) return null;
                        return tbl.getCallArmState(key);
                    });
                // These reserved keys are what startSkill, endSkill, reset and changeStateCore
                // look up.
                orgMap.Add(SKILL_ON, "k02"); //オプション用予約ステート
                orgMap.Add(SKILL_OFF, "k04"); //オプション用予約ステート
                orgMap.Add(STATE_CHANGE, "k000"); //状態切替用予約ステート
                break;
            case Category.Leg:
                orgMap = keys.ToDictionary(key => key, key =>
                    {
                        if (!tbl.getLegAnimationFlag(key)) return null;
                        return tbl.getCallLegState(key);
                    });
                orgMap.Add(SKILL_ON, "l02"); //オプション用予約ステート
                orgMap.Add(SKILL_OFF, "l04"); //オプション用予約ステート
                orgMap.Add(STATE_CHANGE, "l000"); //状態切替用予約ステート
                break;
            case Category.Vernier:
                orgMap = keys.ToDictionary(key => key, key =>
                    {
                        if (!tbl.getVernierAnimationFlag(key)) return null;
                        return tbl.getCallVernierState(key);
                    });
                break;
            }

            // SpArm, SpLeg and None match no case and get an empty map, and setupState adds
            // nothing for them either.
            return orgMap ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// 状態迁移
        /// </summary>
        /// <param name="state"></param>
        /// <param name="isImmediate"></param>
        private IEnumerator changeStateCore(int state, bool isImmediate)
        {
            // A state outside 0 to 4 is ignored with no change and no animation.
            if (0 <= state && state < stateInfo_.Length)
            {
                this.currentState_ = state;
                setupSyncData();

                int apply_index = 0;
                // Same lookup as in reset: the new mode's active map is used, and apply_index
                // stays 0 when STATE_CHANGE is missing.
                stateInfo_[currentState_].getSyncMap(true).TryGetValue(STATE_CHANGE, out apply_index);
                playAnimation(apply_index, 0.1f, 0);
                this.clearAnim();

                // With isImmediate, the state-change animation is forced forward and "default" is
                // requested at once, with no blend.
                if (isImmediate)
                {
                    this.forceUpdateAnim(999);
                    this.request("default", 0, 0);
                }
            }

            yield break;
        }

        /// <summary>
        /// ステートIDの解析
        /// </summary>
        /// <param name="state">ステートID</param>
        /// <param name="stateCategory">（出力）ステートIDのカテゴリ</param>
        /// <param name="stateNumber">（出力）ステートIDの番号</param>
        /// <returns></returns>
        private static bool parseStateId(string state, out string stateCategory, out int stateNumber)
        {
            // Outputs are set before any return, so a caller that gets false still sees an empty
            // category and -1.
            stateCategory = string.Empty;
            stateNumber = -1;

            // Null values, which come from table flags that are off, and single-character names
            // are rejected here.
            if (string.IsNullOrEmpty(state) || state.Length <= 1)
            {//ステート文字列は最低でも2文字
                return false;
            }

            //1文字目から番号部分のパースを試行
            var cat = state.Substring(0, 1);
            var num = state.Substring(1);
            var numParsed = 0;
            // "k103" splits into "k" and "103" and gives category "k", number 103.
            if (int.TryParse(num, out numParsed))
            {
                stateCategory = cat;
                stateNumber = numParsed;
                return true;
            }

            //1文字でダメなら2文字でリトライ
            cat = state.Substring(0, 2);
            num = state.Substring(2);
            if (int.TryParse(num, out numParsed))
            {
                stateCategory = cat;
                stateNumber = numParsed;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 指定ステートに迁移するために必要な情報の保持構造体
        /// </summary>
        private struct StateInfo
        {
            /// <summary>
            /// Applied only to state 0 of battle-unique parts: a matching state name is replaced by
            /// its paired name, and any other name is kept.
            /// </summary>
            private static readonly Dictionary<string, string> battleUniqueAnims_g = new Dictionary<string, string>()
            {
                {
                  "k01", "k91"
                },
                {
                  "k02", "k92"
                },
                {
                  "k03", "k93"
                },
                {
                  "k04", "k94"
                },
                {
                  "l01", "l91"
                },
                {
                  "l02", "l92"
                },
                {
                  "l03", "l93"
                },
                {
                  "l04", "l94"
                },
            };

            /// <summary>
            /// Used to build the inactive map: the "default" entry's state name is looked up here,
            /// and the paired name is what plays while the part is inactive.
            /// </summary>
            private static readonly Dictionary<string, string> inactiveDefaultMap_g_ = new Dictionary<string, string>()
            {
                {"k03", "k01"},
                {"k93", "k91"},
                {"k103", "k101"},
                {"k203", "k201"},
                {"k303", "k301"},
                {"k403", "k401"},
                {"k503", "k501"},
                {"l03", "l01"},
                {"l93", "l91"},
                {"l103", "l101"},
                {"l203", "l201"},
                {"l303", "l301"},
                {"l403", "l401"},
                {"l503", "l501"},
            };

            private int state_;
            /// <summary>
            /// Full map of request name to hash for this mode, returned while active.
            /// </summary>
            private Dictionary<string, int> stateSyncMap_;
            /// <summary>
            /// Map that holds at most the "default" key, returned while inactive.
            /// </summary>
            private Dictionary<string, int> inactiveSyncMap_;

            public StateInfo(OptionPartsSyncAnimController parent, int state, Dictionary<string, string> orgMap, bool isBattleUniqueAnim)
            {
                // Zero-initialises every field, so the struct is fully assigned before the fields
                // are set one by one.
                this = new StateInfo();
                this.state_ = state;

                Dictionary<string, string> stateMap;

                // State 0 keeps the table names, or their battle-unique substitutes; every other
                // state has its numbers renumbered into a per-state range of 100.
                if (state == 0)
                {
                    if (isBattleUniqueAnim)
                    {
                        stateMap = orgMap
                            .Select(pair => 
                                {
                                    var srcOrgStr = pair.Value;
                                    var dstOrgStr = string.Empty;
                                    // Null entries stay null, so keys whose table flag is off
                                    // carry through unchanged.
                                    if (srcOrgStr == null) 
                                    {
                                        dstOrgStr = srcOrgStr;
                                    }
                                    else if (!battleUniqueAnims_g.TryGetValue(srcOrgStr, out dstOrgStr))
                                    {//バトルユニークアニメにテーブルがなければデフォルトを使用する
                                        dstOrgStr = srcOrgStr;
                                    }

                                    return new KeyValuePair<string, string>(pair.Key, dstOrgStr);
                                })
                            .ToDictionary(pair => pair.Key, pair => pair.Value);
                    }
                    else
                    {
                        stateMap = orgMap;
                    }
                }
                else
                {
                    stateMap = orgMap.ToDictionary(pair => pair.Key, pair =>
                        {
                            var category = string.Empty;
                            var number = 0;
                            // Names that cannot be parsed, such as null or the empty entries added
                            // by setupState, are kept as they are.
                            if (!OptionPartsSyncAnimController.parseStateId(pair.Value, out category, out number))
                            {
                                //変換不能だったら変換をスキップする？
                                return pair.Value;
                            }

                            // The state index is added in hundreds: in state 2, "k02" becomes
                            // "k202", and "k000" in state 3 becomes "k300".
                            return string.Format(category + "{0}", state * 100 + number);
                        });
                }

                stateSyncMap_ = parent.convertHashMap(stateMap);

                // Only the "default" key is carried over, so with no "default" entry the inactive
                // map is empty.
                inactiveSyncMap_ = parent.convertHashMap(stateMap.Where(pair => pair.Key == "default")
                    .Select(pair => 
                        {
                            var inactiveState = string.Empty;
                            // When the name is not in the table, TryGetValue sets inactiveState to
                            // null; it stays empty only when the name itself is null. In state 1,
                            // a default of "k103" becomes "k101".
                            if (pair.Value != null) inactiveDefaultMap_g_.TryGetValue(pair.Value, out inactiveState);
                            return new KeyValuePair<string, string>(pair.Key, inactiveState);
                        })
                    .ToDictionary(pair => pair.Key, pair => pair.Value));
            }

            public Dictionary<string, int> getSyncMap(bool isActive)
            {
				// Returns the stored dictionaries themselves rather than copies.
				return isActive ? stateSyncMap_ : inactiveSyncMap_;
            }
        }
    }
}
