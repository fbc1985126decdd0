using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Command parameter defined.
/// </summary>
public static class UnitActionOrderParamTable
{

    /// <summary>
    /// Value info.
    /// </summary>
    public sealed class ValueInfo
    {
        /// <summary>
        /// The key.
        /// </summary>
        public UnitActionOrderParamKey key;

        /// <summary>
        /// The type.
        /// </summary>
        public Type type;

        /// <summary>
        /// The name.
        /// </summary>
        public string name;

        /// <summary>
        /// The init.
        /// </summary>
        public string init;

        /// <summary>
        /// The detail.
        /// </summary>
        public bool detail;


        /// <summary>
        /// Initializes a new instance of the <see cref="ValueInfo"/> class.
        /// </summary>
        public ValueInfo(UnitActionOrderParamKey key, Type type, string name, string init = "0", bool detail = false)
        {
            // Stores the arguments unchanged. The optional parameters mean a descriptor built as
            // new ValueInfo(key, typeof(int), name) ends up with init "0" and detail false;
            // several entries, such as TargetAuto's UpdateFlag, pass detail positionally as the
            // fifth argument instead of by name.
            this.key = key;
            // Declared value type of the parameter; in this table it ranges over int, float, bool,
            // string, several enums, Vector3, Color, AnimationCurve and Gradient, and it is the
            // only record of how the init text should be read.
            this.type = type;
            this.name = name;
            // Kept as given, so it can be null (Spawn's FormName passes null) or string.Empty
            // (many string, AnimationCurve and Gradient entries), and code that reads it must
            // handle both rather than assume a parsable number.
            this.init = init;
            // False unless the caller passes true; within one action, parameters marked true and
            // false are interleaved in the array, so the flag, not the position, tells them apart.
            this.detail = detail;
        }
    }


    /// <summary>
    /// Action info.
    /// </summary>
    public sealed class ActionInfo
    {
        /// <summary>
        /// The type.
        /// </summary>
        public string type;

        /// <summary>
        /// The values.
        /// </summary>
        public ValueInfo[] values = empty_g_;

        /// <summary>
        /// Shared zero-length array so an ActionInfo built without values, such as Undef or
        /// Charge, still has a non-null list. The lookups below can then iterate without a
        /// null check and simply find nothing. Being empty, it cannot be changed through any
        /// instance.
        /// </summary>
        private static readonly ValueInfo[] empty_g_ = new ValueInfo[0];


        /// <summary>
        /// キーに対応するのを返す. なけりゃnull.
        /// </summary>
        public ValueInfo getValueInfo(UnitActionOrderParamKey key)
        {
            // Plain linear scan over the descriptor array in declaration order; the lists are
            // short (the longest here, Effect and Spawn, hold sixteen entries), so no index is
            // kept. Actions built without values scan the shared empty array and fall straight
            // through, while a values field set to null by hand would make foreach throw
            // NullReferenceException.
            foreach (var value in values)
            {
                // Enum equality compares the underlying values, and the loop returns the first
                // hit, so if a key were listed twice in one action the later descriptor could
                // never be found this way. Example: on MoveRelative, looking up AxisType passes
                // nine other entries and returns the tenth.
                if (key == value.key)return value;
            }
            // Reached when no descriptor carries the key, including every lookup on an action with
            // no parameters (Undef, Charge and DisableMotion use the shared empty array;
            // ActionFinish and ShotCombo declare their own empty arrays), so callers need a null
            // check before using the result.
            return null;
        }


        /// <summary>
        /// キー存在チェック.
        /// </summary>
        public bool containsKey(UnitActionOrderParamKey key)
        {
            // Same ordered scan as getValueInfo, and the result always equals getValueInfo(key) !=
            // null; use this when only presence matters and the descriptor itself is not needed.
            foreach (var value in values)
            {
                // Stops at the first matching key, so duplicates within one list do not change the
                // answer. Example: on LockOnSet, RepeatSeconds is found as the second of two
                // entries and the method returns true.
                if (key == value.key)return true;
            }
            // False for any key missing from the list; on LockOnSet a lookup for Position checks
            // both entries and ends here, as does every lookup on an action with no parameters.
            return false;
        }
    }


