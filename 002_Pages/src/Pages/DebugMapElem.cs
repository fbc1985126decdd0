/*
 * Row of the debug map list: reset calls the base reset, then shows the map's title.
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
        /// マップ選択リストの要素
        /// </summary>
        public sealed class DebugMapElem : Elem<DebugMapElemInfo>
        {
            [SerializeField] UITextEx title_;

            #region Elem
            /// <summary>
            /// 文字列の設定
            /// </summary>
            /// <param name="parent"></param>
            /// <param name="elemInfo"></param>
            public override void reset(HolderBaseT<DebugMapElemInfo> parent, DebugMapElemInfo elemInfo)
            {
                base.reset(parent, elemInfo);
                title_.text = elemInfo.title;
            }
            #endregion
        }
    }
}
