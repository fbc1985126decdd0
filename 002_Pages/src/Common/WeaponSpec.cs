/*
 * Fills the detail panel for one weapon. reset uses the catalog category to decide whether the
 * item is an L or S weapon. It builds a CalcCharacterParameter with the weapon only in the
 * matching slot, then shows cost, attack, weapon type, attribute and evolution type. The attack
 * row for the other slot is hidden, and the attribute index comes from chrParam. setup must run
 * before reset so the icon has its texture manager.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;
using Common.Helper;
using Common.AttrIcon;
using Common.AttrTextColor;
using Common.CatalogIcon;

namespace Common
{
    namespace DetailWin
    {
        /// <summary>
        /// 武器スペックでアンロック済の武器について
        /// </summary>
        public sealed class WeaponSpec : DetailCompenent
        {
            [SerializeField] private UITextEx evoType_ = null;
            [SerializeField] private AutoHandler icon_ = null;
            [SerializeField] private UITextEx cost_ = null;
            [SerializeField] private GameObject lAtkObj_ = null;
            [SerializeField] private UITextEx lAtk_ = null;
            [SerializeField] private GameObject sAtkObj_ = null;
            [SerializeField] private UITextEx sAtk_ = null;
            [SerializeField] private UITextEx atr_ = null;
            [SerializeField] private AttrIcon.Handler attrIcon_ = null;
            [SerializeField] private AttrTextColor.Handler attrTextColor_ = null;
            [SerializeField] private UITextEx type_ = null;

            public override void setup(TexClusterForImage.ManagerRoot texClusterManager, ScrollHolder.Elem parent)
            {
                base.setup(texClusterManager, parent);
                // The icon is set up only once, even if setup is called again when the panel is
                // reused.
                if (!icon_.IsInitialized)
                {
                    icon_.setup(texClusterManager);
                }
            }

            /// <summary>
            /// 予めデータを引き取っておく部分
            /// </summary>
            /// <param name="elemInfo"></param>
            public override void reset(ScrollHolder.ElemInfo elemInfo)
            {
                base.reset(elemInfo);
                var cats = Singleton<CatalogTableAccessor>.InstanceOrNull;
                CatalogTableAccessor.Category category = cats.get(elemInfo.data.Id).category;
                // isLWep selects everything below: the slot chrParam puts the weapon in, which
                // attack row is visible, the type enum used for the name, and which attribute
                // array and index are read.
                bool isLWep = category == CatalogTableAccessor.Category.WeaponL;
                var wepTbl = Singleton<Weapon_BaseTableAccessor>.Instance;
                var mesTbl = Singleton<MessageTableAccessor>.Instance;
                // @attention 直接反映するので状態変更は許可しない。
                var chrParam = new CalcCharacterParameter(null, null, null, isLWep ? null : (UserData.Wep)elemInfo.data, !isLWep ? null : (UserData.Wep)elemInfo.data);

                cost_.text = elemInfo.data.LvData.Cost.ToString();

                if (isLWep)
                {
                    lAtkObj_.gameObject.SetActive(true);
                    lAtk_.text = elemInfo.data.LvData.LAtk.ToString();
                    sAtkObj_.gameObject.SetActive(false);
                    // The table's raw type value is cast through int to the L weapon type enum
                    // before its name is looked up.
                    type_.text = CalcCharacterParameter.TypeName((CalcCharacterParameter.WepLType)(int)wepTbl.getType(chrParam.setting.wepL.Id));
                }
                else
                {
                    sAtkObj_.gameObject.SetActive(true);
                    sAtk_.text = elemInfo.data.LvData.SAtk.ToString();
                    lAtkObj_.gameObject.SetActive(false);
                    type_.text = CalcCharacterParameter.TypeName((CalcCharacterParameter.WepSType)(int)wepTbl.getType(chrParam.setting.wepS.Id));
                }

                // The attribute strength is read from the level data at the index chrParam reports
                // for the weapon. The same index picks the text color and the icon.
                short attr = (isLWep)
                        ? chrParam.setting.wepL.LvData.LAttr[chrParam.WepLAttr.infoL.index]
                        : chrParam.setting.wepS.LvData.SAttr[chrParam.WepSAttr.infoS.index];
                // A strength of zero or less shows the no-attribute message and passes index -1 to
                // the color and icon handlers.
                if (attr > 0)
                {
                    atr_.text = attr.ToString();
                    atr_.color = attrTextColor_.getColor(isLWep ? chrParam.WepLAttr.infoL.index : chrParam.WepSAttr.infoS.index);
                    attrIcon_.setIdx(isLWep ? chrParam.WepLAttr.infoL.index : chrParam.WepSAttr.infoS.index);
                }
                else
                {
                    atr_.text = Configs.getMessageStr("DETAILWIN_MSG_PARAM_ATRZERO");
                    atr_.color = attrTextColor_.getColor(-1);
                    attrIcon_.setIdx(-1);
                }

                icon_.load(elemInfo.data);

                var evoComp = Singleton<Evo_CompareTableAccessor>.Instance;
                // Items without an entry in the evolution table, or with an empty type, get empty
                // evolution text instead of a message lookup.
                string evoType = evoComp.containsKeyHash(elemInfo.data.Id) ? evoComp.getEvoType(elemInfo.data.Id) : null;
                if (string.IsNullOrEmpty(evoType)) { evoType_.text = string.Empty; }
                else { evoType_.text = mesTbl.getMessage(evoType); }
            }

            private void OnDestroy()
            {
                icon_ = null;
                cost_ = null;
                lAtkObj_ = null;
                lAtk_ = null;
                sAtkObj_ = null;
                sAtk_ = null;
                atr_ = null;
                attrIcon_ = null;
                attrTextColor_ = null;
            }
        }
    }
}
