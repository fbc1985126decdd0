/*
 * Fills the skill section of a detail panel for either an equipment item or a character, chosen by
 * catalog category. Equipment shows only the active skill's icon, name and description. Characters
 * also get a parameter row with the maximum use count. They also get a limit-break line, which
 * compares the current bonus with the range between a level-1 copy and a fully upgraded copy. Last
 * comes an SP bar for the part of the SP maximum above 100%. After either branch, the panel grows
 * to fit the description and the frame is resized from the panel.
 */
using System;
using System.Linq;
using UI;
using NumericText = UI.NumericText;
using UnityEngine;
using UnityEngine.UI;
using TexClusterForImage;

namespace Common
{
    namespace DetailWin
    {
        /// <summary>
        /// スキルの内容。
        /// </summary>
        public sealed class SkillBody : DetailCompenent
        {
            [Serializable] private abstract class BreakBase
            {
                [SerializeField] protected GameObject root_ = null;
                [SerializeField] protected UITextEx limit_ = null;

                /// <summary>
                /// Hides the whole line. LimitBreak and SpLimitBreak reset show it again only when
                /// isGradeUp is true.
                /// </summary>
                public void dispOff() { this.root_.SetActive(false); }

                public abstract void reset(ScrollHolder.ElemInfo elemInfo, uint sklId, int val, int max);

                /// <summary>
                /// このキャラクターが限界突破可能かどうかを判定する。
                /// </summary>
                /// <param name="elemInfo"></param>
                /// <returns></returns>
                protected bool isGradeUp(ScrollHolder.ElemInfo elemInfo)
                {
                    Chara_BaseTableAccessor tbs = Singleton<Chara_BaseTableAccessor>.Instance;
                    ushort gradeupLimit = tbs.getGradeupLimit(elemInfo.data.Id);
                    ushort maxLv = tbs.getMaxLv(elemInfo.data.Id);
                    // Compares the item's current max level with the table's base max level. Base
                    // 50 and current 55 give 5, so true; equal levels give false.
                    int gradeupTimes = elemInfo.data.LvData.MaxLv - maxLv;
                    return (gradeupTimes > 0);
                }
            }

            [Serializable] private sealed class LimitBreak : BreakBase
            {
                /// <summary>
                /// recast
                /// </summary>
                /// <param name="elemInfo"></param>
                /// <param name="sklId"></param>
                /// <param name="val"></param>
                /// <param name="max"></param>
                public override void reset(ScrollHolder.ElemInfo elemInfo, uint sklId, int val, int max)
                {
                    if (!this.isGradeUp(elemInfo)) {
                        root_.SetActive(false);
                        return;
                    }
                    root_.SetActive(true);
                    string str_rate = null;

                    // When val reaches max, the max-level message follows the number; otherwise a
                    // message built from max does. For example, val 2 and max 5 give "+2" followed
                    // by the denominator message formatted with 5.
                    if (val >= max) {
                        str_rate = Configs.getMessageStr("DETAILWIN_MSG_PARAM_GRADEUP_LEVEL_MAX");
                    } else {
                        str_rate = string.Format(Configs.getMessageStr("DETAILWIN_MSG_PARAM_GRADEUP_LEVEL_DENOMI"), max);
                    }
                    this.limit_.text = string.Format("+{0}{1}", val, str_rate);
                }
            }

            [Serializable] private sealed class SpLimitBreak : BreakBase
            {
                /// <summary>
                /// recast
                /// </summary>
                /// <param name="elemInfo"></param>
                /// <param name="sklId"></param>
                /// <param name="val"></param>
                /// <param name="max"></param>
                public override void reset(ScrollHolder.ElemInfo elemInfo, uint sklId, int val, int max)
                {
                    if (!this.isGradeUp(elemInfo))
                    {
                        this.root_.SetActive(false);
                        return;
                    }
                    this.root_.SetActive(true);
                    string levelMax = Configs.getMessageStr("DETAILWIN_MSG_PARAM_GRADEUP_LEVEL_MAX");
                    string formatOver = Configs.getMessageStr("DETAILWIN_MSG_SKILL_SP_PER_OVER_FORMAT");
                    string spPercent = Configs.getMessageStr("DETAILWIN_MSG_SKILL_SP_PER");
                    // overRate is built from max and is used only in the val < max case.
                    string overRate = string.Format(Configs.getMessageStr("DETAILWIN_MSG_SKILL_SP_OVER_PER"), max);
                    
                    this.limit_.text = val < max
                        // 元が100%以下ならば「ここからの増加分はMAX消費SPに満たない場合、満たない分は100%のSP消費に切り替わります」
                        ? string.Format(formatOver, val, overRate, spPercent)
                        // 元が100%越なら「レベル上げの度に増えたらこうなる」
                        : string.Format(formatOver, val, spPercent, levelMax);
                }
            }

