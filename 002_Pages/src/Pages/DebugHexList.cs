/*
 * Debug window that lists every hex of one map in a scroll list and starts a test battle when an
 * enemy-type row is tapped. create builds the window from a prefab path, binds this body and calls
 * setup before play. setup loads the map's hex table, pushes one row per key and wires the close
 * button. Taps reach actionHex, which builds a DebugFrontierInfo from the frontier stage table and
 * hands it to the toBattle callback given to create.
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
        /// ヘックスの選択リスト.
        /// </summary>
        public sealed class DebugHexList : WndBody
        {
            [SerializeField] DebugHexHolder holder_;
            [SerializeField] UIButtonEx closeBtn_;

            #region Public methods
            /// <summary>
            /// 構築
            /// </summary>
            /// <param name="texMng"></param>
            /// <param name="parent"></param>
            /// <param name="mapId"></param>
            /// <param name="toBattle"></param>
            public static void create(TexClusterForImage.ManagerRoot texMng, RectTransform parent, string mapId, System.Action<DebugFrontierRoot.DebugFrontierInfo> toBattle)
            {
                // The string is the window prefab path; the body must be assigned and set up
                // before play shows the window.
                var win = Wnd.createSimpleWindow("Debug/DebugHexList", parent);
                var body = win.assignNewReferenceBody<DebugHexList>();
                body.setup(texMng, mapId, toBattle);
                win.play();
            }
            #endregion

            private string mapId_;
            private System.Action<DebugFrontierRoot.DebugFrontierInfo> toBattle_ = null;

            #region Private methods
            /// <summary>
            /// 構築
            /// </summary>
            /// <param name="texMng"></param>
            /// <param name="mapId"></param>
            /// <param name="toBattle"></param>
            private void setup(TexClusterForImage.ManagerRoot texMng, string mapId, System.Action<DebugFrontierRoot.DebugFrontierInfo> toBattle)
            {
                // A null or empty map id returns before anything is wired, leaving an empty list
                // whose close button has no listener.
                if (string.IsNullOrEmpty(mapId))
                {
                    return;
                }
                this.mapId_ = mapId;
                this.toBattle_ = toBattle;
                // The holder is set up before any pushBack, because the rows below are added into
                // it.
                holder_.setup(texMng, info => { this.actionHex(info); });
                // Hex tables are keyed by the map id plus "_hex", e.g. map "m01" reads table
                // "m01_hex".
                var hexTableKey = mapId + "_hex";
                var hexTbl = new Frontier_HexTableAccessor(hexTableKey);
                foreach (var key in hexTbl.Keys)
                {
                    holder_.pushBack(new DebugHexElemInfo(key, hexTbl));
                }
                // Scrolls back to position 0 once all rows are in.
                this.holder_.resetViewPos(0.0f);
                this.closeBtn_.onClick.AddListener(() => this.close(null, false));
            }

            /// <summary>
            /// ヘックスのクリック時処理
            /// </summary>
            /// <param name="info"></param>
            private void actionHex(DebugHexElemInfo info)
            {
                // Only Enemy, Boss and Rare hexes carry a stageId, so a tap on any other type does
                // nothing.
                switch(info.type)
                {
                    case Frontier_HexTableAccessor.HexType.Enemy:
                    case Frontier_HexTableAccessor.HexType.Boss:
                    case Frontier_HexTableAccessor.HexType.Rare:
                        var stageTbl = new Stage_Data_TableAccessor("stage_data_frontier");
                        // Battle levels and rounds come from the first area of the stage row,
                        // matching area number 0. Unlike the map view, no frontier, map, hex or
                        // added-parameter fields are set here.
                        var stageLine = stageTbl.get(info.stageId);
                        var debugInfo = new DebugFrontierRoot.DebugFrontierInfo();
                        debugInfo.questType = QuestType.IdxT.FrontierQuest;
                        debugInfo.stageCode = info.stageId;
                        debugInfo.areaNo = 0;
                        debugInfo.zakoLevel = stageLine.areas[0].zakoLevel;
                        debugInfo.bossLevel = stageLine.areas[0].bossLevel;
                        debugInfo.zakoRound = stageLine.areas[0].zakoRound;
                        debugInfo.bossRound = stageLine.areas[0].bossRound;
                        debugInfo.tbl = stageTbl;
                        // A null toBattle callback turns the tap into a no-op.
                        this.toBattle_?.Invoke(debugInfo);
                        break;
                }
            }
            #endregion
        }
    }
}