    /// <summary>
    /// The action infos.
    /// </summary>
    public static readonly Dictionary<int, ActionInfo> actionInfos_g = new Dictionary<int, ActionInfo>
    {
        { (int)UnitActionType.Undef, new ActionInfo(){ type = "未定義" } },


        // ロックオン命令
        { (int)UnitActionType.LockOnSame, new ActionInfo(){ type = "プレイヤーと同じ相手をロックオンする" } },
        { (int)UnitActionType.LockOnSet, new ActionInfo(){ type = "ロック対象を選択する", values = new ValueInfo[]{
            new ValueInfo(UnitActionOrderParamKey.LockonInterestName, typeof(string), "誰狙いにするか. 空白だと前の設定を引き継ぐ", string.Empty, detail: true),
            new ValueInfo(UnitActionOrderParamKey.RepeatSeconds, typeof(float),  "リピート秒数(0以下は無効)", "0", detail: true)}
        } },
        { (int)UnitActionType.LockOnPropagation, new ActionInfo(){ type = "ロックターゲットを部位や部下へ与える", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "対象の種類", UnitActionPartType.Part.ToString()),
                                                                                                                                                   new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"), }
        } },
        { (int)UnitActionType.SetLockYAdjustNeed, new ActionInfo(){ type = "自身をロックする者への高度調整要求(継続)", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "対象の種類", UnitActionPartType.Self.ToString()),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.EnableFlag, typeof(bool), "[廃止]_有効", false.ToString()),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.LockYAdjustType, typeof(LockTargetYAdjustType), "調整方法", LockTargetYAdjustType.Undef.ToString()), }
        } },
        { (int)UnitActionType.SetLockKnockBackDirection, new ActionInfo(){ type = "自身をロックする者への吹き飛ばし方向の制限(継続)", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "対象の種類", UnitActionPartType.Self.ToString()),
                                                                                                                                                          new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"),
                                                                                                                                                          new ValueInfo(UnitActionOrderParamKey.AxisType, typeof(UnitActionAxisType), "有効な軸", UnitActionAxisType.XYZ.ToString()), }
        } },
        { (int)UnitActionType.DisableRelock, new ActionInfo(){ type = "再ロックオンの抑止（一時）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "対象の種類", UnitActionPartType.Self.ToString()),
                                                                                                                                        new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"), }
        } },
        { (int)UnitActionType.SetLockAlias, new ActionInfo(){ type = "ロックエイリアス変更", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ParentDepth, typeof(int), "親階層(0: 自分, 1: 親, 2: 親の親)", "0"),
                                                                                                                                 new ValueInfo(UnitActionOrderParamKey.TargetIndex, typeof(int), "ターゲット番号(-1でエイリアス無し)", "-1"), }
        } },

        { (int)UnitActionType.TargetAuto, new ActionInfo(){ type = "ロック対象をターゲットにする", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.TargetType, typeof(UnitActionTargetType), "ターゲットタイプ", UnitActionTargetType.Both.ToString()),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.RepeatSeconds, typeof(float), "リピート秒数", "0.1", detail: true),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.UpdateFlag, typeof(bool), "ロック対象を更新する", false.ToString(), true),}
        } },
        { (int)UnitActionType.TargetSpawn, new ActionInfo(){ type = "出現位置をターゲットにする", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.TargetType, typeof(UnitActionTargetType), "ターゲットタイプ", UnitActionTargetType.Both.ToString()), }
        } },
        { (int)UnitActionType.TargetOwner, new ActionInfo(){ type = "オーナーをターゲットにする", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.TargetType, typeof(UnitActionTargetType), "ターゲットタイプ", UnitActionTargetType.Both.ToString()),
                                                                                                                                          new ValueInfo(UnitActionOrderParamKey.RepeatSeconds, typeof(float), "リピート秒数", "0.1", detail: true), }
        } },
        { (int)UnitActionType.TargetParent, new ActionInfo(){ type = "親をターゲットにする", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.TargetType, typeof(UnitActionTargetType), "ターゲットタイプ", UnitActionTargetType.Both.ToString()),
                                                                                                                                   new ValueInfo(UnitActionOrderParamKey.RepeatSeconds, typeof(float), "リピート秒数", "0.1", detail: true), }
        } },
        { (int)UnitActionType.TargetManual, new ActionInfo(){ type = "入力座標をターゲットにする", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.TargetType, typeof(UnitActionTargetType), "ターゲットタイプ", UnitActionTargetType.Both.ToString()),
                                                                                                                                        new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "座標", "0,0,0"), }
        } },

        // 座標移動取得系
        { (int)UnitActionType.MovePosition, new ActionInfo(){ type = "座標移動（往復なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()),
                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "座標", "0,0,0"),
                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "0"),
                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                       new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true),
                                                                                                                       new ValueInfo(UnitActionOrderParamKey.LocalTransFlag, typeof(bool), "ローカル", false.ToString()),
                                                                                                                       new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノード", string.Empty),
                                                                                                                       new ValueInfo(UnitActionOrderParamKey.AxisType, typeof(UnitActionAxisType), "有効な軸", UnitActionAxisType.XYZ.ToString()), }
        } },
        { (int)UnitActionType.MoveParallel, new ActionInfo(){ type = "主観移動（係数なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()),
                                                                                                                             new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "ベクトル", "0,0,0"),
                                                                                                                             new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                             new ValueInfo(UnitActionOrderParamKey.SubjectiveFlag, typeof(bool), "完全主観", false.ToString(), detail: true),
                                                                                                                             new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true),
                                                                                                                             new ValueInfo(UnitActionOrderParamKey.LocalTransFlag, typeof(bool), "ローカル", false.ToString()), }
        } },
        { (int)UnitActionType.MoveRelative, new ActionInfo(){ type = "相対移動（往復なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "オフセット", "0,0,0"),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "0"),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.VectorReferType, typeof(UnitActionReferType), "角度基準", UnitActionReferType.Self.ToString(), detail: true),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.SubjectiveFlag, typeof(bool), "完全主観", false.ToString(), detail: true),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.FirstVectorFlag, typeof(bool), "最初の相対位置を使う", false.ToString(), detail: true),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.HorizontalFlag, typeof(bool), "[廃止.「有効な軸」に移行]水平移動を有効にする", true.ToString(), detail: true),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.AxisType, typeof(UnitActionAxisType), "有効な軸", UnitActionAxisType.Undef.ToString()), }
        } },
        { (int)UnitActionType.MoveSymmetry, new ActionInfo(){ type = "(未実装)対称移動（往復なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "0"),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.RatioMoveDistance, typeof(float), "相対距離での移動比率", "0"),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.RatioMoveRotation, typeof(float), "相対距離での回転角度", "0"),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.FirstVectorFlag, typeof(bool), "最初の相対位置を使う", false.ToString(), detail: true), }
        } },
        { (int)UnitActionType.MoveTracking, new ActionInfo(){ type = "追跡移動回転（速度・往復なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "オフセット", "0,0,0"),
                                                                                                                                                  new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノード", string.Empty),
                                                                                                                                                  new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Coeff.ToString()),
                                                                                                                                                  new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0.2"),
                                                                                                                                                  new ValueInfo(UnitActionOrderParamKey.CrueChainFlag, typeof(bool), "追尾 or 同期", true.ToString()),
                                                                                                                                                  new ValueInfo(UnitActionOrderParamKey.TargetType, typeof(UnitActionTargetType), "制御対象", UnitActionTargetType.Both.ToString()),
                                                                                                                                                  new ValueInfo(UnitActionOrderParamKey.InitializeFlag, typeof(bool), "最初に初期化", false.ToString()), }
        } },


        // 位置関係操作
        { (int)UnitActionType.MoveClampSafeArea, new ActionInfo(){ type = "制限エリア内に位置補正", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Lerp.ToString()),
                                                                                                                                  new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "オフセット(YZのみ使用)", "0,-3,-3"),
                                                                                                                                  new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "0"),
                                                                                                                                  new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                                  new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true) }
        } },

        // 角度操作系
        { (int)UnitActionType.TurnDirect, new ActionInfo(){ type = "指定角度へ回転（往復なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()),
                                                                                                                                        new ValueInfo(UnitActionOrderParamKey.Angles, typeof(Vector3), "角度", "0,0,0"),
                                                                                                                                        new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "0"),
                                                                                                                                        new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                                        new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true),
                                                                                                                                        new ValueInfo(UnitActionOrderParamKey.LocalTransFlag, typeof(bool), "ローカル", false.ToString()),
                                                                                                                                        new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノード", string.Empty), }
        } },
        { (int)UnitActionType.TurnTarget, new ActionInfo(){ type = "ターゲットへ回転（往復なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.VectorReferType, typeof(UnitActionReferType), "角度基準", UnitActionReferType.Self.ToString(), detail: true),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Angles, typeof(Vector3), "オフセット", "0,0,0", detail: true),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "0"),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.LimitAngle, typeof(float), "限界角度(0以上有効)", "0", detail: true),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.YawRate, typeof(float), "Y->Z回転への反映率", "0", detail: true),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.HorizontalFlag, typeof(bool), "[廃止 - 回転可能軸に移行]水平に回転", false.ToString(), detail: true),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.LocalTransFlag, typeof(bool), "ローカル", false.ToString()),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノード", string.Empty),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.AxisType, typeof(UnitActionAxisType), "回転可能軸", UnitActionAxisType.Undef.ToString()), }
        } },
        { (int)UnitActionType.TurnVector, new ActionInfo(){ type = "移動方向へ回転（往復なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.Angles, typeof(Vector3), "オフセット", "0,0,0", detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "0"),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.YawRate, typeof(float), "Y->Z回転への反映率", "0", detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.LocalTransFlag, typeof(bool), "ローカル", false.ToString()), }
        } },
        { (int)UnitActionType.TurnAngles, new ActionInfo(){ type = "主観角度で回転（係数なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.Angles, typeof(Vector3), "角度", "0,0,0"),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.LimitAngle, typeof(float), "(機能してない)限界角度(0以上有効)", "0"),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.YawRate, typeof(float), "Y->Z回転への反映率", "0", detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.LocalTransFlag, typeof(bool), "ローカル", false.ToString()),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノード", string.Empty), }
        } },
        { (int)UnitActionType.LevelOff, new ActionInfo(){ type = "水平姿勢に回転", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "0"),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true), }
        } },

        // スケール操作系
        { (int)UnitActionType.ScaleChange, new ActionInfo(){ type = "スケール変更", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノードか任意管理ID", string.Empty),
                                                                                                                    new ValueInfo(UnitActionOrderParamKey.Scale, typeof(Vector3), "スケール", "1,1,1"),
                                                                                                                    new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()),
                                                                                                                    new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "0"),
                                                                                                                    new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間", "0"),
                                                                                                                    new ValueInfo(UnitActionOrderParamKey.ReverceSineFlag, typeof(bool), "Ease逆転", false.ToString(), detail: true), }
        } },
        { (int)UnitActionType.SetCameraDistanceScale, new ActionInfo(){ type = "カメラに応じたスケール変更設定", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノードか任意管理ID", string.Empty),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.BeginDistance, typeof(float), "開始距離", "1"),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.Distance, typeof(float), "継続距離", "1"),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.BeginScale, typeof(Vector3), "開始スケール", "1,1,1"),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.FinishScale, typeof(Vector3), "終了スケール", "1,1,1"),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間方法", UnitActionInterpolateType.Speed.ToString()), }
        } },

        // モーション系
        { (int)UnitActionType.Motion, new ActionInfo(){ type = "モーション再生", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.MotionType, typeof(Btl.UnitCtrl.Enemy.MotionCategoryType), "カテゴリ", Btl.UnitCtrl.Enemy.MotionCategoryType.NormalCommon.ToString()),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.MotionIndex, typeof(int), "モーション(0で自動化)", "0"),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "子供の種類", UnitActionPartType.Self.ToString()),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "1", detail: true),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.ForcePlayFlag, typeof(bool), "強制再生", false.ToString(), detail: true), }
        } },
        { (int)UnitActionType.Action, new ActionInfo(){ type = "アクション再生", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "子供の種類", UnitActionPartType.Self.ToString()),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.ModelName, typeof(string), "絞り込み番号 or 名前", string.Empty),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.ActionIndex, typeof(int), "アクション番号", "0"),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.ActionName, typeof(string), "アクション名(アクション番号と排他)", string.Empty),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.DelaySeconds, typeof(float), "ディレイ", "0", detail: true),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.ExcludeSameFlag, typeof(bool), "重複再生しない", false.ToString(), detail: true),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.ForcePlayFlag, typeof(bool), "死亡時でも再生する", false.ToString(), detail: true),
                                                                                                                      new ValueInfo(UnitActionOrderParamKey.HitPoint, typeof(float), "最低HP条件", "0", detail: true), }
        } },
        { (int)UnitActionType.ActionFinish, new ActionInfo(){ type = "アクション終了", values = new ValueInfo[]{ } } },


        // ショット系
        { (int)UnitActionType.Shoot, new ActionInfo(){ type = "射撃", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.CommandIndex, typeof(int), "ショットタイプ", "-1"),
                                                                                                          new ValueInfo(UnitActionOrderParamKey.ShotIndex, typeof(int), "コマンドタイプ", "0"),
                                                                                                          new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "対象の種類", UnitActionPartType.Self.ToString()),
                                                                                                          new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"),
                                                                                                          new ValueInfo(UnitActionOrderParamKey.RepeatSeconds, typeof(float), "連射間隔", "0", detail: true),
                                                                                                          new ValueInfo(UnitActionOrderParamKey.LimitAngle, typeof(float), "限界角度", "360", detail: true),
                                                                                                          new ValueInfo(UnitActionOrderParamKey.DeviationFlag, typeof(bool), "偏差射撃", false.ToString(), detail: true),
                                                                                                          new ValueInfo(UnitActionOrderParamKey.InSightFlag, typeof(bool), "画面内のみ", false.ToString(), detail: true),
                                                                                                          new ValueInfo(UnitActionOrderParamKey.UndeletableBulletFlag, typeof(bool), "打ち返し弾", false.ToString()),
                                                                                                          new ValueInfo(UnitActionOrderParamKey.LockOnOwnerType, typeof(UnitActionLockOnOwnerType), "ロックオンタイプ", UnitActionLockOnOwnerType.Sender.ToString()), }
        } },
        { (int)UnitActionType.Attack, new ActionInfo(){ type = "打撃", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.CommandIndex, typeof(int), "ショットタイプ", "-1"),
                                                                                                            new ValueInfo(UnitActionOrderParamKey.ShotIndex, typeof(int), "コマンドタイプ", "0"),
                                                                                                            new ValueInfo(UnitActionOrderParamKey.RepeatSeconds, typeof(float), "連射間隔", "0", detail: true),
                                                                                                            new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "オフセット座標", "0", detail: true),
                                                                                                            new ValueInfo(UnitActionOrderParamKey.Angles, typeof(Vector3), "オフセット角度", "0", detail: true),
                                                                                                            new ValueInfo(UnitActionOrderParamKey.IgnitionScale, typeof(float), "エフェクトスケール", "1", detail: true),
                                                                                                            new ValueInfo(UnitActionOrderParamKey.InSightFlag, typeof(bool), "画面内のみ", false.ToString(), detail: true), }
        } },
        { (int)UnitActionType.AttackCombo, new ActionInfo(){ type = "近接コンボを進める", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ComboRoute, typeof(int), "コンボルート(1, 2)", "0"), } } },
        { (int)UnitActionType.ShotCombo, new ActionInfo(){ type = "射撃分岐の選択", values = new ValueInfo[]{ } } },
        { (int)UnitActionType.Charge, new ActionInfo(){ type = "チャージ" } },
        { (int)UnitActionType.Skill, new ActionInfo(){ type = "スキル", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.CommandIndex, typeof(int), "スキルタイプ", "0"), } } },


        // 生成破壊系
        { (int)UnitActionType.Extermination, new ActionInfo(){ type = "エネミー破壊", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ExterminationType, typeof(UnitActionExterminateType), "破壊対象の種類", UnitActionExterminateType.Self.ToString()),
                                                                                                                         new ValueInfo(UnitActionOrderParamKey.EnemyDestroyType, typeof(EnemyBase.DestroyMode), "破壊方法", EnemyBase.DestroyMode.Normal.ToString()),
                                                                                                                         new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "部位番号", "-1"),
                                                                                                                         new ValueInfo(UnitActionOrderParamKey.IncludeSelfFlag, typeof(bool), "自分を含む", false.ToString(), detail: true),
                                                                                                                         new ValueInfo(UnitActionOrderParamKey.PlayEffectFlag, typeof(bool), "必ずエフェクト再生", false.ToString(), detail: true), }
        } },
        { (int)UnitActionType.Spawn, new ActionInfo(){ type = "エネミー召喚", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "子インデックス", "0"),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.SpawnCount, typeof(int), "出現数", "1"),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.SpawnAngle, typeof(float), "角範囲", "0"),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.DelaySeconds, typeof(float), "ディレイ", "0"),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "出現ノード（任意）", string.Empty, detail: true),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.FormName, typeof(string), "フォーメーション", null, detail: true),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.ActionIndex, typeof(int), "実行アクション番号", "0", detail: true),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.ActionName, typeof(string), "実行アクション名(アクション番号と排他)", string.Empty),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.LeaveActionIndex, typeof(int), "終了アクション番号", "-1", detail: true),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.LeaveActionName, typeof(string), "終了アクション名(アクション番号と排他)", string.Empty),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "座標", "0, 0, 0", detail: true),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.Angles, typeof(Vector3), "角度", "0, 0, 0", detail: true),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.SubjectiveFlag, typeof(bool), "完全主観", false.ToString(), detail: true),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.CrueChainFlag, typeof(bool), "数珠繋ぎ", false.ToString(), detail: true),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.PlayEffectFlag, typeof(bool), "フェード", true.ToString(), detail: true),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.PlayEffectSeconds, typeof(float), "フェード秒数", "2.5", detail: true), }
        } },

        // 状態操作系
        { (int)UnitActionType.Recover, new ActionInfo(){ type = "HP変更", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.HitPoint, typeof(float), "HP", "1"),
                                                                                                           new ValueInfo(UnitActionOrderParamKey.RatioFlag, typeof(bool), "[v]: 割合, [_]: 実数", true.ToString()),
                                                                                                           new ValueInfo(UnitActionOrderParamKey.AdditiveFlag, typeof(bool), "[v]: 加算, [_]: 代入", false.ToString()), }
        } },

        { (int)UnitActionType.RecoverStatus, new ActionInfo(){ type = "状態回復", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.StatusName, typeof(string), "状態名(なしで全て)", string.Empty), } } },
        { (int)UnitActionType.Invinsible, new ActionInfo(){ type = "ダメージ無効（一時）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InvincibleEffectType, typeof(UnitActionInvincibleEffectType), "エフェクト", UnitActionInvincibleEffectType.Undef.ToString()),
                                                                                                                           new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "対象の種類", UnitActionPartType.Self.ToString()),
                                                                                                                           new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"), }
        } },
        { (int)UnitActionType.ToggleInvinsible, new ActionInfo(){ type = "ダメージ無効（継続）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.InvincibleEffectType, typeof(UnitActionInvincibleEffectType), "エフェクト", UnitActionInvincibleEffectType.Enable.ToString()),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "対象の種類", UnitActionPartType.Self.ToString()),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"),
                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.EnableFlag, typeof(bool), "ダメージ無効が有効か", false.ToString()), }
        } },
        { (int)UnitActionType.EnableCollider, new ActionInfo(){ type = "コリジョン無効化（一時）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノード(空で全て）", "col_01"),
                                                                                                                                          new ValueInfo(UnitActionOrderParamKey.IgnorePushColliderFlag, typeof(bool), "プッシュを除外", false.ToString()),
                                                                                                                                          new ValueInfo(UnitActionOrderParamKey.IgnoreChildFlag, typeof(bool), "部位を除外", false.ToString()), }
        } },
        { (int)UnitActionType.ToggleCollider, new ActionInfo(){ type = "コリジョン有無変更（継続）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "対象の種類", UnitActionPartType.Self.ToString()),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノード(空で全て）", "col_01"),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.EnableFlag, typeof(bool), "コリジョンが有効か", false.ToString()),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.IgnorePushColliderFlag, typeof(bool), "プッシュを除外", false.ToString()),
                                                                                                                                            new ValueInfo(UnitActionOrderParamKey.IgnoreChildFlag, typeof(bool), "部位を除外", false.ToString()), }
        } },
        { (int)UnitActionType.DisableMotion, new ActionInfo(){ type = "モーション無効化（一時）" } },
        { (int)UnitActionType.ToggleChangeDamagePopup, new ActionInfo(){ type = "ダメージのポップアップ場所の変更（継続）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.EnableFlag, typeof(bool), "ポップアップ場所を部位に変更する？", false.ToString()), } } },

        { (int)UnitActionType.Unbreakable, new ActionInfo(){ type = "死亡許可変更（継続）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.EnableFlag, typeof(bool), "死亡可能か？", false.ToString()),
                                                                                                                                        new ValueInfo(UnitActionOrderParamKey.ActionIndex, typeof(int), "瀕死アクション", "-1") }
        } },
        { (int)UnitActionType.EnableLockOn, new ActionInfo(){ type = "ロック許可変更（継続）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.EnableFlag, typeof(bool), "ロック可能か？", false.ToString()),
                                                                                                                                             new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "対象の種類", UnitActionPartType.Self.ToString()),
                                                                                                                                             new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"), }
        } },
        { (int)UnitActionType.DisableLockOn, new ActionInfo(){ type = "ロック無効（一時）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "対象の種類", UnitActionPartType.Self.ToString()),
                                                                                                                                             new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"), }
        } },

        { (int)UnitActionType.WeakTarget, new ActionInfo(){ type = "弱点カーソル表示", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.EnableFlag, typeof(bool), "表示するか？", true.ToString()),
                                                                                                                                      new ValueInfo(UnitActionOrderParamKey.ResidueFlag, typeof(bool), "終了後も継続", true.ToString()),
                                                                                                                                      new ValueInfo(UnitActionOrderParamKey.PartsIndex, typeof(int), "ターゲットノードインデックス", "-1"),} } },

        { (int)UnitActionType.ChanceGauge, new ActionInfo(){ type = "チャンスゲージ表示", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.TargetIndex, typeof(int), "ターゲットノードインデックス", "-1"), } } },
        { (int)UnitActionType.LimitGauge, new ActionInfo(){ type = "必殺技耐久ゲージ", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.TargetIndex, typeof(int), "ターゲットノードインデックス", "0"), } } },


        // エフェクト系
        { (int)UnitActionType.Effect, new ActionInfo(){ type = "通常エフェクト（速度・往復なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.EffectName, typeof(string), "エフェクトID", string.Empty),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "子供の種類", UnitActionPartType.Self.ToString()),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノードか任意管理ID", string.Empty),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.IgnitionScale, typeof(float), "発生スケール", "1", detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.InterpolateScale, typeof(float), "補間スケール", "1", detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "補間タイプ", UnitActionInterpolateType.Coeff.ToString(), detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間係数", "0", detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "オフセット座標", "0,0,0", detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.Angles, typeof(Vector3), "オフセット角度", "0,0,0", detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.RandomPosition, typeof(Vector3), "ランダム座標", "0,0,0", detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.RandomAngles, typeof(Vector3), "ランダム角度", "0,0,0", detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.AttachFlag, typeof(bool), "アタッチする", false.ToString(), detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.ResidueFlag, typeof(bool), "残留させる", false.ToString(), detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.Sound3DFlag, typeof(bool), "廃止_3Dサウンド", false.ToString(), detail: true),
                                                                                                                                           new ValueInfo(UnitActionOrderParamKey.AttributeFlag, typeof(bool), "属性対応", false.ToString()), }
        } },
        { (int)UnitActionType.EffectRepeat, new ActionInfo(){ type = "連発エフェクト（速度・補間・往復なし）", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.EffectName, typeof(string), "エフェクトID", string.Empty),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノードか任意管理ID", string.Empty),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.IgnitionScale, typeof(float), "発生スケール", "1", detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "オフセット座標", "0,0,0", detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Angles, typeof(Vector3), "オフセット角度", "0,0,0", detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.RandomPosition, typeof(Vector3), "ランダム座標", "0,0,0", detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.RandomAngles, typeof(Vector3), "ランダム角度", "0,0,0", detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.RandomSeconds, typeof(float), "ランダム秒数", "0", detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.RepeatSeconds, typeof(float), "初期リピート間隔", "0", detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.InterpolateScale, typeof(float), "末期リピート間隔", "1", detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.InterpolateType, typeof(UnitActionInterpolateType), "リピート補間タイプ", UnitActionInterpolateType.Coeff.ToString(), detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "リピート補間秒数", "0", detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.AttachFlag, typeof(bool), "アタッチする", false.ToString(), detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.Sound3DFlag, typeof(bool), "廃止_3Dサウンド", false.ToString(), detail: true),
                                                                                                                                                       new ValueInfo(UnitActionOrderParamKey.AttributeFlag, typeof(bool), "属性対応", false.ToString()), }
        } },
        { (int)UnitActionType.EffectWeaken, new ActionInfo(){ type = "弱体エフェクト設定", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.EffectName, typeof(string), "エフェクトID", string.Empty),
                                                                                                                                 new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノードID", string.Empty),
                                                                                                                                 new ValueInfo(UnitActionOrderParamKey.Ratio, typeof(float), "HP割合条件（0~1）", "0", detail: false),
                                                                                                                                 new ValueInfo(UnitActionOrderParamKey.RepeatSeconds, typeof(float), "リピート秒数", "0", detail: false),
                                                                                                                                 new ValueInfo(UnitActionOrderParamKey.RandomSeconds, typeof(float), "ランダム秒数", "0", detail: true),
                                                                                                                                 new ValueInfo(UnitActionOrderParamKey.IgnitionScale, typeof(float), "発生スケール", "1", detail: true),
                                                                                                                                 new ValueInfo(UnitActionOrderParamKey.Position, typeof(Vector3), "オフセット座標", "0,0,0", detail: true),
                                                                                                                                 new ValueInfo(UnitActionOrderParamKey.RandomPosition, typeof(Vector3), "ランダム座標", "0,0,0", detail: true),
                                                                                                                                 new ValueInfo(UnitActionOrderParamKey.AttachFlag, typeof(bool), "アタッチする", false.ToString(), detail: true),
                                                                                                                                 new ValueInfo(UnitActionOrderParamKey.InitializeFlag, typeof(bool), "クリアする（エディット用）", false.ToString(), detail: true), }
        } },

        { (int)UnitActionType.EffectTrailSetup, new ActionInfo(){ type = "トレイル設定", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.TrailIndex, typeof(float), "トレイル定義番号", "0"),
                                                                                                                                    new ValueInfo(UnitActionOrderParamKey.Distance, typeof(float), "長さ", "1"),
                                                                                                                                    new ValueInfo(UnitActionOrderParamKey.ReleaseSeconds, typeof(float), "フェードアウト秒数", "0.5"),
                                                                                                                                    new ValueInfo(UnitActionOrderParamKey.IgnitionScale, typeof(float), "最大幅", "1"),
                                                                                                                                    new ValueInfo(UnitActionOrderParamKey.InterpolateCurve, typeof(AnimationCurve), "幅比率", string.Empty),
                                                                                                                                    new ValueInfo(UnitActionOrderParamKey.NormalColor, typeof(Color), "色", "FFFFFFFF"),
                                                                                                                                    new ValueInfo(UnitActionOrderParamKey.NormalGradient, typeof(Gradient), "グラデーション", string.Empty), }
        } },
        { (int)UnitActionType.EffectTrail, new ActionInfo(){ type = "トレイルエフェクト", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.TrailIndex, typeof(float), "トレイル定義番号", "0"),
                                                                                                                                         new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "子供の種類", UnitActionPartType.Self.ToString()),
                                                                                                                                         new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"),
                                                                                                                                         new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノードか任意管理ID", string.Empty), }
        } },
        { (int)UnitActionType.DisableUnlockEffect, new ActionInfo(){ type = "ジャミングエフェクト無効(一時)", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ChildType, typeof(UnitActionPartType), "子供の種類", UnitActionPartType.Self.ToString()),
                                                                                                                                                   new ValueInfo(UnitActionOrderParamKey.ChildIndex, typeof(int), "対象の番号(-1で全員)", "-1"),
                                                                                                                                                   new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノードか任意管理ID", string.Empty), } } },

        { (int)UnitActionType.Appepar, new ActionInfo(){ type = "出現・消滅効果", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.Ratio, typeof(float), "出現率(0~0.5)", "0.5"),
                                                                                                                                   new ValueInfo(UnitActionOrderParamKey.DelaySeconds, typeof(float), "ディレイ", "0"),
                                                                                                                                   new ValueInfo(UnitActionOrderParamKey.PlayEffectFlag, typeof(bool), "エフェクト再生", true.ToString()),
                                                                                                                                   new ValueInfo(UnitActionOrderParamKey.RecursiveFlag, typeof(bool), "部位も伝搬する", true.ToString()),
                                                                                                                                   new ValueInfo(UnitActionOrderParamKey.EffectName, typeof(string), "エフェクトID", string.Empty), }
        } },
        { (int)UnitActionType.Dissolve, new ActionInfo(){ type = "ボス破壊効果", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.FinishScale, typeof(Vector3), "消滅スケール", "1,1,1"), } } },
        { (int)UnitActionType.Breakdown, new ActionInfo(){ type = "部位破壊効果", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.Ratio, typeof(float), "出現率(0.5~1)", "0.5") } } },
        { (int)UnitActionType.BreakdownDefense, new ActionInfo(){ type = "防衛物破壊効果", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.EnableFlag, typeof(bool), "破壊する", false.ToString()) }
        } },

        { (int)UnitActionType.InvisibleFlash, new ActionInfo(){ type = "無敵発光演出", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.Ratio, typeof(float), "発光率(0~1)", "1"),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.DelaySeconds, typeof(float), "フェードイン秒数", "0.5"),
                                                                                                                               new ValueInfo(UnitActionOrderParamKey.ReleaseSeconds, typeof(float), "フェードアウト秒数", "0.5"), }
        } },

        { (int)UnitActionType.SetTargetLine, new ActionInfo(){ type = "ターゲットラインの設定", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.TargetLineTargetType, typeof(EnemyTargetLine.TargetType), "対象", EnemyTargetLine.TargetType.None.ToString()),
                                                                                                                                   new ValueInfo(UnitActionOrderParamKey.OneShotFlag, typeof(bool), "対象変更時のみ", false.ToString()), }
        } },

        { (int)UnitActionType.EraseBullets, new ActionInfo(){ type = "自分のバレットを消滅させる", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ForceVanishFlag, typeof(bool), "弾イベ強制終了", false.ToString()) } } },

        // デモ再生.
        { (int)UnitActionType.Demo, new ActionInfo(){ type = "デモ再生", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.DemoType, typeof(UnitActionDemoType), "タイプ", UnitActionDemoType.BossAppearInfoBegin.ToString()), } } },

        // 汎用系
        { (int)UnitActionType.RoundIsolation, new ActionInfo(){ type = "ラウンド制限", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.MinRound, typeof(int), "ラウンド以上", 1.ToString()),
                                                                                                                  new ValueInfo(UnitActionOrderParamKey.MaxRound, typeof(int), "ラウンド未満", 0.ToString()), }
        } },
        { (int)UnitActionType.SetDefaultShot, new ActionInfo(){ type = "デフォルトショットを決める", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ShotIndex, typeof(int), "ショット", "0"), } } },
        { (int)UnitActionType.SetShotIndexFallback, new ActionInfo(){ type = "ShotIndexのフォールバック", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.EnableFlag, typeof(bool), "有効", true.ToString()), } } },

        { (int)UnitActionType.SetReferenceNodeType, new ActionInfo(){ type = "ノード参照モードを変更する", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.NodeType, typeof(EnemyBase.NodeType), "タイプ", EnemyBase.NodeType.None.ToString()),
                                                                                                                                          new ValueInfo(UnitActionOrderParamKey.Interpolation, typeof(float), "補間秒数", "0"), }
        } },


        // ノード部位系
        { (int)UnitActionType.SetTargetTraceNode, new ActionInfo(){ type = "指定ノードのターゲット追従設定", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.EnableFlag, typeof(bool), "有効", true.ToString()),
                                                                                                                                         new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノードか任意管理ID", string.Empty),
                                                                                                                                         new ValueInfo(UnitActionOrderParamKey.Speed, typeof(float), "速度", "0"), }
        } },
        { (int)UnitActionType.SetLimitAngle, new ActionInfo(){ type = "指定ノードの制限角度設定", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.NodeName, typeof(string), "ノードか任意管理ID", string.Empty),
                                                                                                                                     new ValueInfo(UnitActionOrderParamKey.LimitAngles, typeof(Vector3), "制限角度", "0,0,0"),
                                                                                                                                     new ValueInfo(UnitActionOrderParamKey.Angles, typeof(Vector3), "オフセット角度", "0,0,0"), }
        } },

        { (int)UnitActionType.SendActionEvent, new ActionInfo(){ type = "スクリプトイベント発行", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.ActionEventName, typeof(string), "イベント", BattleScriptActionEventType.None.ToString()) } } },

        { (int)UnitActionType.AnySignal, new ActionInfo(){ type = "汎用命令", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.AnySignalType, typeof(UnitActionAnySignalType), "種類", UnitActionAnySignalType.Undef.ToString()) } } },

        // デバッグ用系
        { (int)UnitActionType.DebugText, new ActionInfo(){ type = "デバッグテキスト", values = new ValueInfo[]{ new ValueInfo(UnitActionOrderParamKey.DebugComment, typeof(string), "コメント", string.Empty), } } },
    };
}
