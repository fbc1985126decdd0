/*
 * Tracks a unit's horizontal distance from the world origin and sorts it into nested circular
 * areas: movable, alert, exterior, and none beyond the outermost radius. It then shows, places and
 * scales boundary markers to match that area. The radii come from setup or setSystemAreaRange, and
 * the marker prefabs are attached afterwards by setAlertMarkerTrans and setExteriorMarkerTrans.
 * The state machine stays in initState until both prefabs are present. On each update the running
 * state reads the unit position and reclassifies it with a hysteresis margin, and globalMainState
 * turns an area change into an IN_ signal that moves to the matching state; setActive switches
 * between these states and invisibleState.
 */
using UnityEngine;
using Btl.StateMachineBase;
using System;

/// <summary>
/// マップの境界エリアに移動した場合に表示するマーカー
/// </summary>
public sealed class MapBoundaryMarker : FSMBase
{
    /// <summary>
    /// シグナルセット
    /// </summary>
    public sealed class MapBoundaryMarkerSignal : Signal
    {
        /// <summary>
        /// Signal values for the FSMBase dispatch; only the IN_ and MARKER_ values are raised or
        /// handled in this class.
        /// </summary>
        public const int IN_MOVABLE_AREA = 1;
        public const int OUT_MOVABLE_AREA = 2;
        public const int IN_ALERT_AREA = 3;
        public const int OUT_ALERT_AREA = 4;
        public const int IN_EXTERIOR_AREA = 5;
        public const int OUT_EXTERIOR_AREA = 6;
        public const int MARKER_VISIBLE = 7;
        public const int MARKER_INVISIBLE = 8;
    }

    /// <summary>
    /// 許容範囲[方眼]
    /// </summary>
    public const float AREA_ACCEPTABLE_RANGE = 0.5f;

    /// <summary>
    /// 表示範囲外マーカー数
    /// </summary>
    public const int EXTERIOR_MERKER_NUM = 1;

    /// <summary>
    /// Backward local offset of each marker slot under the marker parent, indexed by slot;
    /// EXTERIOR_MERKER_NUM must not exceed these three entries or the setup methods index past the
    /// end.
    /// </summary>
    public static readonly float[] exteriorMarkerOffset_g = new float[]
    {
        2.0f,
        2.0f,
        4.5f,
    };

    /// <summary>
    /// 表示範囲外マーカー拡縮係数
    /// </summary>
    public const float EXTERIOR_MERKER_SCALE_FACTOR = 1.2f;

    /// <summary>
    /// マーカーオブジェクト
    /// </summary>
    public sealed class MarkerObject
    {
        public MarkerObject()
        {
        }

        public GameObject AlertObj { get; set; }
        public GameObject ExteriorObj { get; set; }

        public Transform AlertTrans { get; set; }
        public Transform ExteriorTrans { get; set; }

