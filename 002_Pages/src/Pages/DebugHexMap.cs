/*
 * Debug window that lays out every hex of one map on a pannable, pinch-zoomable canvas and lets
 * you play through it. Tapping an open hex marks it cleared, can start a test battle, adds its
 * clear buffs to the side parameter window and opens any hex whose prerequisites are now all
 * cleared. setup creates one DebugHexMapElem per table key, stores it by hex id in hexIconMap_,
 * then positions the elements and wires the buttons. After each clear, checkOpen saves which hexes
 * are open and cleared into a static record, so a later window created with isRestore can replay
 * that progress through applyRestore.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using InputSystem;
using UI;
using Wnd = Sub.UI.SimpleWindow.SimpleWindow;
using WndBody = Sub.UI.SimpleWindow.SimpleWindow.BodyBase;
using PMath;

namespace Pages
{
    namespace Frame.QuestTop.SubPages.FrontierMap.Debug
    {
        /// <summary>
        /// ヘックスを表示するマップ
        /// </summary>
        public sealed class DebugHexMap : WndBody
        {
            /// <summary>
            /// Bounds for the pinch zoom in Update and for the inspector slider on mapScale_.
            /// </summary>
            const float MAP_ZOOM_MIN = 0.1f;
            const float MAP_ZOOM_MAX = 1f;

            [SerializeField] RectTransform ctrlTarget_;
            [SerializeField] UIGraphicPointerInsideChecker checker_;
            [SerializeField] RectTransform elemParent_;
            [SerializeField] DebugHexMapElem elemPrefab_;
            [SerializeField] DebugHexMapParamWindow paramWindow_;
            [SerializeField] Toggle runBattle_;
            [SerializeField] UIButtonEx allOpenBtn_;
            [SerializeField] UIButtonEx allClearBtn_;
            [SerializeField] UIButtonEx closeBtn_;
            /// <summary>
            /// Distance in canvas units between neighbouring grid coordinates.
            /// </summary>
            [SerializeField] float elemInterval = 200f;
            /// <summary>
            /// Margin added to the measured width and height in resetPosition.
            /// </summary>
            [SerializeField] float mapSpace_ = 100f;
            [SerializeField, Range(MAP_ZOOM_MIN, MAP_ZOOM_MAX)] float mapScale_ = 0.5f;

            #region Public methods
            /// <summary>
            /// 構築
            /// </summary>
            /// <param name="parent"></param>
            /// <param name="frontierId"></param>
            /// <param name="mapId"></param>
            /// <param name="toBattle"></param>
            public static void create(RectTransform parent, string frontierId, string mapId, Action<DebugFrontierRoot.DebugFrontierInfo> toBattle, bool isRestore = false)
            {
                // Prefab path first, then body binding and setup, then play.
                var win = Wnd.createSimpleWindow("Debug/DebugHexMap", parent);
                var body = win.assignNewReferenceBody<DebugHexMap>();
                body.setup(frontierId, mapId, toBattle, isRestore);
                win.play();
            }
            #endregion

            /// <summary>
            /// Progress saved by saveRestoreData: the keys of hexes that were open and that were
            /// cleared, together with the map id they came from.
            /// </summary>
            private struct RestoreData
            {
                public string mapId;
                public HashSet<string> openFlags;
                public HashSet<string> clearFlags;
            }
            /// <summary>
            /// Static, so it outlives the window and is read by the next instance. Its sets stay
            /// null until the first save, and applyRestore checks for that.
            /// </summary>
            private static RestoreData restoreData_g = default(RestoreData);


            private string mapId_;
            private string frontierId_;
            private Action<DebugFrontierRoot.DebugFrontierInfo> toBattle_ = null;
            private float mapWidth_ = 0f;
            private float mapHeight_ = 0f;
            private float enemylvlDown_ = 0f;
            /// <summary>
            /// Maps each hex id to its map element. It is filled once in setup and used for
            /// prerequisite lookups, clear checks and restore.
            /// </summary>
            private Dictionary<string, DebugHexMapElem> hexIconMap_ = new Dictionary<string, DebugHexMapElem>();
            private FingerInput input_ = new FingerInput(false);

            #region Private methods
            /// <summary>
            /// 構築
            /// </summary>
            /// <param name="mapId"></param>
            /// <param name="toBattle"></param>
            /// <param name="isRestore"></param>
            private void setup(string frontierId, string mapId, Action<DebugFrontierRoot.DebugFrontierInfo> toBattle, bool isRestore)
            {
                // A null or empty map id returns before any hex, button or restore is set up.
                if (string.IsNullOrEmpty(mapId))
                {
                    return;
                }
                this.frontierId_ = frontierId;
                this.mapId_ = mapId;
                this.toBattle_ = toBattle;
                var hexTableKey = mapId + "_hex";
                var hexTbl = new Frontier_HexTableAccessor(hexTableKey);
                foreach (var key in hexTbl.Keys)
                {
                    var info = new DebugHexElemInfo(key, hexTbl);
                    // Each hex gets actionHex as its press callback and checkOpen as its clear
                    // callback.
                    var hexObj = GameObject.Instantiate(elemPrefab_, elemParent_);
                    hexObj.setup(info, this.actionHex, this.checkOpen);
                    // Dictionary.Add throws ArgumentException on a duplicate key, so each table
                    // key must be unique.
                    this.hexIconMap_.Add(key, hexObj);
                }
                // Positioning needs every element to exist first, because the bounds are taken
                // over all of them.
                this.resetPosition();
                this.ctrlTarget_.localScale = new Vector3(this.mapScale_, this.mapScale_, this.mapScale_);
                this.allOpenBtn_.onClick.AddListener(this.forceAllOpen);
                this.allClearBtn_.onClick.AddListener(this.forceAllClear);
                this.closeBtn_.onClick.AddListener(() => this.close(null, false));
                // Restore runs last, once all elements and listeners exist.
                if (isRestore)
                {
                    this.applyRestore();
                }
            }

            /// <summary>
            /// ヘックスのクリック時処理
            /// </summary>
            /// <param name="info"></param>
            private void actionHex(DebugHexElemInfo info)
            {
                // The toggle decides whether a press starts a battle, and non-enemy types force it
                // off, e.g. a Bonus hex pressed with the toggle on still starts nothing.
                var isStartBattle = this.runBattle_.isOn;
                switch (info.type)
                {
                    case Frontier_HexTableAccessor.HexType.Enemy:
                    case Frontier_HexTableAccessor.HexType.Boss:
                    case Frontier_HexTableAccessor.HexType.Rare:
                        break;
                    default:
                        isStartBattle = false;
                        break;
                }
                if (isStartBattle)
                {
                    var stageTbl = new Stage_Data_TableAccessor("stage_data_frontier");
                    var stageLine = stageTbl.get(info.stageId);
                    var debugInfo = new DebugFrontierRoot.DebugFrontierInfo();
                    // The frontier id string is hashed with CRC32, and the hex id is parsed as a
                    // long; long.Parse throws FormatException if the key is not numeric.
                    debugInfo.frontierId = CRC32.compute(this.frontierId_, uint.MaxValue);
                    debugInfo.mapId = this.mapId_;
                    debugInfo.hexId = long.Parse(info.hexId);
                    debugInfo.questType = QuestType.IdxT.FrontierQuest;
                    debugInfo.stageCode = info.stageId;
                    debugInfo.areaNo = 0;
                    // Levels and rounds come from the first area of the stage row.
                    debugInfo.zakoLevel = stageLine.areas[0].zakoLevel;
                    debugInfo.bossLevel = stageLine.areas[0].bossLevel;
                    debugInfo.zakoRound = stageLine.areas[0].zakoRound;
                    debugInfo.bossRound = stageLine.areas[0].bossRound;
                    debugInfo.tbl = stageTbl;
                    // Passes every buff collected so far, so hexes cleared earlier in this window
                    // add to the battle's parameters.
                    debugInfo.addParams = paramWindow_.getParam();
                    this.toBattle_?.Invoke(debugInfo);
                }
                // press calls this before it sets IsClear. The first press of a hex therefore sees
                // false and adds its buffs, while every later press of the same hex returns here.
                if (this.hexIconMap_[info.hexId].IsClear)
                {
                    // 2回目以降はパラメータ取得しない
                    return;
                }
                paramWindow_.addParam(info);
            }

            /// <summary>
            /// マップ上のヘックス座標を設定処理
            /// </summary>
            private void resetPosition()
            {
                // maxX and maxY start at 0 rather than at a minimum value, so the bounds always
                // include the origin.
                var minX = float.MaxValue;
                var maxX = 0f;
                var minY = float.MaxValue;
                var maxY = 0f;
                foreach (var pair in this.hexIconMap_)
                {
                    var info = pair.Value.Info;
                    var posX = info.posX * this.elemInterval;
                    // Grid y is negated so that higher row numbers go down the screen.
                    var posY = -info.posY * this.elemInterval;
                    pair.Value.rectTransform.anchoredPosition = new Vector2(posX, posY);
                    minX = Mathf.Min(minX, posX);
                    // The far edges add the element size (200) to the element's corner position.
                    maxX = Mathf.Max(maxX, posX + pair.Value.Size);
                    minY = Mathf.Min(minY, posY);
                    maxY = Mathf.Max(maxY, posY + pair.Value.Size);
                }
                // Example with interval 200, size 200, margin 100 and hexes at (0,0) and (2,3):
                // positions are (0,0) and (400,-600), so minX 0, maxX 600, minY -600 and maxY 200.
                // That gives width 700 and height 900.
                this.mapWidth_ = maxX - minX + this.mapSpace_;
                this.mapHeight_ = maxY - minY + this.mapSpace_;
                // Shifts the hex parent by the bounds; in the example above it ends at (-400,
                // 400).
                this.elemParent_.anchoredPosition = new Vector2(-(maxX + this.elemInterval) / 2, -(minY - this.elemInterval) / 2);
            }

            /// <summary>
            /// クリアフラグをチェックして開放する
            /// </summary>
            private void checkOpen()
            {
                // Scans all closed hexes after any clear. A hex opened here is not pressed, so one
                // clear opens only the next layer of hexes.
                foreach (var hexMapElem in this.hexIconMap_.Values)
                {
                    if(hexMapElem.IsOpen)
                    {
                        continue;
                    }
                    if(this.isOpeable(hexMapElem.Info))
                    {
                        hexMapElem.open();
                    }
                }
                // Saves on every clear, including the clears replayed by forceAllClear and
                // applyRestore.
                this.saveRestoreData();
            }

            /// <summary>
            /// 開放条件を満たすか
            /// </summary>
            /// <param name="info"></param>
            /// <returns></returns>
            private bool isOpeable(DebugHexElemInfo info)
            {
                // Every prerequisite must be cleared; an empty list returns true.
                foreach (var premiseHex in info.premiseHex)
                {
                    DebugHexMapElem elem = null;
                    if (!this.hexIconMap_.TryGetValue(premiseHex, out elem))
                    {
                        // A prerequisite key that is missing from this map logs an error and keeps
                        // the hex closed.
                        UnityEngine.Debug.LogError("前提へクスに無効なIDが設定されています");
                        return false;
                    }
                    if (!elem.IsClear)
                    {
                        return false;
                    }
                }
                return true;
            }

            /// <summary>
            /// 強制的にヘックスを全て開ける
            /// </summary>
            private void forceAllOpen()
            {
                // Opens each hex without checking prerequisites and does not save restore data;
                // only a later clear stores the state.
                foreach (var hexMapElem in this.hexIconMap_.Values)
                {
                    hexMapElem.open();
                }
            }

            /// <summary>
            /// 強制的にヘックスを全てクリアにする
            /// </summary>
            private void forceAllClear()
            {
                // The toggle is turned off for the loop so that each forced press skips the battle
                // in actionHex, then set back to its earlier value.
                var store = this.runBattle_.isOn;
                this.runBattle_.isOn = false;   // 戦闘開始はしない
                foreach (var hexMapElem in this.hexIconMap_.Values)
                {
                    // forceClear opens and presses each hex, so each one adds its buffs on its
                    // first clear and triggers checkOpen.
                    hexMapElem.forceClear();
                }
                this.runBattle_.isOn = store;
            }

            /// <summary>
            /// 復元データ保存
            /// </summary>
            private void saveRestoreData()
            {
                restoreData_g.mapId = this.mapId_;
                // Fresh sets are assigned instead of clearing the old ones. applyRestore can then
                // keep enumerating the sets it started with while its replayed clears call back
                // into this method.
                restoreData_g.openFlags = new HashSet<string>();
                restoreData_g.clearFlags = new HashSet<string>();
                foreach (var pair in this.hexIconMap_)
                {
                    var key = pair.Key;
                    var hex = pair.Value;
                    if (hex.IsOpen)
                    {
                        restoreData_g.openFlags.Add(key);
                    }
                    if (hex.IsClear)
                    {
                        restoreData_g.clearFlags.Add(key);
                    }
                }
            }

            /// <summary>
            /// 復元データを元にヘックスを開放、クリアさせる
            /// </summary>
            private void applyRestore()
            {
                // Replayed clears go through press and actionHex, so battles are switched off
                // here. Afterwards the toggle is left on, whatever it was before.
                this.runBattle_.isOn = false;
                if (restoreData_g.openFlags != null)
                {
                    // Keys that are not in this map are skipped.
                    foreach (var key in restoreData_g.openFlags)
                    {
                        DebugHexMapElem elem = null;
                        if (this.hexIconMap_.TryGetValue(key, out elem))
                        {
                            elem.open();
                        }
                    }
                }
                if (restoreData_g.clearFlags != null)
                {
                    // Each replayed clear adds that hex's buffs again, so the parameter window is
                    // rebuilt as well.
                    foreach (var key in restoreData_g.clearFlags)
                    {
                        DebugHexMapElem elem = null;
                        if (this.hexIconMap_.TryGetValue(key, out elem))
                        {
                            elem.forceClear();
                        }
                    }
                }
                this.runBattle_.isOn = true;
            }

            /// <summary>
            /// ドラッグ処理
            /// </summary>
            void Update()
            {
                // Drag and pinch both act on ctrlTarget_, which scales and moves the whole map.
                this.input_.update(checker_.IsPointerInside);
                if (this.input_.IsLastDragged)
                {
                    var dragged = this.input_.LastDraggedParam;
                    // A drag moves the map by the pointer's travel from the drag's source point to
                    // its destination.
                    var move = dragged.dstPos - dragged.srcPos;
                    var anchoredPos = ctrlTarget_.anchoredPosition;
                    ctrlTarget_.anchoredPosition = anchoredPos + move;
                }
                if (input_.IsLastPinched)
                {
                    var pinched = input_.LastPinchedParam;
                    this.mapScale_ *= pinched.scale;
                    // The scale is multiplied, then clamped, e.g. 0.5 × 0.5 = 0.25 stays as it is,
                    // while 0.5 × 3 = 1.5 becomes 1.
                    this.mapScale_ = Mathf.Max(MAP_ZOOM_MIN, Mathf.Min(this.mapScale_, MAP_ZOOM_MAX));
                    this.ctrlTarget_.localScale = new Vector3(this.mapScale_, this.mapScale_, this.mapScale_);
                }
            }
            #endregion
        }
    }
}