            [SerializeField] private RectTransform frame_ = null;
            [SerializeField] private ImageWithTexCluster skillIcon_ = null;
            [SerializeField] private UITextEx skillName_ = null;
            /// <summary>
            /// Index 0 is the name scale for names up to SP_NAME_LONG characters, and index 1 for
            /// longer ones. At least two entries are needed whenever a character is shown.
            /// </summary>
            [SerializeField] private float[] skillNameRate_ = null;
            [SerializeField] private UITextEx skillDesc_ = null;
            [SerializeField] private SkillParamElem prm_ = null;
            [SerializeField] private LimitBreak times_ = null;
            [SerializeField] private ImageWithTexCluster spIcon_ = null;
            [SerializeField] private UIImageEx spAddImage_ = null;
            [SerializeField] private NumericText.Root spValue_ = null;
            [SerializeField] private SpLimitBreak spPer_ = null;
            private const int SP_NAME_LONG = 10;
            /// <summary>
            /// Panel height before the first reset.
            /// </summary>
            private float? baseHeight_ = null;

            public override void setup(ManagerRoot texClusterManager, ScrollHolder.Elem parent)
            {
                base.setup(texClusterManager, parent);
                // Each icon gets the texture manager only once, so reusing the panel does not set
                // it up again.
                if (!skillIcon_.IsInitiaized)
                {
                    skillIcon_.setup(texClusterManager);
                }
                if (!spIcon_.IsInitiaized)
                {
                    spIcon_.setup(texClusterManager);
                }
            }

