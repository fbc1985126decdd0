/*
 * Debug window that lists the maps belonging to one frontier; tapping a map opens a DebugHexMap
 * for it on the same parent. A static record keeps the last opened map and the list's scroll
 * position. A list created with isRestore therefore scrolls back and reopens that map with its
 * saved hex progress.
 */
using UnityEngine;
using Sub.UI.SimpleWindow;
using UnityEngine.Events;
using UI;
using Wnd = Sub.UI.SimpleWindow.SimpleWindow;
using WndBody = Sub.UI.SimpleWindow.SimpleWindow.BodyBase;

namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// マップの選択リスト.
        /// </summary>
        public sealed class DebugMapList : WndBody
        {
            [SerializeField] DebugMapHolder holder_;
            [SerializeField] UIButtonEx closeBtn_;

            #region Public methods
            /// <summary>
            /// 構築
            /// </summary>
            /// <param name="texMng"></param>
            /// <param name="parent"></param>
            /// <param name="frontierId"></param>
            /// <param name="toBattle"></param>
            public static void create(TexClusterForImage.ManagerRoot texMng, RectTransform parent, string frontierId, System.Action<DebugFrontierRoot.DebugFrontierInfo> toBattle, bool isRestore = false)
            {
                // Prefab path first, then body binding and setup, then play.
                var win = Wnd.createSimpleWindow("Debug/DebugMapList", parent);
                var body = win.assignNewReferenceBody<DebugMapList>();
                body.setup(texMng, parent, frontierId, toBattle, isRestore);
                win.play();
            }
            #endregion

            /// <summary>
            /// The last map opened and the list's scroll position at the moment it was opened.
            /// </summary>
            private struct RestoreData
            {
                public float viewPos;
                public DebugMapElemInfo elemInfo;
            }

            /// <summary>
            /// Static, so it survives closing the window. Before any map has been opened, elemInfo
            /// is null and viewPos is 0.
            /// </summary>
            private static RestoreData restoreData_g = default(RestoreData);

            private string frontierId_;
            private RectTransform parent_ = null;
            private System.Action<DebugFrontierRoot.DebugFrontierInfo> toBattle_ = null;

            #region Private methods
            /// <summary>
            /// 構築
            /// </summary>
            /// <param name="texMng"></param>
            /// <param name="frontierId"></param>
            /// <param name="toBattle"></param>
            private void setup(TexClusterForImage.ManagerRoot texMng, RectTransform parent, string frontierId, System.Action<DebugFrontierRoot.DebugFrontierInfo> toBattle, bool isRestore)
            {
                // A null or empty frontier id returns before the list or the close button is set
                // up.
                if (string.IsNullOrEmpty(frontierId))
                {
                    return;
                }
                this.frontierId_ = frontierId;
                this.parent_ = parent;
                this.toBattle_ = toBattle;
                // Taps open the map without restore, so a fresh tap starts from the initial hex
                // state.
                holder_.setup(texMng, info => { this.showMap(info, false); });
                var tbl = Singleton<Frontier_MapTableAccessor>.Instance;
                foreach (var key in tbl.Keys)
                {
                    var mapId = tbl.getFrontierId(key);
                    // Only maps whose frontier id equals the converted id of this frontier are
                    // listed; other maps in the table are skipped.
                    if (mapId == StrId.cnv(this.frontierId_))
                    {
                        holder_.pushBack(new DebugMapElemInfo(key));
                    }
                }
                // The saved scroll position is applied even when isRestore is false.
                this.holder_.resetViewPos(restoreData_g.viewPos);
                this.closeBtn_.onClick.AddListener(() => this.close(null, false));
                // Restore also needs a map to have been opened before.
                if (isRestore && restoreData_g.elemInfo != null)
                {
                    this.showMap(restoreData_g.elemInfo, true);
                }
            }

            /// <summary>
            /// マップを表示する
            /// </summary>
            /// <param name="info"></param>
            private void showMap(DebugMapElemInfo info, bool isRestore)
            {
                // Saved before the map window is created, so a restored list returns to this map
                // and this scroll position.
                restoreData_g.elemInfo = info;
                restoreData_g.viewPos = this.holder_.ViewPos;
                // The hex map is created under the parent given to create, not under this list's
                // window.
                DebugHexMap.create(parent_, this.frontierId_, info.mapId, this.toBattle_, isRestore);
            }
            #endregion
        }
    }
}