        /// <summary>
        /// True only after both setAlertMarkerTrans and setExteriorMarkerTrans have filled this
        /// slot; initState waits on it.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return null != AlertObj && null != ExteriorObj;
            }
        }

        /// <summary>
        /// 可視範囲対象時のスケール
        /// </summary>
        public Vector3 DefaultVisibleScale { get; set; }

        /// <summary>
        /// アラートマーカーの可視状態セット
        /// </summary>
        /// <param name="isVisible"></param>
        public void setVisibleAlert(bool isVisible)
        {
            if (null != AlertObj)
            {
                AlertObj.SetActive(isVisible);
            }
        }
        /// <summary>
        /// 表示範囲外マーカーの可視状態セット
        /// </summary>
        /// <param name="isVisible"></param>
        public void setVisibleExterior(bool isVisible)
        {
            if (null != ExteriorObj)
            {
                ExteriorObj.SetActive(isVisible);
            }
        }

        /// <summary>
        /// アラートマーカーのスケール状態セット
        /// </summary>
        /// <param name="isVisible"></param>
        public void setScaleVisibleAlert(bool isVisible)
        {
            // Hides by shrinking to 0.01 rather than deactivating, so the object stays active and
            // the swap can happen every frame without SetActive calls.
            if (null != AlertTrans)
            {
                AlertTrans.localScale = (isVisible) ? DefaultVisibleScale : Vector3.one * 0.01f;
            }
        }
        /// <summary>
        /// 表示範囲外スケール状態のセット
        /// </summary>
        /// <param name="isVisible"></param>
        public void setScaleVisibleExterior(bool isVisible)
        {
            if (null != ExteriorTrans)
            {
                ExteriorTrans.localScale = (isVisible) ? DefaultVisibleScale : Vector3.one * 0.01f;
            }
        }

        /// <summary>
        /// 優先マーカーのみ表示セット
        /// </summary>
        /// <param name="isEnable"></param>
        public void setEnableMarker(bool isEnable)
        {
            // Shows exactly one of the pair: true shows the alert marker, false the exterior one.
            setVisibleAlert(isEnable);
            setVisibleExterior(!isEnable);
        }

        /// <summary>
        /// アラートエリア突入時処理
        /// </summary>
        public void onAlert()
        {
            // Both objects are activated but the exterior one is shrunk, so only the alert marker
            // is seen, at DefaultVisibleScale.
            setVisibleAlert(true);
            setVisibleExterior(true);

            setScaleVisibleAlert(true);
            setScaleVisibleExterior(false);
        }

        /// <summary>
        /// 表示範囲外突入時処理
        /// </summary>
        public void onExterior()
        {
            // Activates both without touching scale; updateExteriorMarker then decides each frame
            // which one is shrunk.
            setVisibleAlert(true);
            setVisibleExterior(true);
        }
    }

    /// <summary>
    /// エリアタイプ
    /// </summary>
    public enum MapArea
    {
        /// <summary>
        /// None is both the starting value and the result for positions beyond the exterior radius.
        /// </summary>
        None,
        Movable,    // 行動可能エリア
        Alert,      // 警告エリア
        Exterior,   // 表示範囲外エリア
    }

    /// <summary>
    /// 親
    /// </summary>
    Transform parentTrans_;

    /// <summary>
    /// マーカー親
    /// </summary>
    Transform markerTrans_;
    public Transform MarkerTrans {  get { return markerTrans_; } }


    /// <summary>
    /// ユニットの位置
    /// </summary>
    Vector3 unitPosition_ = Vector3.zero;

    // マーカーオブジェクト配列
    MarkerObject[] markerObjs_;

    // 常設/有効フラグ
    public bool IsActive { get; private set; }

    /// <summary>
    /// マーカーがセットアップ済みか
    /// </summary>
    public bool IsInitializedExteiorMarker { get { return null != markerObjs_ && null != markerObjs_[0].ExteriorObj; } }
    /// <summary>
    /// Both readiness checks look at slot 0 only.
    /// </summary>
    public bool IsInitializedAlertMarker { get { return null != markerObjs_ && null != markerObjs_[0].AlertObj; } }

    /// <summary>
    /// ユニットジェッター
    /// </summary>
    Func<UnitBase> currentUnitGetter_;

    /// <summary>
    /// チェックエリアタイプ
    /// </summary>
    MapArea checkArea_;

    /// <summary>
    /// 現在エリア
    /// </summary>
    MapArea currentArea_;
    public MapArea CurrentArea { get { return currentArea_; } }

    /// <summary>
    /// 以前のエリア
    /// </summary>
    MapArea previousArea_;

    // 行動可能範囲
    float movableRange_;
    // 警告範囲
    float alertRange_;
    // 表示範囲外範囲
    float exteriorRange_;

    /// <summary>
    /// 表示範囲外エリアの幅
    /// </summary>
    float exteriorLength_;
    /// <summary>
    /// Kept with exteriorLength_ so setSystemAreaRange can recompute the radii from a new map width
    /// alone.
    /// </summary>
    float alertLength_;

    /// <summary>
    /// マーカー位置用長さ
    /// </summary>
    float markerLength_;

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="parent"></param>
    public void setup(Transform parent, float systemAreaRange, float exteriorLength, float alertLength, Func<UnitBase> unitGetterFunc)
    {
        // Must run before the marker setup methods, which return early without markerTrans_; each
        // call creates a new marker parent under parent but keeps an existing markerObjs_ array
        // and the objects already in it.
        parentTrans_ = parent;
        currentUnitGetter_ = unitGetterFunc;

        IsActive = true;

        // エリア範囲計算
        calcAreaRangeLength(systemAreaRange, exteriorLength, alertLength);

        // マーカー親作成
        var trans = new GameObject("bundaryMarker").transform;

        trans.SetParent(parentTrans_, false);

        markerTrans_ = trans;

        // マーカーオブジェクト作成

        // 1個固定

        if (null == markerObjs_ || EXTERIOR_MERKER_NUM > markerObjs_.Length)
        {
            // Allocated only when missing or shorter than EXTERIOR_MERKER_NUM, so repeated setup
            // calls keep filled slots.
            markerObjs_ = new MarkerObject[EXTERIOR_MERKER_NUM];
            for (int i = 0; i < markerObjs_.Length; i++)
            {
                markerObjs_[i] = new MarkerObject();
            }
        }

        // 初期化状態遷移
        transition(initState);
    }

    /// <summary>
    /// 表示範囲外マーカーセットアップ
    /// </summary>
    public void setExteriorMarkerTrans(GameObject markerPrefab)
    {
        if (null == markerTrans_)
        {
            return;
        }

        if (null == markerObjs_)
        {
            return;
        }

        // 警告エリアの長さ
        float alertExteriorLen = exteriorRange_ - alertRange_;
        // 警告エリアとマーカー数で除算
        float markerPos = 0f;

        // Exterior markers grow along X and Z by 1.2 per slot index; slot 0 gets exactly
        // Vector3.one.
        var alerScaleVec = Vector3.right + Vector3.forward;
        if (markerObjs_.Length - 1 != 0)
        {
            markerPos = alertExteriorLen / (markerObjs_.Length - 1);
        }
        // Slots that already have an exterior object are skipped, so a second call instantiates
        // nothing.
        for (int i = 0; i < markerObjs_.Length; i++)
        {
            if (null != markerObjs_[i].ExteriorObj)
            {
                continue;
            }
            var markerObj = GameObject.Instantiate<GameObject>(markerPrefab);
            // マーカー親の子供に
            markerObj.transform.SetParent(markerTrans_, false);
            markerObjs_[i].ExteriorObj = markerObj;
            markerObjs_[i].ExteriorTrans = markerObj.transform;
            // Once updateMarkerTrans turns the parent to face the origin, local back points
            // outward, so slot 0 sits 2 units outside the alert radius.
            markerObjs_[i].ExteriorTrans.localPosition = Vector3.back * exteriorMarkerOffset_g[i];
            markerObjs_[i].DefaultVisibleScale = Vector3.one + alerScaleVec * (EXTERIOR_MERKER_SCALE_FACTOR * i);
        }
    }
    /// <summary>
    /// 警告マーカーセットアップ
    /// </summary>
    public void setAlertMarkerTrans(GameObject markerPrefab)
    {
        if (null == markerTrans_)
        {
            return;
        }

        if (null == markerObjs_)
        {
            return;
        }

        // 警告エリアの長さ
        float alertExteriorLen = exteriorRange_ - alertRange_;
        // 警告エリアとマーカー数で除算
        float markerPos = 0f;
        if (markerObjs_.Length - 1 != 0)
        {
            markerPos = alertExteriorLen / (markerObjs_.Length - 1);
        }
        for (int i = 0; i < markerObjs_.Length; i++)
        {
            if (null != markerObjs_[i].AlertObj)
            {
                continue;
            }
            var markerObj = GameObject.Instantiate<GameObject>(markerPrefab);
            // マーカー親の子供に
            markerObj.transform.SetParent(markerTrans_, false);
            markerObjs_[i].AlertObj = markerObj;
            markerObjs_[i].AlertTrans = markerObj.transform;
            markerObjs_[i].AlertTrans.localPosition = Vector3.back * exteriorMarkerOffset_g[i];
            // Alert markers stretch only along Z per slot; this writes the same
            // DefaultVisibleScale as the exterior setup, so the later call wins, though slot 0
            // gets Vector3.one either way.
            markerObjs_[i].DefaultVisibleScale = Vector3.one + (Vector3.forward) * (EXTERIOR_MERKER_SCALE_FACTOR * i);
        }
    }

    /// <summary>
    /// 表示マーカーセット
    /// </summary>
    /// <param name="isActive"></param>
    public void setActive(bool isActive)
    {
        // Routed as a signal so the running state decides: MARKER_INVISIBLE reaches
        // globalMainState and switches to invisibleState, area states ignore MARKER_VISIBLE, and
        // invisibleState answers it by returning to movableState.
        var signal = (isActive) ? MapBoundaryMarkerSignal.MARKER_VISIBLE : MapBoundaryMarkerSignal.MARKER_INVISIBLE;
        call(signal);
    }
    /// <summary>
    /// システム上マップの幅
    /// </summary>
    /// <param name="range"></param>
    public void setSystemAreaRange(float range)
    {
        // Keeps the stored exterior and alert widths and only changes the outer radius; the new
        // radii apply from the next classification.
        calcAreaRangeLength(range, exteriorLength_, alertLength_);
    }

    /// <summary>
    /// エリアの範囲長を計算
    /// </summary>
    void calcAreaRangeLength(float systemAreaRange, float exteriorLength, float alertLength)
    {
        exteriorLength_ = exteriorLength;
        alertLength_ = alertLength;

        // Example: width 20, exteriorLength 3 and alertLength 5 give movable 12, alert 17,
        // exterior 20; each radius is floored at 0, so widths larger than the map collapse the
        // inner areas to nothing.
        movableRange_ = Mathf.Max(0.0f, systemAreaRange - (exteriorLength + alertLength));
        alertRange_ = Mathf.Max(0.0f, systemAreaRange - exteriorLength);
        exteriorRange_ = Mathf.Max(0.0f, systemAreaRange);

        // Markers are placed on the alert radius, the inner edge of the exterior band.
        markerLength_ = alertRange_;
    }

    /// <summary>
    /// 現在位置のエリアを判定
    /// </summary>
    /// <param name="worldPos">現在位置</param>
    /// <param name="currentArea">現在エリア</param>
    /// <returns></returns>
    MapArea checkWorldPositionArea(Vector3 worldPos, MapArea currentArea)
    {
        // XZ平面
        // 高さは考えないように
        worldPos.y = 0f;

        // Squared lengths are compared so no square root is needed; distance is measured from the
        // world origin.
        var lengthSqr = worldPos.sqrMagnitude;

        // 行動可能エリア内か
        if (isInnerAreaRange(movableRange_, AREA_ACCEPTABLE_RANGE, lengthSqr, MapArea.Movable == currentArea))
        {
            return MapArea.Movable;
        }
        // 警告エリア内か
        if (isInnerAreaRange(alertRange_, AREA_ACCEPTABLE_RANGE, lengthSqr, MapArea.Alert == currentArea))
        {
            return MapArea.Alert;
        }
        // 表示範囲外エリア内か
        if (isInnerAreaRange(exteriorRange_, AREA_ACCEPTABLE_RANGE, lengthSqr, MapArea.Exterior == currentArea))
        {
            return MapArea.Exterior;
        }

        // どのエリアにも含まれていない(マップ外範囲)
        return MapArea.None;
    }

    /// <summary>
    /// 指定された範囲内であるか
    /// </summary>
    /// <param name="areaRange"></param>
    /// <param name="acceptableRange"></param>
    /// <param name="checklengthSqr"></param>
    /// <param name="isCurrentArea"></param>
    /// <returns></returns>
    bool isInnerAreaRange(float areaRange, float acceptableRange, float checklengthSqr, bool isCurrentArea)
    {
        // Widening only the current area's radius keeps a unit standing on a border from flipping
        // between two areas every frame; entering an area still uses the plain radius.
        if (isCurrentArea)
        {
            areaRange += acceptableRange;
        }

        return areaRange * areaRange >= checklengthSqr;
    }

    Vector3 getUnitPosition()
    {
        // Falls back to the last known position when there is no getter or it yields no unit; the
        // getter is invoked a second time to read the position.
        Vector3 pos = unitPosition_;
        if (null == currentUnitGetter_)
        {
            return pos;
        }
        if (null == currentUnitGetter_())
        {
            return pos;
        }

        pos = currentUnitGetter_().transform.position;
        return pos;
    }

    /// <summary>
    /// エリアに入ったイベントシグナルのみ取得
    /// </summary>
    /// <param name="area"></param>
    /// <returns></returns>
    int getInAreaSignal(MapArea area)
    {
        switch (area)
        {
            case MapArea.Movable: return MapBoundaryMarkerSignal.IN_MOVABLE_AREA;
            case MapArea.Alert: return MapBoundaryMarkerSignal.IN_ALERT_AREA;
            case MapArea.Exterior: return MapBoundaryMarkerSignal.IN_EXTERIOR_AREA;
        }
        // 0 stands for None or any unmapped value, and callCurrentAreaSignal treats it as no
        // change.
        return 0;
    }

    /// <summary>
    /// 先に入ったエリアに対して指定されたイベントシグナルを発生
    /// </summary>
    /// <returns></returns>
    bool callCurrentAreaSignal()
    {
        // In the area states previousArea_ is the running state's own area, copied by
        // pretreatState before reclassifying, so a signal is raised only when the new
        // classification differs from it.
        if (previousArea_ == checkArea_)
        {
            return false;
        }

        var signal = getInAreaSignal(checkArea_);
        if (0 == signal)
        {
            return false;
        }

        // Every area state and initState forward IN_ signals to globalMainState, which performs
        // the transition.
        call(signal);

        return true;
    }

    /// <summary>
    /// マーカーの位置・角度の調整
    /// </summary>
    /// <param name="position">ユニットの現在の位置</param>
    void updateMarkerTrans(Vector3 position)
    {
        // Puts the marker parent on the alert radius in the unit's direction, at the unit's height
        // and facing the origin; with the radii above, a unit due +X at distance 15 gets the
        // parent at (17, y, 0).
        var unitPosition = position;
        // XZ平面
        unitPosition.y = 0f;
        var lengthSqr = unitPosition.sqrMagnitude;
        
        // 位置固定
        // 向きを設定
        unitPosition.Normalize();
        var lookQua = Quaternion.LookRotation(-unitPosition);

        var lengthVec = unitPosition * markerLength_;
        lengthVec.y = position.y;
        markerTrans_.SetPositionAndRotation(lengthVec, lookQua);

        // 拡大率可変版
        var scale = Vector3.one * calcAreaRangeRatio(lengthSqr, movableRange_, alertRange_);
        markerTrans_.localScale = scale;
    }

    /// <summary>
    /// 範囲外マーカーの位置・角度の調整
    /// </summary>
    /// <param name="position">ユニットの現在の位置</param>
    void updateExteriorMarker(Vector3 position)
    {
        // ユニットの位置(XZ)
        var unitPosition = position;

        // XZ平面
        unitPosition.y = 0f;
        var lengthSqr = unitPosition.sqrMagnitude;

        // 警告エリア境界と表示範囲外境界の間
        var len = calcAreaRangeRatio(lengthSqr, alertRange_, exteriorRange_);
        // マーカー表示完了率
        var markerRatio = 0f;
        bool isExterior = false;

        float exteriorExLen = exteriorRange_ - alertRange_;

        for (int i = 0; i < EXTERIOR_MERKER_NUM; i++)
        {
            // markerRatio stays 0 here, so a slot counts as exterior as soon as the unit is past
            // the alert radius; e.g. distance 17.5 with radii 17/20 gives (306.25 - 289) / 111 ≈
            // 0.16, which is above 0.
            if (0.9f < markerRatio)
            {
                markerRatio = 0.9f;
            }

            isExterior = (len > markerRatio);

            // Both objects stay active; the one not wanted is shrunk to 0.01.
            markerObjs_[i].setScaleVisibleAlert(!isExterior);
            markerObjs_[i].setScaleVisibleExterior(isExterior);
        }
    }

    /// <summary>
    /// エリアを元に対象エリア半径の長さの割合を計算
    /// </summary>
    /// <param name="targetSqrLen"></param>
    /// <param name="beginAreaRange"></param>
    /// <param name="endAreaRange"></param>
    /// <returns></returns>
    float calcAreaRangeRatio(float targetSqrLen, float beginAreaRange, float endAreaRange)
    {
        // 2乗したもの同士の差を求める
        float areaR2durance = (endAreaRange * endAreaRange) - (beginAreaRange * beginAreaRange);

        // 対象のサイズの二乗を、エリアの範囲長の二乗で引き、それをエリアサイズ差で除算する
        float checkRatio = (targetSqrLen - (beginAreaRange * beginAreaRange)) / areaR2durance;

        // 0～1の値で割合を出しているためClampを行い数値を確定する
        return Mathf.Clamp01(checkRatio);
    }

    /// <summary>
    /// マーカーオブジェクトに有効マーカー制限
    /// </summary>
    /// <param name="isEnable"></param>
    void setEnableMarkerObj(bool isEnable)
    {
        // false leaves only the exterior markers active, which initState and movableState use as
        // the neutral look.
        for (int i = 0; i < markerObjs_.Length; i++)
        {
            markerObjs_[i].setEnableMarker(isEnable);
        }
    }
    void onAlertMarkerObj()
    {
        for (int i = 0; i < markerObjs_.Length; i++)
        {
            markerObjs_[i].onAlert();
        }
    }
    void onExteriorMarkerObj()
    {
        for (int i = 0; i < markerObjs_.Length; i++)
        {
            markerObjs_[i].onExterior();
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="signal"></param>
    /// <returns></returns>
    int initState(int signal)
    {
        switch (signal)
        {
            case Signal.ACT_BEGIN:
                {
                    currentArea_ = MapArea.None;
                }
                break;
            case Signal.ACT_UPDATE:
                {
                    // 表示/非表示を後で設定できるように
                    bool isCheckMarkerObj = true;
                    // Waits until every slot holds both alert and exterior objects; until then
                    // nothing is classified.
                    for (int i = 0; i < markerObjs_.Length; i++)
                    {
                        if (null != markerObjs_[i] && true == markerObjs_[i].IsInitialized)
                        {
                            continue;
                        }

                        isCheckMarkerObj = false;

                        break;
                    }

                    if (false == isCheckMarkerObj)
                    {
                        break;
                    }

                    // タマの見た目の状態初期化
                    setEnableMarkerObj(false);

                    // マーカー表示向きをセット
                    unitPosition_ = getUnitPosition();
                    // Classified with currentArea_ None, so no margin applies on this first check;
                    // while still active, the ACT_UPDATE passed on to globalMainState raises the
                    // IN_ signal for the found area.
                    checkArea_ = checkWorldPositionArea(unitPosition_, currentArea_);

                    //　表示状態でなかった場合は処理は止める
                    if (false == IsActive)
                    {
                        // 非表示状態
                        transition(invisibleState);
                        // Replacing the signal with ACT_END keeps globalMainState from also
                        // raising an area signal after the switch to invisibleState.
                        signal = Signal.ACT_END;
                    }
                }
                break;
            case MapBoundaryMarkerSignal.MARKER_VISIBLE:
                {
                    //　表示状態に
                    IsActive = true;
                    // Consumed here: turning it into ACT_END stops it from reaching the area
                    // dispatch.
                    signal = Signal.ACT_END;
                }
                break;
            // The signal still reaches globalMainState, which switches to invisibleState.
            case MapBoundaryMarkerSignal.MARKER_INVISIBLE:
                {
                    // 非表示状態
                    IsActive = true;
                }
                break;
            default:
                break;
        }

        return globalMainState(signal);
    }

    /// <summary>
    /// 行動エリア
    /// </summary>
    /// <param name="signal"></param>
    /// <returns></returns>
    int movableState(int signal)
    {
        // pretreatState must run first so checkArea_ is fresh before globalMainState compares it
        // on ACT_UPDATE.
        pretreatState(signal);

        switch (signal)
        {
            case Signal.ACT_BEGIN:
                {
                    // Inside the movable area the whole marker parent is hidden, and the children
                    // are reset to the neutral look for when the parent reappears.
                    currentArea_ = MapArea.Movable;

                    // マーカー非表示
                    markerTrans_.gameObject.SetActive(false); // 親が非表示になること

                    // マーカーオブジェクト
                    setEnableMarkerObj(false);
                }
                break;
        }

        return globalMainState(signal);
    }
    /// <summary>
    /// 警告エリア
    /// </summary>
    /// <param name="signal"></param>
    /// <returns></returns>
    int alertState(int signal)
    {
        pretreatState(signal);

        switch (signal)
        {
            case Signal.ACT_BEGIN:
                {
                    // Entering alert shows the parent again and sets scales so only the alert
                    // marker is visible.
                    currentArea_ = MapArea.Alert;

                    // マーカーオブジェクト表記切り替え
                    markerTrans_.gameObject.SetActive(true); // 親が非表示になること

                    // 警告マーカーだけみせる
                    onAlertMarkerObj();
                }
                break;
            // Follows the unit each frame using the position pretreatState has just read.
            case Signal.ACT_UPDATE:
                {
                    // マーカー位置調整
                    updateMarkerTrans(unitPosition_);
                }
                break;
        }

        return globalMainState(signal);
    }
    /// <summary>
    /// 表示範囲外エリア
    /// </summary>
    /// <param name="signal"></param>
    /// <returns></returns>
    int exteriorState(int signal)
    {
        pretreatState(signal);

        switch (signal)
        {
            case Signal.ACT_BEGIN:
                {
                    currentArea_ = MapArea.Exterior;

                    // マーカーオブジェクト表記切り替え
                    markerTrans_.gameObject.SetActive(true); // 親が非表示になること

                    // 全マーカー表示
                    onExteriorMarkerObj();

                }
                break;
            case Signal.ACT_UPDATE:
                {
                    // マーカー位置調整
                    updateMarkerTrans(unitPosition_);
                    // Runs after the parent is placed, so the per-slot swap uses this frame's
                    // distance.
                    updateExteriorMarker(unitPosition_);
                }
                break;
        }
        return globalMainState(signal);
    }

    /// <summary>
    /// シグナル前処理
    /// </summary>
    /// <param name="signal"></param>
    /// <returns></returns>
    int pretreatState(int signal)
    {
        switch (signal)
        {
            case Signal.ACT_UPDATE:
                {
                    // Saved before reclassifying so the comparison is against the state's own
                    // area, and the margin is applied to currentArea_.
                    previousArea_ = currentArea_;

                    // マーカー位置調整用にユニットの位置情報とエリアを更新、前回情報も更新
                    unitPosition_ = getUnitPosition();
                    checkArea_ = checkWorldPositionArea(unitPosition_, currentArea_);
                }
                break;
        }
        return Result.OK;
    }

    /// <summary>
    /// 状態共通ステート
    /// </summary>
    /// <param name="signal"></param>
    /// <returns></returns>
    int globalMainState(int signal)
    {
        switch (signal)
        {
            case Signal.ACT_UPDATE:
                {
                    // Runs after the state's own ACT_UPDATE work, so marker placement uses this
                    // frame's position even when the area is about to change.
                    callCurrentAreaSignal();
                }
                break;
            case MapBoundaryMarkerSignal.IN_MOVABLE_AREA:
                {
                    // The equals check avoids transitioning into the state that is already
                    // running.
                    if (false == equals(movableState))
                    {
                        transition(movableState);
                    }
                }
                break;
            case MapBoundaryMarkerSignal.IN_ALERT_AREA:
                {
                    if (false == equals(alertState))
                    {
                        transition(alertState);
                    }
                }
                break;
            case MapBoundaryMarkerSignal.IN_EXTERIOR_AREA:
                {
                    if (false == equals(exteriorState))
                    {
                        transition(exteriorState);
                    }
                }
                break;
            // Every state that forwards here honours it, so setActive(false) hides from initState
            // or any area state.
            case MapBoundaryMarkerSignal.MARKER_INVISIBLE:
                {
                    transition(invisibleState);
                }
                break;
            default:
                {
                }
                break;
        }
        return Result.OK;
    }

    /// <summary>
    /// 非表示状態
    /// </summary>
    /// <param name="signal"></param>
    /// <returns></returns>
    int invisibleState(int signal)
    {
        switch (signal)
        {
            case Signal.ACT_BEGIN:
                {
                    // IsActive is false only while in this state; leaving through ACT_END sets it
                    // back to true.
                    IsActive = false;

                    // マーカーオブジェクト非表示
                    markerTrans_.gameObject.SetActive(false); // 親が非表示になること
                }
                break;
            case MapBoundaryMarkerSignal.MARKER_VISIBLE:
                {
                    // Resumes at movableState, which hides the parent again; its next update
                    // reclassifies and moves on to alert or exterior if the unit is outside.
                    transition(movableState);
                }
                break;
            case Signal.ACT_END:
                {
                    IsActive = true;
                }
                break;
            default:
                break;
        }

        // Unlike the area states, this does not forward to globalMainState, so updates and IN_
        // signals are ignored while hidden and the unit is not tracked.
        return globalState(signal);
    }

    int globalState(int signal)
    {
        return 0;
    }

}