            /// <summary>
            /// スキルの中身を表示する前に、データを引き取る。
            /// </summary>
            /// <param name="elemInfo"></param>
            public override void reset(ScrollHolder.ElemInfo elemInfo)
            {
                base.reset(elemInfo);
                // The catalog category decides the branch. Categories other than EquipA, EquipL
                // and Character only log a warning, but the height is still recalculated below.
                CatalogTableAccessor cts = Singleton<CatalogTableAccessor>.InstanceOrNull;
                SkillactiveTableAccessor sklSkl = Singleton<SkillactiveTableAccessor>.Instance;
                // resetがscrollholderからしか呼ばれない前提なので、アセンブリを回しても十分。
                CatalogTableAccessor.Category cat = cts.get(elemInfo.data.Id).category;
                if (cat == CatalogTableAccessor.Category.EquipA || cat == CatalogTableAccessor.Category.EquipL)
                {
                    Equipment_BaseTableAccessor equip = Singleton<Equipment_BaseTableAccessor>.Instance;
                    string namePath = sklSkl.getIcon(equip.getActiveSkill(elemInfo.data.Id));
                    this.skillIcon_.load(namePath, namePath);
                    this.skillName_.text = Configs.getMessageStr(sklSkl.getName(equip.getActiveSkill(elemInfo.data.Id)));
                    this.skillDesc_.text = Configs.getMessageStr(sklSkl.getDesc(equip.getActiveSkill(elemInfo.data.Id)));

                    // Equipment has no parameter row, and the limit-break and SP widgets are left
                    // as they are in this branch.
                    this.prm_.gameObject.SetActive(false);
                }
                else if (cat == CatalogTableAccessor.Category.Character)
                {
                    Chara_BaseTableAccessor tblChr = Singleton<Chara_BaseTableAccessor>.Instance;
                    UserData.Chara chr = elemInfo.data as UserData.Chara;

                    // 編成時に引き取る時はchara自体から、それ以外は信頼し得るマスタデータから引き取る
                    uint? chrSpSkl = chr?.SpSklId;
                    // First throws if the character table lists no SP skill for this id.
                    uint sklId = chrSpSkl == null ? tblChr.getSpSkillIds(elemInfo.data.Id).First() : chrSpSkl.Value;
                    string iconPath = sklSkl.getIcon(sklId);
                    this.skillIcon_.load(iconPath, iconPath);
                    this.skillName_.text = Configs.getMessageStr(sklSkl.getName(sklId));
                    // Names longer than SP_NAME_LONG characters use the second scale; an
                    // 11-character name takes skillNameRate_[1].
                    this.skillName_.rectTransform.localScale = Vector2.one * this.skillNameRate_[(this.skillName_.text.Length > SP_NAME_LONG) ? 1 : 0];
                    this.skillDesc_.text = Configs.getMessageStr(sklSkl.getDesc(sklId));

                    this.prm_.gameObject.SetActive(true);

                    // Looks up the grade-up bonus from the character's bonus-pattern type and its
                    // upgrade count. It is used for objects that carry no precomputed UpgBonus.
                    Func<UserData.Chara, Chara_Gradeup_BonusTableAccessor.BonusInfo> calcUpgBonus = (ch) =>
                    {
                        Chara_Gradeup_BonusTableAccessor tblCGB = Singleton<Chara_Gradeup_BonusTableAccessor>.Instance;
                        Chara_BaseTableAccessor tblChrAll = Singleton<Chara_BaseTableAccessor>.Instance;
                        return tblCGB.get(tblChrAll.getGradeupBonusPatternType(ch.Id), ch.LvData.UpgCnt);
                    };

                    // 脇で取り込みに使うupgBonusはleaderだと無いので、リーダーの場合のみは計算。
                    chr = elemInfo.data as UserData.Chara;
                    Chara_Gradeup_BonusTableAccessor.BonusInfo upgBonus = chr.UpgBonus ?? calcUpgBonus(chr);

                    ushort gradeupLimit = tblChr.getGradeupLimit(elemInfo.data.Id);
                    ushort maxLv = tblChr.getMaxLv(elemInfo.data.Id);
                    // minimum is built with level 1 and 0 where maximum passes the table's max
                    // level and grade-up limit. Together they bound the range of use counts and SP
                    // percentages shown by the break lines.
                    var minimum = new UserData.Chara(elemInfo.data.Id, 1, 0, 0L, 0, 0u, new uint[0], null, null, null, null, sklId);
                    var maximum = new UserData.Chara(elemInfo.data.Id, maxLv, gradeupLimit, 0L, 0, 0u, new uint[0], null, null, null, null, sklId);
                    float activateLimit = Singleton<SkillactiveTableAccessor>.Instance.getActivateLimit(sklId);
                    // 不用である事を示す値負数を渡す。
                    int maxUseCnt = -1;
                    // A negative activation limit hides the use-count line and keeps maxUseCnt at
                    // -1 for the parameter row.
                    if (activateLimit < 0.0f)
                    {
                        this.times_.dispOff();
                    }
                    else
                    {
                        Func<UserData.Chara, int> calcUseCnt = (ch) =>
                        {
                            Chara_Gradeup_BonusTableAccessor.BonusInfo upg = ch.UpgBonus ?? calcUpgBonus(ch);
                            // Integer ceiling of activateLimit times spStockPer percent. A limit
                            // of 2.0 gives 200; with spStockPer 125, (200×125+9999)/10000 = 3, the
                            // ceiling of 2.5, and with spStockPer 100 it gives exactly 2.
                            return (Mathf.RoundToInt(activateLimit * 100.0f) * upg.spStockPer + 9999) / 10000;
                        };
                        maxUseCnt = calcUseCnt(chr);
                        // val is the number of uses beyond the base limit; for example, 3 - 2.0
                        // gives 1. max is the difference between the fully upgraded and level-1
                        // use counts.
                        this.times_.reset(elemInfo, sklId, (int)(maxUseCnt - activateLimit), calcUseCnt(maximum) - calcUseCnt(minimum));
                    }
                    // Only the first parameter description is shown.
                    this.prm_.reset(sklSkl.getParamDesc(sklId)[0], maxUseCnt);

                    this.spValue_.setValue(upgBonus.spPointMaxPer);
                    // Values above 100 mean the SP maximum exceeds 100%. The bar fills by the
                    // excess over 100, so 130 gives 0.3. The break line compares that excess with
                    // the fully upgraded copy's excess.
                    if (upgBonus.spPointMaxPer > 100)
                    {
                        this.spPer_.reset(elemInfo, sklId, upgBonus.spPointMaxPer - 100, maximum.UpgBonus.spPointMaxPer - 100);
                        this.spAddImage_.fillAmount = (upgBonus.spPointMaxPer - 100) / 100.0f;
                    }
                    else
                    {
                        this.spPer_.dispOff();
                        this.spAddImage_.fillAmount = 0;
                    }

                    string overIconPath = sklSkl.getButtonIcon(sklId);
                    this.spIcon_.load(overIconPath, overIconPath);
                }
                else
                {
                    Diagnostics.Error.warn("指定の種類が違うっぽい", null);
                }
                // The description's preferred height plus 22 is added to the panel's original
                // height; the frame is twice the size of the panel
                // without that margin.
                Vector2 a = skillDesc_.calcPreferredSize();
                // The base height is taken on the first reset only. Without it, each reset would
                // add the description height and margin on top of the previous result.
                if (baseHeight_ == null)
                {
                    baseHeight_ = rectTransform.sizeDelta.y;
                }
                // For example, a base height of 300 and a description 80 high give 402. The frame
                // then becomes twice (width, 380), that is (2×width, 760).
                rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, baseHeight_.Value + a.y + 22.0f);
                frame_.sizeDelta = ((rectTransform.sizeDelta - new Vector2(0.0f, 22.0f)) * 2.0f);
            }

            private void OnDestroy()
            {
                frame_ = null;
                skillIcon_ = null;
                skillName_ = null;
                skillDesc_ = null;
            }
        }
    }
}
