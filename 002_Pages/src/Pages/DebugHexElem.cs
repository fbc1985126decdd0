/*
 * Row of the scrollable hex list: when the holder hands the row a DebugHexElemInfo, reset calls
 * the base reset, writes the hex's title and description, and tints its type icon from the shared
 * palette.
 */
using UnityEngine;
using Common.PageLayout.BaseHolders;
using Sub.UI.FastScrollHolder;
using UI;
namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// ヘックス選択リストの要素
        /// </summary>
        public sealed class DebugHexElem : Elem<DebugHexElemInfo>
        {
            [SerializeField] UITextEx title_;
            [SerializeField] UITextEx desc_;
            [SerializeField] UIImageEx typeIcon_;
            [SerializeField] DebugHexColors colors_;

            #region Elem
            /// <summary>
            /// 文字列の設定
            /// </summary>
            /// <param name="parent"></param>
            /// <param name="elemInfo"></param>
            public override void reset(HolderBaseT<DebugHexElemInfo> parent, DebugHexElemInfo elemInfo)
            {
                base.reset(parent, elemInfo);
                title_.text = elemInfo.title;
                desc_.text = elemInfo.desc;
                // Uses the same palette lookup as the map view, so a type has the same color in
                // the list and on the map.
                typeIcon_.color = this.colors_.getColor(elemInfo.type);
            }
            #endregion
        }
    }
}
