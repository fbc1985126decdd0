/*
 * Vertical scroll list of DebugMapElemInfo rows built from the serialized row prefab. setup must
 * be called before rows are pushed, and taps are reported through the callback it receives.
 */
using UnityEngine;
using Common.PageLayout.BaseHolders;
using System;
using Sub.UI.FastScrollHolder;

namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// マップ選択リストのホルダ.
        /// </summary>
        public sealed class DebugMapHolder : ScrollHolderSingle<DebugMapElemInfo>
        {
            [SerializeField] DebugMapElem elemPrefab_;

            #region Public methods
            /// <summary>
            /// Setup.
            /// </summary>
            /// <param name="texMng"> Texture manager. </param>
            /// <param name="onTapped"> Call back for tapping element. </param>
            public void setup(TexClusterForImage.ManagerRoot texMng, Action<DebugMapElemInfo> onTapped)
            {
                // Same fixed layout as the hex list: vertical scrolling pinned to the top, Select
                // holding mode and up/down sliding. onTapped is the only non-null one of the last
                // five arguments.
                this.setupCore(
                    texMng,
                    this.elemPrefab_,
                    HolderBase.ScrollDirectionType.Vertical,
                    HolderBase.PivotType.Top,
                    HolderBase.BlanckElementAlignType.BottomXBottomY,
                    1.0f,
                    -1.0f,
                    1,
                    0f,
                    999f,
                    Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
                    Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
                    null,
                    null,
                    onTapped,
                    null,
                    null);
            }
            #endregion
        }
    }
}
