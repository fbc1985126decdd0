/*
 * Defines the numeric vocabulary of shots (command IDs, event types, spread axes, angle modes) and
 * the static routines that turn one shot event into a bullet or funnel object. A caller updates a
 * ShotSpread with the bullet index, then calls createBullet with the event, firing node, forward
 * vector and ShotParams. createBullet either hands off to createBulletRefactor or itself computes
 * position, target deviation, spread direction and extra rotation, then wires damage parameters,
 * effects, sounds and target notification. commandIdToCategory groups command IDs by numeric
 * range, and most other helpers (skill checks, attribute lookup, recoil, cancel rules) build on
 * it. The defense accuracy range is shared static state set through setAccuracyForDefense.
 */
using System.Collections.Generic;
using System;
using CoreDraft.SystemExt;
using UniRx;
using BattleUI;
using UnityEngine;
using Sub;
using Diagnostics;

/**
 * @brief 射撃用の定義
 *          射撃関連にできるだけ手を加えずに新要素を追加していくためのもの
 */
public sealed class ShotDefine
{
    // ショットイベントの数
    public const int MaxStandExCount = 8;
    /// <summary>
    /// Each extended block starts 0x20 (32) IDs after the previous one (ShotEx 0x80, ArmEx 0xa0,
    /// LegEx 0xc0, SpEx 0xe0), so 24 slots fit inside one block; for example ShotEx slot 23 is
    /// 0x97, still below ArmEx.
    /// </summary>
    public const int MaxShotExCount = 24;
    public const int MaxArmExCount = 24;
    public const int MaxLegExCount = 24;
    public const int MaxSpExCount = 24;
    public const int EnemyCommandTypeFindCountMin = 16;
    public const int EnemyCommandTypeFindCountMax = 256;
    public const int MaxEventId = 32;

    /**
     * @brief 射撃イベントの定義（コマンドのこと）
     *        射撃関係のコーディングは、ここのCommandTypeを使って処理していきます
     */
    public enum ShotType
    {
        None,

        Standard,     // 通常弾
        Gatling,      // ガトリング
        MultiLock,    // マルチロック
        AddBullet,    // 弾追加
        EnemyMulti,   // 敵専用マルチ
    }

    /// <summary>
    /// ショットの攻撃タイプ
    /// </summary>
    public enum CommandType
    {
        None,
        Stand1,
        Stand2,
        Stand3,
        Left,
        Right,
        Forward,
        Backward,
        Charge,
        Max,        ///< 最大値
        /// <summary>
        /// Skill1 shares the value 9 with Max, so the plain commands None through Charge occupy 0
        /// to 8 and Skill1, Skill2, Special, Special2 continue as 9 to 12; Option1 and Option2
        /// below are further aliases of 9 and 10.
        /// </summary>
        Skill1 = Max,
        Skill2,
        Special,
        Special2,
        /// <summary>
        /// ExtendCommand, StandEx and Stand4 all name 0x40 and Stand5 is 0x41; StandExMax (0x42)
        /// acts as an exclusive bound, which commandIdToCategory and getLongCommandIdAttribute test
        /// with a strict less-than.
        /// </summary>
        ExtendCommand = 0x40,
        StandEx = 0x40,
        Stand4 = 0x40,
        Stand5,
        StandExMax = 0x42,     ///< 待機派生最大

        /// <summary>
        /// The extended families are bases rather than single commands: an ID is formed as base
        /// plus slot, for example ArmEx + 2 = 0xa2, and commandIdToCategory recovers the family
        /// purely from which base the number is at or above.
        /// </summary>
        ShotEx = 0x80,
        ArmEx = 0xa0,
        LegEx = 0xc0,
        SpEx = 0xe0,
        Option1 = Skill1,   ///< 第1パーツのスキル
        Option2 = Skill2,   ///< 第2パーツのスキル
    }

    /// <summary>
    /// 派生武器のスロット
    /// </summary>
    public enum ExShotPart
    {
        /// <summary>
        /// A part other than None marks the shot as an ex shot in the getShotCause calls and makes
        /// setBulletAttackParams read the Arm or Leg weapon parameters directly, ignoring the
        /// command ID.
        /// </summary>
        None = 0,
        Arm = 1,
        Leg = 2,
    }

    /**
     * @brief 射撃IDと、射撃IDを元にEventTypeへ変換するためのスタート/最大
     *        射撃コマンドが増えた場合はここで実装する
     */
    public static int commandTypeToInt(CommandType cmd)
    {
        return (int)cmd;
    }

    /// <summary>
    /// A plain enum cast: any int is accepted, and a number with no named member, such as 0x90,
    /// still becomes a CommandType value that switches on named members will not match.
    /// </summary>
    public static CommandType intToCommandType(int cmdId)
    {
        return (CommandType)cmdId;
    }

    /**
     * @brief 射撃イベントの定義
     *        射撃関係のコーディングは、ここのEventTypeを使って処理していきます
     *        射撃処理が走る毎に、ノードに設定されたイベントを判定し、発射時間内に走っているイベントを処理します
     *        射撃コマンド -> 発射時間 -> イベントの確認-> 実行　という流れです
     */
    public enum EventType
    {
        None            = 0,

        Effect          = 1,    // エフェクト            (CtrlBase -> TefCtrl)
        Bullet          = 2,    // 弾                    (→ShotCtors)
        Funnel          = 3,    // ファンネル            (→FunnelCtors)
        Step            = 4,    // ステップ
        Motion          = 5,    // モーション再生        (CtrlBase -> MotionCtrl)
        KnockBack       = 6,    // ノックバック
        Constraint      = 7,    // Look制限
        LookAt          = 8,    // Look追跡
        EffectSet       = 9,    // エフェクトセット
        Skill           = 10,   // スキル
        Move            = 11,   // 移動（距離×方向ベクトル）
        Break           = 12,   // 射撃中断
        CmdReserve      = 13,   // コマンド予約(先行入力受付)
        useStamina      = 14,   // スタミナ使用
        BulletEffect    = 15,   // エフェクト付き弾
        EffectV2        = 16,   // エフェクトV2（部分的に割当武器へ属性を伝える機能付き）
        BreakSkill      = 17,   // スキル射撃中断
        FixTmpNode      = 18,   // 一時的にノードを固定
        Reload          = 19,   // リロード
        SE              = 20,   // SE
        BreakSkillReserve = 21, // スキル射撃中断予約
        DirCommand      = 22,   // カメラ方向コマンド
        MoveReset       = 23,   // 移動リセット
        AbortFunnel     = 24,   // ファンネル中止
        PlayVoice       = 25,   // キャラボイス再生(マルチのみ)
        BlockSkill      = 26,   // スキルブロック(GMモード以外)

        Freeze          = 98,   // フリーズ→処理を戻す

        Command         = 99,   // コマンド → コマンドの処理を戻す
    }

    public delegate void ShotComplete(UnitBase parent, ShotEvents.ShotEvent evt, BulletBase parentBullet);

    public static int eventTypeToInt(EventType eventType)
    {
        return (int)eventType;
    }

    /// <summary>
    /// Also a bare cast, so a stored number outside the listed values, such as 50, yields an
    /// unnamed EventType instead of an error.
    /// </summary>
    public static EventType intToEventType(int eventTypeId)
    {
        return (EventType)eventTypeId;
    }


    /**
     * @brief 射撃種別の登録&呼び出し用
     *        射撃関係のコーディングは、ここのCoomandTypeをインデックスに使って射撃を判定する
     *        現時点では振り分けるほどのものではなかったため、定義のみ
     */
    public static int shotTypeToInt(ShotType shotType)
    {
        return (int)shotType;
    }
    public static ShotType intToShotType(int shotId)
    {
        return (ShotType)shotId;
    }


    /**
	 * @brief 発射方向タイプのID
	 */
	public enum AxisType
    {
        None			        = 0,

		Forward			        = 1,		///< 前方向
		Up				        = 2,		///< 上方向
		FwFanCenter		        = 3,		///< 前方向扇形（中央）
        FwFanRight              = 4,        ///< 前方向扇形（右へ）
        FwFanLeft               = 5,        ///< 前方向扇形（左へ）
        FwAround                = 6,        ///< 前方向（周回）
        UpAround                = 7,        ///< 上方向（周回）
        FwFanCenterReverse      = 8,        ///< 前方向扇形（中央→端へ）
        UpRight                 = 9,        ///< 上方向（右回り）
        UpLeft                  = 10,       ///< 上方向（左回り）
        RightFanCenter          = 11,       ///< 右方向扇形（中央）
        RightFanCenterReverse   = 12,       ///< 右方向扇形（中央→端へ）
        LeftFanCenter           = 13,       ///< 左方向扇形（中央）
        LeftFanCenterReverse    = 14,       ///< 左方向扇形（中央→端へ）
        UpToDown                = 15,       ///< 上から下へ

        /// <summary>
        /// AxisExtension is handled by calcBulletPositionAndDirection on the createBulletRefactor
        /// path, which replaces the base position and rotation; calcDirection has no case for it
        /// and returns forward unchanged through its default branch.
        /// </summary>
        AxisExtension = 0xff,       ///< 発射方向タイプ拡張
    }

    public static int axisTypeToInt(AxisType axisType)
    {
        return (int)axisType;
    }
    public static AxisType intToAxisType(int axisId)
    {
        return (AxisType)axisId;
    }

    /// <summary>
    /// ノードから生成する弾の角度生成方法のID
    /// NodeEffectEvent のみで参照
    /// </summary>
    public enum BulletAngleType : byte
    {
        /// <summary>
        /// None skips the extra rotation entirely in calcBulletAngleQuat, and with an attached
        /// Fixed bullet it aligns the node forward to the shot direction.
        /// </summary>
        None    = 0,    // デフォルト（回転量ゼロ）
        NodeRandomYX = 1,    // ノードから見た Y,X 軸ランダム
        NodeOffsetYX = 2,    // ノードから見た Y,X 軸offset
        NodeRandomYXZ = 3,    // ノードから見た Y,X,Z 軸ランダム
        NodeOffsetYXZ = 4,    // ノードから見た Y,X,Z 軸offset
        /// <summary>
        /// For the Shot* modes calcBulletAngleQuat builds its local axes from the shot direction
        /// itself instead of from the node rotation.
        /// </summary>
        ShotRandomYXZ = 5,    // 弾の射線から見た Y,X,Z 軸ランダム
        ShotOffsetYXZ = 6,    // 弾の射線から見た Y,X,Z 軸offset
    }
    /// <summary>
    /// 射撃衝突ID
    /// </summary>
    public enum SetoffDeleteType
    {
        None        = 0,
        Self        = 1,
        Bullet      = 2,
    }

    // @warn ダメージ計算で 1 << 1 を使用しているので、射撃衝突計算には新たにビットは設定しないようにする
    public enum SetoffType
    {
        None        = 0,
        Fixed       = 1,
        Bullet      = 2,
    }

    /// <summary>
    /// Plain casts like the other int converters; no range check is made.
    /// </summary>
    public static SetoffType intToSetoffType(int setoffTypeId)
    {
        return (SetoffType)setoffTypeId;
    }
    public static SetoffDeleteType intToSetoffDeleteType(int setoffDeleteTypeId)
    {
        return (SetoffDeleteType)setoffDeleteTypeId;
    }

    /// <summary>
    /// 射撃衝突フラグ
    /// </summary>
    public sealed class ShotFlag
    {
        public const ushort None            = 0x0000;
        /// <summary>
        /// Declared static rather than const, so unlike None this bit value can be reassigned at
        /// run time.
        /// </summary>
        public static ushort JustShot       = 0x0001;
        /// <summary>
        /// True when the two masks share at least one bit: check(0x0003, 0x0001) is true,
        /// check(0x0002, 0x0001) is false, and None as shotFlag always gives false.
        /// </summary>
        public static bool check(ushort flagBits, ushort shotFlag) { return (0 != (flagBits & shotFlag)); }
    }


    //-------------------------------------------------------------------------
    /// 射撃パラメータ
    public sealed class ShotParams
    {
        /// <summary>
        /// sender is read by getLockCtrl only when lockOnOwnerType is Sender; with the default
        /// Receiver the shooting unit's own lock state is used.
        /// </summary>
        public UnitBase sender = null;
        public bool undeletable = false;    ///< 惑星破壊などの破壊制御拒否をしない弾かどうか
        public UnitActionLockOnOwnerType lockOnOwnerType = UnitActionLockOnOwnerType.Receiver;

        /// <summary>
        /// Fallback limit handed to deviation when the event's owLimitAngle is negative;
        /// calcLimitAngle may then scale it down toward 0 by distance and target speed.
        /// </summary>
        public float limitAngle = 15.0f;
        /// <summary>
        /// Passed straight to BulletBase.CalcDeviationForward together with the limit angle.
        /// </summary>
        public bool deviation = true;
        public Vector3 offsetPosition = Vector3.zero;
        public Quaternion offsetRotation = Quaternion.identity;
        public float effectScale = 1.0f;


        public ShotParams(){}
        public ShotParams(UnitBase sender_, UnitActionLockOnOwnerType lockOnOwnerType_, float limitAngle_, bool deviation_, bool undeletable_)
        {
            sender = sender_;
            lockOnOwnerType = lockOnOwnerType_;
            limitAngle = limitAngle_;
            deviation = deviation_;
            undeletable = undeletable_;
        }
        public ShotParams(UnitBase sender_, UnitActionLockOnOwnerType lockOnOwnerType_, float limitAngle_, bool deviation_, Vector3 offsetPosition_, Quaternion offsetRotation_, float effectScale_, bool undeletable_)
        {
            sender = sender_;
            lockOnOwnerType = lockOnOwnerType_;
            limitAngle = limitAngle_;
            deviation = deviation_;
            undeletable = undeletable_;
            offsetPosition = offsetPosition_;
            offsetRotation = offsetRotation_;
            effectScale = effectScale_;
        }

        /// <summary>
        /// ロック情報取得
        /// </summary>
        public static UnitLockCtrl getLockCtrl(UnitBase shotOwner, ShotParams shotParams)
        {
            // Sender mode reads the sender's lock state when a sender is set and falls back to the
            // shooting unit's own lock state otherwise; Receiver uses the shooting unit directly.
            // Any other enum value throws, so a new owner type needs a case here.
            switch (shotParams.lockOnOwnerType)
            {
            case UnitActionLockOnOwnerType.Sender:
                if (null != shotParams.sender)
                {
                    return shotParams.sender.LockCtrl;
                }
                return shotOwner.LockCtrl;
            case UnitActionLockOnOwnerType.Receiver:
                return shotOwner.LockCtrl;
            default:
                throw new System.Exception("想定外の値, lockOnOwnerType: " + shotParams.lockOnOwnerType);
            }
        }
    }


    /// 射撃拡散パラメータ
    public sealed class ShotSpread
    {
        /// <summary>
        /// The event supplies the start angle, end angle and base bullet count; the three layer
        /// lists are built only when isEnableAngleEnd holds and stay null otherwise.
        /// </summary>
        private ShotEvents.ShotEvent evt_;
        private List<float> layersAngle_;
        private List<float> layersRadius_;
        private List<int> layersBulletCounts_;
        /// <summary>
        /// curLayerIndex_ and curLayerOffsetBulletCount_ start at 0 and only move forward in
        /// update, which advances by one layer when the running bullet index passes the end of the
        /// current layer.
        /// </summary>
        private int curLayerIndex_;
        private float angle_;
        /// <summary>
        /// Stored as float because odd layers add a half step (0.5), so their bullets sit between
        /// those of the neighbouring layers.
        /// </summary>
        private float bulletIndex_;
        private int curLayerOffsetBulletCount_;
        private int curLayerBulletMaxCount_;
        /// 角度拡張が有効かどうかを返す
        public bool isEnableAngleEnd { get { return evt_.angle != evt_.angleEnd && 0.0f != evt_.angleEnd; } }
        /// 角度を返す
        public float angle { get { return angle_; } }
        /// 弾インデックスを返す
        public float count { get { return bulletIndex_; } }
        /// 角度最大数を返す
        public int maxCount { get { return curLayerBulletMaxCount_; } set { curLayerBulletMaxCount_ = value; } }


        /// <summary>
        /// Without an end angle the spread is one layer of evt.count + plusCount bullets at
        /// evt.angle; with one, bullets are split into rings from angle to angleEnd, weighted by
        /// the sine of each ring's angle. Example, angle 10, angleEnd 30, 12 bullets: spacing
        /// 30*4/12 = 10, layerCount 1 + floor(20/10) = 3, ring angles 10, 16.67, 23.33, 30, sines
        /// 0.174, 0.287, 0.396, 0.5 (sum 1.357), floored shares 1, 2, 3, 4 = 10, and the 2 left
        /// over go to the first ring, giving 3, 2, 3, 4.
        /// </summary>
        public ShotSpread(ShotEvents.ShotEvent evt, int plusCount = 0)
        {
            evt_ = evt;
            angle_ = evt.angle;
            // Without an end angle this is the count for the whole spread; with one it is replaced
            // below by the first layer's count.
            curLayerBulletMaxCount_ = evt.count + plusCount;

            if (isEnableAngleEnd)
            {
                int totalBulletCount = evt_.count + plusCount;
                float range = evt_.angleEnd - evt_.angle;
                // @note 最終的に出来るだけ一定間隔になるようにレイヤ配置
                float layerBulletDistance = (evt_.angleEnd * 4) / totalBulletCount;
                // The loop below adds layerCount - 1 interpolated angles, and together with the
                // start and end angles the list holds layerCount + 1 entries; in the example, 20
                // over 10 gives 3 layers and 4 angles.
                int layerCount = 1 + Mathf.FloorToInt(range / layerBulletDistance);
                layerBulletDistance /= layerCount;

                layersAngle_ = new List<float>();
                layersAngle_.Add(evt_.angle);
                for (int i = 1; i < layerCount; ++i)
                {
                    float layerAngle = Mathf.Lerp(evt_.angle, evt_.angleEnd, (float)i / layerCount);
                    layersAngle_.Add(layerAngle);
                }
                // @note 終了角度
                layersAngle_.Add(evt_.angleEnd);

                // @note 半径の算出
                float layersRadiusTotal = 0.0f;
                layersRadius_ = new List<float>();
                // Each ring's weight is the sine of its angle, so a ring at 0 degrees weighs 0 and
                // one at 90 weighs 1; the sum normalises the shares below.
                foreach (var layerAngle in layersAngle_)
                {
                    float layerAngleValue = (float)layerAngle;
                    var layerRadius = Mathf.Sin(Mathf.Deg2Rad * layerAngleValue);
                    layersRadiusTotal += layerRadius;
                    layersRadius_.Add(layerRadius);
                }

                // @note 箇所含めての総数
                int totalCount = 0;
                layersBulletCounts_ = new List<int>();
                // @note レイヤーの弾数
                foreach (var layerRadius in layersRadius_)
                {
                    float layerRadiusValue = (float)layerRadius;
                    // Floors the proportional share but never below 1, so a ring close to 0
                    // degrees still gets one bullet; flooring can leave the sum short of the
                    // requested count.
                    int layerBulletCount = Mathf.Max(Mathf.FloorToInt(totalBulletCount * layerRadiusValue / layersRadiusTotal), 1);
                    totalCount += layerBulletCount;
                    layersBulletCounts_.Add(layerBulletCount);
                }
                // @note 一番外側に入れすぎないように詰めて調整する
                var curBulletCounts = layersBulletCounts_;
                // A shortfall is added to the first ring (the start angle); Max with 0 means a
                // surplus caused by the one-per-ring minimum is kept as it is.
                curBulletCounts[0] = curBulletCounts[0] + Mathf.Max(totalBulletCount - totalCount, 0);
                curLayerBulletMaxCount_ = layersBulletCounts_[0];
            }
        }

        /// 弾発射の更新
        public void update(int bulletIndex)
        {
            // Must be called once per bullet with increasing indices starting at 0, before
            // calcDirection reads angle, count and maxCount, since at most one layer is advanced
            // per call. With layer counts 3, 2, 3, 4: indices 0 to 2 give counts 0 to 2 on layer
            // 0, index 3 moves to layer 1 with count 0.5, index 4 gives 1.5, and index 5 moves to
            // layer 2 with count 0.
            if (isEnableAngleEnd)
            {
                var count = bulletIndex - curLayerOffsetBulletCount_;
                if (count >= curLayerBulletMaxCount_)
                {
                    curLayerOffsetBulletCount_ += curLayerBulletMaxCount_;
                    count = 0;
                    ++curLayerIndex_;
                    angle_ = layersAngle_[curLayerIndex_];
                    curLayerBulletMaxCount_ = layersBulletCounts_[curLayerIndex_];
                }
                // curLayerIndex_ % 2 is 1 on odd layers, shifting their count by half a step so
                // the fan formulas place them between the bullets of even layers.
                bulletIndex_ = count + 0.5f * (curLayerIndex_ % 2);
            }
            else
            {
                bulletIndex_ = bulletIndex;
            }
        }
    }


    //-------------------------------------------------------------------------
    /// コマンド予約関連処理
    public class CommandReserve
    {
        /// <summary>
        /// Holds one queued follow-up command for a shot: setup reads the window from the event,
        /// update plays the start effect and expires the reservation, and checkTiming tells the
        /// caller whether input at a given elapsed time counts as success, failure or nothing.
        /// </summary>
        public string EffectId { get; private set; } = string.Empty;
        public string NodeName { get; private set; } = string.Empty;


        public bool Enable { get; set; }
        public int RootCommandId { get; private set; }
        /// 予約成功時コマンド
        public CommandType SucceedCommand { get; private set; }
        /// 予約失敗時コマンド
        public CommandType FailedCommand { get; private set; }
        /// 受付開始時間
        public float AcceptBegin { get; private set; }
        /// 受付終了時間
        public float AcceptEnd { get; private set; }
        /// 失効時間
        public float ExpireTime { get; private set; }
        /// 初受付失敗時挙動
        public int FirstFailed { get; private set; }
        /// 中断チェック
        public bool InterruptCheck { get; private set; }
        /// 条件判定種別ID
        public int ConditionTypeId { get; private set; }
        /// 条件判定値
        public float ConditionValue { get; private set; }


        /// <summary>
        /// Guards the begin effect so update plays it once per setup; reset and setup clear it.
        /// </summary>
        private bool isPlayBeginEffect_ = false;
        /// <summary>
        /// Only a FirstFailed of FirstFailedTypeFailed makes input before the window a failure;
        /// checkTiming treats every other value as Invalid, so FirstFailedTypeInvalid is one such
        /// value.
        /// </summary>
        private const int FirstFailedTypeFailed = 0;
        private const int FirstFailedTypeInvalid = 1;


        public CommandReserve()
        {
        }

        // 予約成功か失敗かを確認する
        public enum ResultType
        {
            Invalid = 0,
            Succeed = 1,
            Failed = 2,
        }

        /// 初期化
        public void setup(UnitBase parent, ShotEvents.ShotEvent evt)
        {
            // 予約情報の準備
            // parameter.
            // [0]:成功時コマンドID
            // [1]:失敗時コマンドID
            // [2]:受付開始時間
            // [3]:受付終了時間
            // [4]:失効時間
            // [5]:初受付失敗時挙動
            // [6]:中断チェック
            // [7]:条件判定種別ID
            // [8]:条件判定値
            RootCommandId = evt.commandId;
            // Extra values 0 and 1 default to None, so a reservation without them resolves to the
            // None command on either outcome.
            SucceedCommand = (CommandType)evt.getExtraValueInt(0, (int)ShotDefine.CommandType.None);
            FailedCommand = (CommandType)evt.getExtraValueInt(1, (int)ShotDefine.CommandType.None);
            AcceptBegin = evt.getExtraValue(2);
            AcceptEnd = evt.getExtraValue(3);
            ExpireTime = evt.getExtraValue(4);
            FirstFailed = evt.getExtraValueInt(5, 0);
            InterruptCheck = 0 != evt.getExtraValueInt(6, 0);
            ConditionTypeId = evt.getExtraValueInt(7, 0);
            ConditionValue = evt.getExtraValue(8, 0.0f);

            // 受付開始演出の準備
            EffectId = evt.effectId;
            // Only the first listed node is used for the start effect; with no nodes the effect
            // plays at the unit's own transform.
            NodeName = (0 >= evt.nodes.Count) ? string.Empty : evt.nodes[0];

            // 条件判定&成否確認
            if (ResultType.Failed == checkCondition(parent))
            {
                // The fields are filled before checkCondition because it reads ConditionTypeId and
                // ConditionValue; on failure this returns before Enable is set, so this call does
                // not switch the reservation on.
                return;
            }

            Enable = true;
            isPlayBeginEffect_ = false;
        }

        /// リセット
        public void reset()
        {
            // Clears the timing window and condition and disables the reservation; RootCommandId,
            // InterruptCheck, EffectId and NodeName keep their values until the next setup
            // overwrites them.
            SucceedCommand = ShotDefine.CommandType.None;
            FailedCommand = ShotDefine.CommandType.None;
            AcceptBegin = 0.0f;
            AcceptEnd = 0.0f;
            ExpireTime = 0.0f;
            FirstFailed = 0;
            ConditionTypeId = 0;
            ConditionValue = 0.0f;
            Enable = false;
            isPlayBeginEffect_ = false;
        }

        /// 条件判定処理
        public ResultType checkTiming(float transitTime)
        {
            // The window is half-open. With AcceptBegin 0.2, AcceptEnd 0.5 and ExpireTime 1.0: at
            // 0.1 the result is Failed when FirstFailed is 0 and Invalid otherwise, at 0.3
            // Succeed, at 0.7 Failed, and at 1.0 or later, or while disabled, Invalid.
            if (Enable && transitTime < ExpireTime)
            {
                if (transitTime < AcceptBegin)
                {
                    if(FirstFailed == FirstFailedTypeFailed)
                    {
                        return ResultType.Failed;
                    }
                    return ResultType.Invalid;
                }
                else if(transitTime < AcceptEnd)
                {
                    return ResultType.Succeed;
                }
                else if (AcceptEnd <= transitTime)
                {
                    return ResultType.Failed;
                }
            }
            return ResultType.Invalid;
        }

        /// 条件判定処理
        public ResultType checkCondition(UnitBase parent)
        {
            // 0:なし
            // 1:スタミナ残量割合以上
            // 2:射撃コンボ数未満
            if(ConditionTypeId == 0)
            {
                return ResultType.Succeed;
            }
            else if(ConditionTypeId == 1)
            {
                // Succeeds when the stamina ratio is at least ConditionValue, so a value of 0.5
                // needs half stamina or more.
                if(ConditionValue <= parent.MainCtrl.getStaminaRatio())
                {
                    return ResultType.Succeed;
                }
                return ResultType.Failed;
            }
            else if(ConditionTypeId == 2)
            {
                // ConditionValue is truncated to int, so 2.9 becomes 2 and only combo counts 0 and
                // 1 pass.
                if(parent.ActionCtrl.ShotComboCount < (int)ConditionValue)
                {
                    return ResultType.Succeed;
                }
                return ResultType.Failed;
            }
            // Condition type IDs other than 0, 1 and 2 are treated as satisfied.
            return ResultType.Succeed;
        }

        /// 更新処理
        public void update(UnitBase parent, ShotCtrl shotCtrl, float transitTime)
        {
            // A disabled reservation does nothing, and reaching ExpireTime calls reset, which
            // disables this one, so later calls return at once until setup runs again.
            if (!Enable)
            {
                return;
            }

            if (ExpireTime <= transitTime)
            {
                reset();
                return;
            }

            // The start effect fires on the first update at or after AcceptBegin; if the first
            // update already comes at or after ExpireTime, reset runs first and no effect is
            // played.
            if (!isPlayBeginEffect_ && AcceptBegin <= transitTime)
            {
                isPlayBeginEffect_ = true;
                playEffect(parent, shotCtrl);
            }
        }

        /// 演出再生
        public void playEffect(UnitBase parent, ShotCtrl shotCtrl)
        {
            // Does nothing without a parent or with an empty EffectId; otherwise plays one effect
            // with unit scale.
            if (null == parent)
            {
                return;
            }
            if (string.Empty == EffectId)
            {
                return;
            }

            if (string.Empty == NodeName)
            {
                EffectManager.Instance.playOneShot(EffectId, null, parent.transform.position, parent.transform.rotation, Vector3.one);
            }
            else
            {
                // Looks the node up under the unit's transform through ShotCtrl.getNode with its
                // last argument true and uses the node's position and rotation; the cartridge
                // lookup in createBullet passes false to the same method.
                var node = shotCtrl.getNode(parent, parent.transform, NodeName, true);
                EffectManager.Instance.playOneShot(EffectId, null, node.position, node.rotation, Vector3.one);
            }
        }
    }


    /// 範囲指定
    public sealed class Range
    {
        private Vector2 range_ = Vector2.zero;

        public Range() { }
        /// <summary>
        /// Missing entries read as 0, so an empty array gives 0..0, which isValid rejects, and a
        /// one-element array {0.3} gives 0.3..0.
        /// </summary>
        public Range(float[] array)
        {
            Begin = (0 >= array.Length) ? 0.0f : array[0];
            End   = (1 >= array.Length) ? 0.0f : array[1];
        }

        public float Begin
        {
            set { range_.x = value; }
            get { return range_.x; }
        }
        public float End
        {
            set { range_.y = value; }
            get { return range_.y; }
        }

        /// <summary>
        /// Half-open: with Begin 0.2 and End 0.5, 0.2 is inside and 0.5 is not.
        /// </summary>
        public bool isInRange(float value) { return Begin <= value && value < End; }
        /// <summary>
        /// Valid only when the ends differ and End is above 0, so 0..0 and -1..0 are rejected while
        /// 0..0.1 is accepted.
        /// </summary>
        public bool isValid() { return Begin != End && 0.0f < End; }
    }


    /// <summary>
    /// Produced by commandIdToCategory; Invalid is returned for IDs 0x42 to 0x7f, and each *Ex
    /// member corresponds to one extended ID block.
    /// </summary>
    public enum CommandCategory
    {
        Invalid = 0,

        Shot,

        Arm,
        Leg,
        Sp,

        ShotEx,

        ArmEx,
        LegEx,
        SpEx,
    }

    /// <summary>
    /// Normally the unit's forward is used, or the node's forward when the shooter has an
    /// EnemyBase.
    /// </summary>
    public static Vector3 getForward(UnitBase parent, TargetBase target, Transform node)
    {
        // Against a defense unit the aim is turned by the rotation from
        // calcAccuracyRotationForDefense, based at the unit transform for players and at the node
        // for enemies, and the rotated forward axis is returned.
        if (null != target?.getUnitBase() && target.getUnitBase().isDefenseUnit())
        {
            Vector3 shootingPosition = parent.transform.position;
            Quaternion shootingRotation = parent.transform.rotation;
            if (null != parent.EnemyBase)
            {
                shootingPosition = node.position;
                shootingRotation = node.rotation;
            }

            Quaternion accuracyRotation = calcAccuracyRotationForDefense(shootingPosition, target.transform.position);
            Quaternion rotation = shootingRotation * accuracyRotation;
            return rotation * Vector3.forward;
        }
        if (null != parent.EnemyBase)
        {
            return node.forward;
        }
        return parent.transform.forward;
    }

    /// <summary>
    /// ショット要因取得
    /// </summary>
    public static BulletBase.ShotCauseType getShotCause(int shotEventCommandId, bool isExShot, bool isAltShot)
    {
        // The checks run in priority order: Special and Special2 first, then an ex-part shot or
        // Skill1/Skill2, then the alt-shot flag. So an ex-part shot fired during alt-shot is
        // ActiveSkill, while command 3 (Stand3) with the alt flag is SpecialSkill.
        if (((int)CommandType.Special == shotEventCommandId) || ((int)CommandType.Special2 == shotEventCommandId))
        {
            return BulletBase.ShotCauseType.SpecialSkill;
        }
        if (isExShot
            || ((int)CommandType.Skill1 == shotEventCommandId)
            || ((int)CommandType.Skill2 == shotEventCommandId)
            )
        {
            return BulletBase.ShotCauseType.ActiveSkill;
        }
        if (isAltShot)
        {
            return BulletBase.ShotCauseType.SpecialSkill;
        }
        return BulletBase.ShotCauseType.Normal;
    }

    /// <summary>
    /// ギア用のルートコマンドIDを取得
    /// </summary>
    public static int getGearRootCommandId(int commandId)
    {
        // Arm and ArmEx share Skill1, Leg and LegEx share Skill2; Sp and SpEx map to Special,
        // while ShotEx, Shot and Invalid return None.
        CommandCategory cat = ShotDefine.commandIdToCategory(commandId);
        // Because the Sp category spans IDs 11 to 63, Special2 (12) is also mapped to Special (11)
        // here, and an ID such as 0xc5 resolves to LegEx and so to Skill2.
        if (CommandCategory.Arm == cat
            || CommandCategory.ArmEx == cat)
        {
            return (int)CommandType.Skill1;
        }
        if (CommandCategory.Leg == cat
            || CommandCategory.LegEx == cat)
        {
            return (int)CommandType.Skill2;
        }
        if (CommandCategory.Sp == cat
            || CommandCategory.SpEx == cat)
        {
            return (int)CommandType.Special;
        }
        return (int)CommandType.None;
    }

    //-------------------------------------------------------------------------
    /**
    * @brief  射撃パラメーターを比率で減らす計算.
    * @param  deviationSpeedMax. 減少が起こる前の最大値.
    * @param  deviationDecayStartSpeedRatio. 0.01~1.0の浮動小数点値で時速の制限値を0~100%パーセントの減少比率で指定する.
    * @param  targetSpeed. ターゲットの速度(中心からの距離を算出するのに使用).
    * @return 射撃パラメーターを減らす強さを比率で返す(0.0~1.0).
    */
    public static float calcDeviationDecay(float deviationSpeedMax, float deviationDecayStartSpeedRatio, float targetSpeed)
    {
        // A non-positive maximum disables this factor by returning 1, which leaves the limit angle
        // untouched in calcLimitAngle.
        if (deviationSpeedMax <= 0)
        {
            return 1.0f; // 設定が必要なので今回の計算には使わない用に実装.
        }

        // Decay starts at a fraction of the maximum; max 100 and ratio 0.5 give a start of 50 and
        // a range of 50 over which the factor falls from 1.
        float decayStartSpeed = deviationSpeedMax * deviationDecayStartSpeedRatio;
        float speedRange = deviationSpeedMax - decayStartSpeed;
        // A ratio of 1 or more leaves no range, so the factor becomes a step: 1 below the maximum
        // and 0 from it upward.
        if (speedRange <= 0.0f)
        {
            return (targetSpeed < deviationSpeedMax) ? 1.0f : 0;
        }
        float currentRange = targetSpeed - decayStartSpeed;
        // The result is 1 minus the progress of the value past the start across speedRange, as
        // computed by MathUtil.calcProgressRatio01; with the numbers above and a value of 75, a
        // progress of 25 out of 50 would give 0.5.
        float ratio = MathUtil.calcProgressRatio01(currentRange, speedRange);
        return 1.0f - ratio;
    }

    /**
    * @brief  射撃の反動パラメーターから値を計算する.
    * @param  limitAngle.
    * @param  evt.
    * @param  target.
    * @return 計算処理をした反動パラメーターを返します.
    */
    static float calcLimitAngle(float limitAngle, ShotEvents.ShotEvent evt, float distance, float targetSpeed)
    {
        // Multiplies the distance factor by the target speed factor, so either one reaching 0
        // removes the correction; with limit 15, distance factor 1 and speed factor 0.5 the result
        // is 7.5.
        float ratio = 1.0f;
        ratio *= calcDeviationDecay(evt.deviDistMax, evt.deviDistDecay, distance);
        ratio *= calcDeviationDecay(evt.deviSpeedMax, evt.deviSpeedDecay, targetSpeed);
        // Mathf.Lerp clamps its weight to 0..1, so the returned angle stays between 0 and the
        // given limit.
        limitAngle = Mathf.Lerp(0.0f, limitAngle, ratio);
        return limitAngle;
    }

    //-------------------------------------------------------------------------
    /**
    * @brief  弾を作る
    * @param  parent（親ユニット）.
    * @param  evt（イベント配信element）
    * @param  TargetBase .
    * @param  Transform（弾の発射地点）
    * @param  Vector3（射撃方向）
    * @param  int attribute
    * @return 作った弾
    */
    public static GameObject createBullet
        (
            UnitBase parent, ShotCtrl shotCtrl, ShotEvents.ShotEvent evt, TargetBase targetBase, Transform node, Vector3 forward, ShotParams shotParams, ShotSpread shotSpread, int attribute
            , BulletBase parentBullet = null
            , int index = 0
        )
    {
        // When the manager's switch is on, the whole call is forwarded to createBulletRefactor
        // with the same arguments and nothing below runs.
        if (BulletManager.Instance.UseRefactorCreateBullet)
        {
            return createBulletRefactor(parent, shotCtrl, evt, targetBase, node, forward, shotParams, shotSpread, attribute, parentBullet, index);
        }

        // Allocation failure returns null without touching skills, effects or the target.
        var gameObject = BulletManager.Instance.allocGameObject(evt.effectId, attribute);
        if (null != gameObject)
        {
            // Triggers passive attack-timing skills and the avatar's attack visual; the same pair
            // runs again after the bullet is fully set up.
            activateSkill(parent);

            parent.AvatarCtrl?.VisualCtrl?.activateTry(UnitCtrl.UnitVisualEffectBase.CheckTiming.Attack);

            bool isPlayer = false;
            if(null != parent)
            {
                isPlayer = parent.isActress();
            }

            int evtCommandId = evt.commandId;
            bool isAltShotExec = shotCtrl.IsExecSpAltShot;
            // Bullets fired by a funnel are attributed to the command that spawned the funnel and
            // to its alt-shot state, not to the event's own command.
            if(null != parent && parent.isFunnel())
            {
                // 紐付き
                evtCommandId = parent.FunnelCtrl.deriveCommandId;
                isAltShotExec = parent.FunnelCtrl.IsAltShotFunnel;
            }

            int rootCommandId = 0;
            // Gear commands keep their own ID as root, which getGearRootCommandId maps to Skill1,
            // Skill2 or Special further down; other commands are resolved to their root through
            // ShotCtrl.
            bool isParentEx = shotCtrl.isParentExCommand(evtCommandId);
            if (isParentEx)
            {
                // ギア
                rootCommandId = evtCommandId;
            }
            else
            {
                rootCommandId = shotCtrl.getRootCommandId(evtCommandId);
            }

            // 射撃系オルトシュート
            bool isAltShot = false;
            // Alt-shot affects the bullet only when the root is a shot-category or Sp command;
            // root Skill1 (9), for example, gets no alt-shot handling even with the flag set.
            if (isAltShotExec)
            {
                if (isShotCategoryCommandId(rootCommandId) || isSpCommand(rootCommandId))
                {
                    isAltShot = true;
                }
            }

            // 弾の設定
            var con = gameObject.GetComponent<BulletBase>();
            // The flag passed to play tells the bullet whether the event type is BulletEffect.
            con.play((ShotDefine.EventType.BulletEffect == evt.eventType));
            con.setOwnerUnit(parent);
            con.setOwnerLevel(parent);
            con.setUndeletable(shotParams.undeletable);
            con.setShotCtrl(shotCtrl);
            con.skillPointRatio = evt.getSkillPointRatio(index);
            con.BadstatusWreakListAdd = parent.getBattleParam()?.buffParams.badStatusWreakList;
            con.BadstatusWreakListDamageRatioAdd = parent.getBattleParam()?.buffParams.badStatusDamageRatioWreakList;

            // ギア用のルートコマンドIDを取得
            if (isParentEx)
            {
                // A gear ID such as 0xa2 maps to Skill1, and any part other than None marks an ex
                // shot, so both routes lead getShotCause to ActiveSkill.
                int gearRootCommandId = getGearRootCommandId(rootCommandId);
                con.ShotCause = getShotCause(gearRootCommandId, (ShotDefine.ExShotPart.None != evt.part), isAltShot);
            }
            else
            {
                // Child bullets copy their parent's cause, so a chain of spawned bullets stays
                // attributed to the first shot.
                con.ShotCause = (null != parentBullet) ? parentBullet.ShotCause : getShotCause(rootCommandId, (ShotDefine.ExShotPart.None != evt.part), isAltShot);
            }

            // ヒットエフェクトの追加
            if (con.isContactAttack())
            {
                // Contact attacks take the unit's short-range hit-effect additions and everything
                // else the long-range ones; List.ToArray hands the bullet copies of the lists.
                con.addHitEffectIdList(parent.hitEffectShortAddList_.ToArray(), parent.hitEffectShortScaleAddList_.ToArray());
            }
            else
            {
                con.addHitEffectIdList(parent.hitEffectLongAddList_.ToArray(), parent.hitEffectLongScaleAddList_.ToArray());
            }
            con.ShotCauseAttribute = attribute;
            con.setupSkillBuff(rootCommandId, (null != parentBullet), parentBullet?.BuffBulletParams, isAltShot);
            con.setTargetBase(targetBase);

            // The node offset is rotated by the node rotation, so it is given in the node's local
            // frame.
            Vector3 pos = node.transform.position + node.transform.rotation * evt.nodeOffset;
            // @note ランダムは初段でなければ
            if (null != shotCtrl && 0 != index)
            {
                // Random jitter is skipped for index 0, so the first bullet of a burst sits
                // exactly at the node offset and later ones scatter around it.
                var rand = evt.randomNodeOffset;
                if (0.0f < rand.sqrMagnitude)
                {
                    pos += node.transform.rotation * shotCtrl.RandomVector(rand);
                }
            }

            // fixForward ignores both the caller's forward and any target and fires straight along
            // the node.
            if (evt.fixForward)
            {
                forward = node.forward;
            }
            // ロックオン対象の方向調整をする
            else if (null != targetBase)
            {
                // Correction toward the target applies only from the bullet's minimum range out to
                // deviDistMax when that is positive; with a range minimum of 5 and deviDistMax 40,
                // targets at 3 or 50 units keep the plain forward.
                float distance = Vector3.Distance(targetBase.transform.position, pos);
                if (con.getRangeMin() <= distance &&
                    (0 >= evt.deviDistMax || distance <= evt.deviDistMax))
                {
                    float limitAngle;
                    // A negative owLimitAngle means no override; 0 or more replaces the ShotParams
                    // limit, so an override of 0 passes a limit of 0 on to CalcDeviationForward.
                    if(evt.owLimitAngle < 0)
                    {
                        limitAngle = shotParams.limitAngle;
                    }
                    else
                    {
                        limitAngle = evt.owLimitAngle;
                    }
                    // The target's speed per second feeds the speed decay, so fast targets get a
                    // smaller correction angle when deviSpeedMax is set.
                    limitAngle = calcLimitAngle(limitAngle, evt, distance, targetBase.getUnitBase().getMoveSpeedPerSec());
                    forward = con.CalcDeviationForward(forward, pos, targetBase, limitAngle, shotParams.deviation, isPlayer);
                }
            }

            // @note 位置をずらす処理
            if (0.0f < evt.bulletOffset.sqrMagnitude)
            {
                // Places bullets on a ring around the aim axis: the offset vector is turned by 360
                // * count / maxCount degrees, so with maxCount 4 the bullet with count 1 is placed
                // 90 degrees round.
                pos += Quaternion.AngleAxis((360.0f * shotSpread.count) / shotSpread.maxCount, forward) * node.transform.rotation * evt.bulletOffset;
            }

            con.setPosition(pos);
            // Spread is applied after the correction, so fan angles are measured around the
            // corrected aim; the node is passed so the side-fan axis types can use its rotation.
            Vector3 dir = calcDirection(forward, evt, shotSpread, node);

            // ノードから生成する弾の角度生成方法
            var angleQuat = calcBulletAngleQuat(shotCtrl, evt, node, dir);
            // The extra rotation is applied on top of the spread direction, while its Z angle is
            // stored separately on the bullet instead of being folded into the direction.
            dir = angleQuat.Item1 * dir;
            con.setDirection(dir);
            con.setAngleZOpt(angleQuat.Item2);

            // @note 弾ごとの追加対応
            switch (con.getTrajectType())
            {
                // Both ghost-target kinds receive a target point computed from the firing position
                // by calcGhostTarget.
                case BulletBase.Type.GhostTarget:
                case BulletBase.Type.GhostTargetV2:
                    con.setupGhostTarget(calcGhostTarget(pos, targetBase, forward, dir, evt, shotSpread, con.getRangeMin(), con.getRangeMax()));
                    break;

                case BulletBase.Type.Fixed:
                {
                    if(evt.attach)
                    {
                        Quaternion initialRotation;

                        switch(evt.bulletAngleType)
                        {
                        case ShotDefine.BulletAngleType.None:
                            initialRotation = Quaternion.FromToRotation(node.forward, dir);
                            break;
                        case ShotDefine.BulletAngleType.NodeRandomYX:   /* fallthrough */
                        case ShotDefine.BulletAngleType.NodeOffsetYX:   /* fallthrough */
                        case ShotDefine.BulletAngleType.NodeRandomYXZ:  /* fallthrough */
                        case ShotDefine.BulletAngleType.NodeOffsetYXZ:  /* fallthrough */
                        {
                            var nr = node.rotation;
                            initialRotation = nr.LookRotationFrom(dir);     // これだと x to z to y to x と回転しないことがある
                            break;
                        }

                        case ShotDefine.BulletAngleType.ShotOffsetYXZ:  /* fallthrough */
                        default:
                            Diagnostics.Error.stop(string.Format("bulletAngleType: {0} と attach の組み合わせは未実装です.", evt.bulletAngleType));
                            initialRotation = Quaternion.identity;
                            break;
                        }


                        // The bullet's accumulated Z angle is added as a roll about the forward
                        // axis of the attach rotation before the bullet is bound to the node.
                        float totalAngleZ = con.TotalAngleZ;
                        if (totalAngleZ != 0.0f)
                        {
                            initialRotation *= Quaternion.AngleAxis(totalAngleZ, Vector3.forward);
                        }
                        con.setAttachNode(node, evt.nodeOffset, initialRotation, evt.attachLookTarget, evt.attachEndLifetimeEffect);
                    }
                    break;
                }

                case BulletBase.Type.Satellite:
                    con.setupSatellite();
                    break;
            }

            // ダメージ用のパラメータ取得
            // 親がいる → 子弾（計算を親と同じにしたい、ついでにデバッグ情報に親から取得したパラメータを出力したいため）
            // 親がいない → 親（計算用パラメータを攻撃判定プレハブから取得したい）
            if (null == parentBullet)
            {
                setBulletAttackParams(con, parent, evt);
            }
            else
            {
                con.setupChildAttackParams(parentBullet.getBulletAttackParams(), parentBullet.Attribute2ndAttack);
            }

            if(null != parent.MainCtrl)
            {
                // The damage callback is registered only when the shooter has a MainCtrl.
                con.addDamageCallback = parent.MainCtrl.onAddDamage;
            }

            // 弾が出きる前準備を終了
            con.setupFinish();

            // マズルフラッシュアニメ
            if (string.Empty != con.getMuzzleEffectId())
            {
                // Muzzle flash requests are keyed by the node's hash code and use the forward
                // vector after the target correction.
                EffectManager.MuzzleFlashInfo info = new EffectManager.MuzzleFlashInfo(con.getMuzzleEffectId(), pos, forward, con.getMuzzleEffectScale());
                EffectManager.Instance.requestMuzzleFlashEffect(node.GetHashCode(), ref info);
            }
            var seGroup = con.getMuzzleSeIds();
            if(null != seGroup)
            {
                for(int i = 0; i < seGroup.Count; ++i)
                {
                    int soundHandle = Sound.Player.playSE(seGroup[i]);
                    con.AddShootSE(soundHandle);
                }
            }
            var bulletParam = con.getBulletParams();
            // 薬莢アニメ
            if (BulletParams.CartridgeType.NONE != bulletParam.cartridgeType)
            {
                if (null != BulletManager.Instance.ShellPtcl)
                {
                    // A cartridge node exists only for shot node names of exactly three
                    // underscore-separated parts; other names request no shell effect.
                    var shellNodeName = shotNodeToCartridgeNode(node.name);
                    if (string.Empty != shellNodeName)
                    {
                        Transform shell = shotCtrl.getNode(parent, parent.transform, shellNodeName, false);
                        if (null != shell)
                        {
                            int paramCount = bulletParam.cartridgeParams.Count;
                            // cartridgeParams supplies the shell count in entry 0 (default 0) and
                            // the lifetime in entry 1 (default 0.5), each falling back when the
                            // list is shorter.
                            int outputCount = 1 > paramCount ? 0 : (int)bulletParam.cartridgeParams[0];
                            float livingTime = 2 > paramCount ? 0.5f : bulletParam.cartridgeParams[1];
                            EffectManager.Instance.requestCartridgeEffect(shell.GetHashCode(), outputCount, shell.position, shell.forward, livingTime);
                        }
                    }
                }
            }

            // シミュレート対象に射撃が撃たれた情報を伝える
            parent.setShotWarning();

            // SE登録
            foreach(uint id in evt.seIds)
            {
                // Event sounds are played and their handles stored on the bullet alongside the
                // muzzle sounds.
                int soundHandle = Sound.Player.playSE(id);
                con.AddShootSE(soundHandle);
            }

            // 射撃情報を対象のユニットに渡す
            if(null != targetBase)
            {
                // プレイヤー
                UnitBase enemyBase = targetBase.getUnitBase();
                // The bullet is registered on the target only when the target unit passes
                // UnitActionUtility.isValid and has a logic control, either through its MainCtrl
                // or through its EnemyBase.
                if ( UnitActionUtility.isValid(enemyBase) )
                {
                    UnitMainCtrl mainCtrl = enemyBase.MainCtrl;
                    if(null != mainCtrl && null != mainCtrl.LogicCtrl)
                    {
                        enemyBase.addAimBullet(con);
                    }
                    // 敵
                    else
                    {
                        EnemyBase eb = enemyBase.EnemyBase;
                        if(null != eb && null != eb.LogicCtrl)
                        {
                            enemyBase.addAimBullet(con);
                        }
                    }
                }
            }

            // Second activation of the attack-timing skills and the visual, after setup and target
            // notification are done.
            activateSkill(parent);

            parent.AvatarCtrl?.VisualCtrl?.activateTry(UnitCtrl.UnitVisualEffectBase.CheckTiming.Attack);
        }
        return gameObject;
    }

    //-------------------------------------------------------------------------
    /**
    * @brief 出現が遅くても使用不足を防ぐための偏差射撃補正値.
    */
    private static float accuracyForDefenseMin_ = 2.0f;
    /// <summary>
    /// Bounds in degrees for the tilt applied by calcAccuracyRotationForDefense; static, so
    /// setAccuracyForDefense changes them for every later shot.
    /// </summary>
    private static float accuracyForDefenseMax_ = 8.0f;
    /// <summary>
    /// Replaces both bounds at once; min is used at lerp weight 0 and max at weight 1.
    /// </summary>
    public static void setAccuracyForDefense(float min, float max) { accuracyForDefenseMin_ = min; accuracyForDefenseMax_ = max; }
    public static Quaternion calcAccuracyRotationForDefense(Vector3 shootingPosition, Vector3 targetPosition)
    {
        // The first weight mixes the shooter's normalised position against world forward, mapped
        // to 0..1, with the fractional part of a scaled clock, half each, and picks a tilt between
        // the min and max; the clock term makes the result vary between calls for the same
        // positions.
        float dot = Vector3.Dot(Vector3.Normalize(shootingPosition), Vector3.forward) * 0.5f + 0.5f;
        dot = dot * 0.5f + (Common.AppTime.Instance.TotalTime * 5.7f) % 1.0f * 0.5f;
        float angle = Mathf.Lerp(accuracyForDefenseMin_, accuracyForDefenseMax_, dot);
        Quaternion randomInRange = Quaternion.AngleAxis(angle, Vector3.right);
        // The roll around the aim axis comes from how the shooter-to-target direction faces world
        // forward (0 to 3600 degrees) plus up to 20 degrees either way from the fractional part of
        // the elapsed seconds.
        dot = Vector3.Dot(Vector3.Normalize(targetPosition - shootingPosition), Vector3.forward) * 0.5f + 0.5f;
        float time = Common.AppTime.Instance.TotalTime % 1.0f;
        angle = Mathf.Lerp(0.0f, 3600.0f, dot) + Mathf.Lerp(-20.0f, 20.0f, time);
        Quaternion swing = Quaternion.AngleAxis(angle, Vector3.forward);
        return swing * randomInRange;
    }
    public static Vector3 calcErrorOffsetForDefense(Vector3 shootingPosition, Vector3 targetPosition)
    {
        Vector3 distVec = targetPosition - shootingPosition;
        float distance = distVec.magnitude;
        Quaternion rotation = calcAccuracyRotationForDefense(shootingPosition, targetPosition);
        // Rotating a point at distance d straight ahead and subtracting the original gives the
        // miss vector in a frame where the target lies on +z; a 5 degree tilt at d = 10 yields a
        // miss of about 0.87 (2 * 10 * sin 2.5°), whatever the roll.
        Vector3 center = new Vector3(0, 0, distance);
        Vector3 errorOffset = rotation * center;
        return errorOffset - center;
    }
    /// <summary>
    /// ターゲットの移動予測位置取得
    /// </summary>
    public static Vector3 calcTargetPosition(Vector3 shootingPosition, TargetBase target)
    {
        var unit = target.getUnitBase();
        // Non-defense targets are aimed at their actual position; only defense units get the
        // time-varying error.
        if (! unit.isDefenseUnit())
        {
            return target.transform.position;
        }

        var errorOffset = calcErrorOffsetForDefense(shootingPosition, target.transform.position);
        // Turns the miss vector from the frame facing +z into the frame facing the target before
        // adding it to the target's position.
        var rotation = Quaternion.LookRotation(target.transform.position - shootingPosition);
        return target.transform.position + (rotation * errorOffset);
    }

    /// <summary>
    /// ゴーストターゲットの場所を算出し返答
    /// </summary>
    public static Vector3 calcGhostTarget(Vector3 shotNodePosition, TargetBase targetBase, Vector3 shotNodeForward, Vector3 bulletDir, ShotEvents.ShotEvent evt, ShotDefine.ShotSpread shotSpread, float rangeMin, float rangeMax)
    {
        // 初期位置
        Vector3 targetPos;
        // Defense units use the offset position from calcTargetPosition; other targets their true
        // position.
        if (null != targetBase)
        {
            targetPos = calcTargetPosition(shotNodePosition, targetBase);
        }
        else
        {
            // @note ロックオン対象がいない場合は射撃のデバッグ確認でいるので、真横に目標になりたい
            targetPos = bulletDir.normalized * rangeMax;
        }
        // Only the height is kept from the target point; horizontally the lock position is rebuilt
        // from the node, so the ghost point lies at target height.
        float nodeHeight = targetPos.y;

        // 目標地点の作成
        // @note ロックオン対象の高さは無視する
        Vector3 shotNodeLockPosition = new Vector3(shotNodePosition.x, nodeHeight, shotNodePosition.z);
        // @note 目標から自分を引いて、射撃角度を適用する
        Vector3 shotNodeLockDir = (targetPos - shotNodeLockPosition);
        // The horizontal node-to-target vector gets the same spread as the bullet, but without a
        // node, so the side-fan axis types leave it unchanged; the point is then placed at the
        // clamped distance.
        Vector3 dir = calcDirection(shotNodeLockDir, evt, shotSpread).normalized;
        // Example: node at (0,1,0), target at (0,5,30), rangeMax 20, axis None: lock position
        // (0,5,0), direction +z, distance 30 clamped to 20, result (0,5,20).
        Vector3 targetPosJust = shotNodeLockPosition + dir * Mathf.Clamp(shotNodeLockDir.magnitude, rangeMin, rangeMax);
        return targetPosJust;
    }

    /// <summary>
    /// 射撃ダメージ用のパラメータ設定
    /// </summary>
    private static void setBulletAttackParams(BulletBase bullet, UnitBase parent, ShotEvents.ShotEvent evt)
    {
        // Chooses the damage parameters by shooter kind, checked in order: a unit with MainCtrl,
        // then a funnel, else an enemy.
        UnitBattleParam param = parent.getBattleParam();

        if (null != parent.MainCtrl)
        {
            // プレイヤー
            if (ExShotPart.None == evt.part)
            {
                // 格闘派生
                var shotCtrl = (null == parent.ActionCtrl) ? null : parent.ActionCtrl.getShotCtrl();
                int rootCommandId = 0;
                // Gear commands are mapped to Skill1, Skill2 or Special before the checks below,
                // so a gear ID in the 0xe0 block takes the Sp branch.
                bool isParentEx = shotCtrl.isParentExCommand(evt.commandId);
                if (isParentEx)
                {
                    // ギア
                    rootCommandId = getGearRootCommandId(evt.commandId);
                }
                else
                {
                    // Without a ShotCtrl the event command is used as its own root.
                    rootCommandId = (null == shotCtrl) ? evt.commandId : shotCtrl.getRootCommandId(evt.commandId);
                }
                if (isSpCommand(rootCommandId))
                {
                    // Sp roots and shot-category alt-shots use base attack params without weapon
                    // params, scaled by spDamageRatio; other roots use the weapon params of the
                    // part from commandIdToWeaponPart at ratio 1.
                    bullet.setupShotAttackParams(param.getAttackParams(), null, param.buffParams, param.spDamageRatio);
                }
                // 射撃系オルトシュート
                else if (isShotCategoryCommandId(rootCommandId) && shotCtrl!=null && shotCtrl.IsExecSpAltShot)
                {
                    bullet.setupShotAttackParams(param.getAttackParams(), null, param.buffParams, param.spDamageRatio);
                }
                else
                {
                    bullet.setupShotAttackParams(param.getAttackParams(), param.getWeaponParams(commandIdToWeaponPart(rootCommandId)), param.buffParams, 1.0f);
                }
            }
            else if (evt.part == ExShotPart.Arm)
            {
                // Arm and Leg parts ignore the command and read the matching weapon params at
                // ratio 1.
                bullet.setupShotAttackParams(param.getAttackParams(), param.getWeaponParams(UnitBattleParam.WeaponAttackParamSet.Part.Arm), param.buffParams, 1.0f);
            }
            else if(evt.part == ExShotPart.Leg)
            {
                bullet.setupShotAttackParams(param.getAttackParams(), param.getWeaponParams(UnitBattleParam.WeaponAttackParamSet.Part.Leg), param.buffParams, 1.0f);
            }
        }
        else if (null != parent.FunnelCtrl)
        {
            // SP派生？
            if(isSpCommand(parent.FunnelCtrl.deriveCommandId))
            {
                // Funnel bullets follow the command that spawned the funnel: Sp commands get the
                // special ratio, others the weapon part of that command.
                bullet.setupShotAttackParams(param.getAttackParams(), null, param.buffParams, param.spDamageRatio);
            }
            else
            {
                bullet.setupShotAttackParams(param.getAttackParams(), param.getWeaponParams(commandIdToWeaponPart(parent.FunnelCtrl.deriveCommandId)), param.buffParams, 1.0f);
            }

            // This runs after createBullet has set ShotCause, so for funnels the cause derived
            // here from deriveCommandId is the one that remains.
            bullet.ShotCause = getShotCause(parent.FunnelCtrl.deriveCommandId, (ShotDefine.ExShotPart.None != evt.part), parent.FunnelCtrl.IsAltShotFunnel);
        }
        else
        {
            // エネミー
            bullet.setupEnemyAttackParams(param.getAttackParamsEn(), param.buffParams);
        }
    }

    /// <summary>
    /// スキル発動
    /// </summary>
    protected static void activateSkill(UnitBase parent)
    {
        // Units without a SkillCtrl are skipped.
        if (null == parent || null == parent.SkillCtrl)
        {
            return;
        }
        parent.SkillCtrl.activatePassiveSkillAttackTiming();
    }


    /// <summary>
    /// 武器パート変換
    /// コマンドIDから武器パートに変換させる
    /// </summary>
    private static UnitBattleParam.WeaponAttackParamSet.Part commandIdToWeaponPart(int commandId)
    {
        // Only Skill1 and Skill2 have their own weapon parts; every other ID, including raw
        // extended IDs such as 0xa2, falls to the Long part.
        switch (commandId)
        {
        case (int)ShotDefine.CommandType.Skill1:
            return UnitBattleParam.WeaponAttackParamSet.Part.Arm;
        case (int)ShotDefine.CommandType.Skill2:
            return UnitBattleParam.WeaponAttackParamSet.Part.Leg;
        }
        return UnitBattleParam.WeaponAttackParamSet.Part.Long;
    }

    /// <summary>
    /// チャージ射撃チェック
    /// </summary>
    public static bool isChargeCommand(int commandId)
    {
        return (int)CommandType.Charge == commandId;
    }

    /// <summary>
    /// SP射撃チェック
    /// </summary>
    public static bool isSpCommand(int commandId)
    {
        // Covers only Special (11) and Special2 (12); the Sp-category IDs 13 to 63 and the SpEx
        // block are not included.
        return ((int)CommandType.Special == commandId || (int)CommandType.Special2 == commandId);
    }

    /// <summary>
    /// スキル射撃チェック
    /// </summary>
    public static bool isSkillCommand(int commandId)
    {
        // Checks the four exact IDs 9 to 12, unlike isSkillCommandId, which accepts whole
        // categories including the extended blocks.
        return ((int)CommandType.Skill1 == commandId || (int)CommandType.Skill2 == commandId || isSpCommand(commandId));
    }
    public static bool isSkillCommand(string commandId)
    {
        // Compares against decimal text, so "9", "10", "11" and "12" match, while "09" or " 9" do
        // not.
        return (((int)CommandType.Skill1).ToString() == commandId
                || ((int)CommandType.Skill2).ToString() == commandId
                || ((int)CommandType.Special).ToString() == commandId
                || ((int)CommandType.Special2).ToString() == commandId
        );
    }
    /// スキル系IDか
    public static bool isSkillCommandId(int commandId)
    {
        // Category based: 0xa1 counts as a skill ID here although isSkillCommand(0xa1) is false.
        switch (commandIdToCategory(commandId))
        {
        case CommandCategory.Arm:
        case CommandCategory.Leg:
        case CommandCategory.Sp:
        case CommandCategory.ArmEx:
        case CommandCategory.LegEx:
        case CommandCategory.SpEx:
            return true;
        default:
            return false;
        }
    }


    /// <summary>
    /// 射撃方向タイプ拡張
    /// </summary>
    public static Vector3 calcDirection(Vector3 forward, ShotEvents.ShotEvent evt, ShotSpread spread, Transform node = null)
    {
        // Turns the forward vector into one bullet's direction according to the event's axis type
        // and the current spread state; spread.update for this bullet has to run first.
        Vector3 result = Vector3.zero;
        float angle = 0.0f;

        Quaternion axisUp = Quaternion.identity;
        Quaternion pitchQuat = Quaternion.identity;

        // 方向
        switch (evt.axisType)
        {
        case AxisType.None:
            result = forward;
            break;
        case AxisType.Forward:
            // Forward and FwFanCenter share this formula, centring the fan on forward: with angle
            // 10 and maxCount 5, counts 0 to 4 give -20, -10, 0, 10, 20 degrees of yaw about world
            // up, and a count of 0.5 on an odd layer lands between them.
            angle = spread.angle * spread.count - (spread.maxCount - 1) * spread.angle / 2.0f;
            result = Quaternion.AngleAxis(angle, Vector3.up) * forward;
            break;
        case AxisType.Up:
            // Rolls each bullet around the aim by an equal share of 360 degrees and tilts it
            // outward by spread.angle, forming a cone; with maxCount 4, count 1 is rolled 90
            // degrees.
            angle = 360.0f / spread.maxCount * spread.count;
            axisUp = Quaternion.AngleAxis(angle, Vector3.forward);
            pitchQuat = Quaternion.Euler(spread.angle, 0.0f, 0.0f);
            // Multiplying by LookRotation(forward) carries the cone built around +z onto the
            // actual forward direction.
            result = Quaternion.LookRotation(forward) * (axisUp * pitchQuat * Vector3.forward);
            break;
        case AxisType.FwFanCenter:
            angle = spread.angle * spread.count - (spread.maxCount - 1) * spread.angle / 2.0f;
            result = Quaternion.AngleAxis(angle, Vector3.up) * forward;
            break;
        case AxisType.FwFanRight:
            angle = spread.angle * spread.count;
            result = Quaternion.AngleAxis(angle, Vector3.up) * forward;
            break;
        case AxisType.FwFanLeft:
            angle = spread.angle * spread.count * (-1.0f);
            result = Quaternion.AngleAxis(angle, Vector3.up) * forward;
            break;
        case AxisType.FwAround:
            // A full circle of yaw about world up; maxCount 8 gives 45 degree steps.
            angle = 360.0f / spread.maxCount * spread.count;
            result = Quaternion.AngleAxis(angle, Vector3.up) * forward;
            break;
        case AxisType.UpAround:
            angle = 360.0f / spread.maxCount * spread.count;
            // Rotates world up around the forward axis, so bullets fan out in the plane
            // perpendicular to forward.
            result = Quaternion.AngleAxis(angle, forward) * Vector3.up;
            break;
        case AxisType.FwFanCenterReverse:
            // Mirror of FwFanCenter: the same set of angles in opposite order, so in the example
            // above count 0 takes +20 and count 4 takes -20.
            angle = -(spread.angle * spread.count) + (spread.maxCount - 1) * spread.angle / 2.0f;
            result = Quaternion.AngleAxis(angle, Vector3.up) * forward;
            break;
        case AxisType.UpRight:
            angle = 360.0f / spread.maxCount * spread.count * (-1.0f);
            // Same cone as Up but rolling the other way, with angleOffset shifting the starting
            // roll; UpLeft rolls positively and adds the offset instead.
            axisUp = Quaternion.AngleAxis(angle - evt.angleOffset, Vector3.forward);
            pitchQuat = Quaternion.Euler(spread.angle, 0.0f, 0.0f);
            result = Quaternion.LookRotation(forward) * (axisUp * pitchQuat * Vector3.forward);
            break;
        case AxisType.UpLeft:
            angle = 360.0f / spread.maxCount * spread.count;
            axisUp = Quaternion.AngleAxis(angle + evt.angleOffset, Vector3.forward);
            pitchQuat = Quaternion.Euler(spread.angle, 0.0f, 0.0f);
            result = Quaternion.LookRotation(forward) * (axisUp * pitchQuat * Vector3.forward);
            break;
        case AxisType.RightFanCenter:
            // The side fans need the node: they turn 90 degrees to the node's right (or left with
            // -90) and spread by pitch about the right axis, so bullets fan in a vertical plane on
            // that side; without a node they fall back to forward.
            if (null != node)
            {
                angle = spread.angle * spread.count - (spread.maxCount - 1) * spread.angle / 2.0f;
                result = node.rotation * Quaternion.AngleAxis(90.0f, Vector3.up) * Quaternion.AngleAxis(angle, Vector3.right) * Vector3.forward;
            }
            else
            {
                result = forward;
            }
            break;
        case AxisType.RightFanCenterReverse:
            if (null != node)
            {
                angle = -(spread.angle * spread.count) + (spread.maxCount - 1) * spread.angle / 2.0f;
                result = node.rotation * Quaternion.AngleAxis(90.0f, Vector3.up) * Quaternion.AngleAxis(angle, Vector3.right) * Vector3.forward;
            }
            else
            {
                result = forward;
            }
            break;
        case AxisType.LeftFanCenter:
            if (null != node)
            {
                angle = -(spread.angle * spread.count) + (spread.maxCount - 1) * spread.angle / 2.0f;
                result = node.rotation * Quaternion.AngleAxis(-90.0f, Vector3.up) * Quaternion.AngleAxis(angle, Vector3.right) * Vector3.forward;
            }
            else
            {
                result = forward;
            }
            break;
        case AxisType.LeftFanCenterReverse:
            if (null != node)
            {
                angle = spread.angle * spread.count - (spread.maxCount - 1) * spread.angle / 2.0f;
                result = node.rotation * Quaternion.AngleAxis(-90.0f, Vector3.up) * Quaternion.AngleAxis(angle, Vector3.right) * Vector3.forward;
            }
            else
            {
                result = forward;
            }
            break;
        case AxisType.UpToDown:
            angle = spread.angle * spread.count - (spread.maxCount - 1) * spread.angle / 2.0f;
            // The pitch axis is horizontal and perpendicular to forward; when forward is almost
            // vertical (cross product shorter than 0.01) there is no usable axis and forward is
            // returned as it is.
            Vector3 axis = Vector3.Cross(Vector3.up, forward);
            float magnitude = axis.magnitude;
            if (magnitude < 0.01f)
            {
                return forward;
            }
            axis /= magnitude;
            result = Quaternion.AngleAxis(angle, axis) * forward;
            break;
        // Covers AxisExtension and any unnamed value.
        default:
            result = forward;
            break;
        }
        return result;
    }


    //-------------------------------------------------------------------------
    /**
     * @brief  ファンネルを作る
     * @param  parent（親ユニット）.
     * @param  evt（イベント配信element）
     * @param  TargetBase .
     * @param  Transform（弾の発射地点）
     * @param  Vector3（射撃方向）
     * @return 作った弾
     */
    public static GameObject createFunnel
        (
            UnitBase parent, ShotEvents.ShotEvent evt, TargetBase targetBase, Transform node, Vector3 forward, ShotDefine.ShotSpread shotSpread, int index, uint seed
        )
    {
        // Funnels come from their own allocation call; null is returned when it fails.
        var gameObject = BulletManager.Instance.allocFunnel(evt.effectId);
        if (null != gameObject)
        {
            ShotCtrl shotCtrl = parent.ActionCtrl.getShotCtrl();
            // The funnel is set up with the root command, falling back to the event's own command
            // when no ShotCtrl exists.
            int evtCommandId = shotCtrl?.getRootCommandId(evt.commandId) ?? evt.commandId;
            Vector3 dir = calcDirection(forward, evt, shotSpread, node);
            // ファンネルの設定
            var con = gameObject.GetComponent<FunnelCtrl>();
            con.play();
            // Position and facing are applied to the transform before con.setup runs.
            gameObject.transform.position = node.position + node.rotation * evt.nodeOffset;
            gameObject.transform.forward = dir;

            string effectId = evt.effectId;
            // Extra value 0 selects the funnel parameter set, defaulting to 1 and truncated to
            // int.
            int funnelId = (int)evt.getExtraValue(0, 1f);
            var funnelParams = FunnelCtrl.FunnelParams.getFunnelParams(funnelId);
            con.setEffectId(effectId);
            con.setFunnelId(funnelId);
            con.setup(parent, funnelParams, dir, evtCommandId, node, index);
            con.setRandomSeed(seed);
            con.setupComplete();

            // SE登録
            foreach(uint id in evt.seIds)
            {
                // Unlike bullets, the sound handles are not kept.
                Sound.Player.playSE(id);
            }

            return gameObject;
        }
        return null;
    }


    //-------------------------------------------------------------------------
    /// 再活性化
    public static void reactivateFunnel(FunnelCtrl.BackupParams backupParams)
    {
        // Rebuilds a funnel from saved state: the transform from the backup, setup with the saved
        // owner, command, node and index, then reactivateFunnel after setupComplete.
        var gameObject = BulletManager.Instance.allocFunnel(backupParams.effectId);
        if (null != gameObject)
        {
            gameObject.transform.position = backupParams.position;
            gameObject.transform.rotation = backupParams.rotation;
            var con = gameObject.GetComponent<FunnelCtrl>();
            con.play();

            string effectId = backupParams.effectId;
            int funnelId = backupParams.funnelId;
            var funnelParams = FunnelCtrl.FunnelParams.getFunnelParams(funnelId);
            con.setEffectId(effectId);
            con.setFunnelId(funnelId);
            // Setup gets Vector3.forward as its direction here, while the transform rotation was
            // already restored from the backup above.
            con.setup(backupParams.ownerUnit, funnelParams, Vector3.forward, backupParams.deriveCommandId, backupParams.node, backupParams.index);
            con.setupComplete();
            con.reactivateFunnel(backupParams);
        }
    }

    // @note ノードから生成する弾の回転量
    private static UniRx.Tuple<Quaternion, float> calcBulletAngleQuat(ShotCtrl shotCtrl, ShotEvents.ShotEvent evt, Transform node, Vector3 dir)
    {
        // A missing node means the node-based modes work in world axes.
        Quaternion nodeRotation = (null == node) ? Quaternion.identity : node.rotation;
        return calcBulletAngleQuat(shotCtrl, evt, nodeRotation, dir);
    }

    private static UniRx.Tuple<Quaternion, float> calcBulletAngleQuat(ShotCtrl shotCtrl, ShotEvents.ShotEvent evt, Quaternion nodeRotation, Vector3 shotDir)
    {

        // None returns no rotation and no Z angle before any random numbers are drawn.
        if (evt.bulletAngleType == ShotDefine.BulletAngleType.None) { return UniRx.Tuple.Create(Quaternion.identity, 0.0f); }

        // 射線基準の場合は射撃方向から回転を作る
        switch (evt.bulletAngleType)
        {
        case ShotDefine.BulletAngleType.ShotRandomYXZ:  /* fall-though */
        case ShotDefine.BulletAngleType.ShotOffsetYXZ:  /* fall-though */
            // Shot* modes rebuild the base rotation from the shot direction with world up, so
            // their local axes follow the bullet instead of the node.
            nodeRotation = Quaternion.LookRotation(shotDir, Vector3.up);
            break;
        default:
            break;
        }

        // @note ノードから見た上向き方向のベクトル
        Vector3 localY = nodeRotation * Vector3.up;
        // @note　ノードから見た右方向のベクトル
        Vector3 localX = nodeRotation * Vector3.right;

        // angleParams: [x, y, z]
        float angleX = evt.bulletAngleParams.getOrElse<float>(0, 0);
        // bulletAngleParams hold the X, Y and Z amounts, and missing entries read as 0; the X
        // amount turns about the local up axis and the Y amount about the local right axis.
        float angleY = evt.bulletAngleParams.getOrElse<float>(1, 0);
        float angleZ = evt.bulletAngleParams.getOrElse<float>(2, 0);

        switch (evt.bulletAngleType)
        {
        case ShotDefine.BulletAngleType.NodeRandomYX:
        {
            // パラメータ：XY軸回転をランダムで回転
            var quatZ = Quaternion.AngleAxis(shotCtrl.Xorshift.range(-angleX, angleX), localY);
            // Random modes draw from ShotCtrl's Xorshift within plus or minus each amount; amounts
            // 10 and 5 give a turn in -10..10 about local up and -5..5 about local right. The YX
            // modes return a Z angle of 0.
            var quatX = Quaternion.AngleAxis(shotCtrl.Xorshift.range(-angleY, angleY), localX);
            return UniRx.Tuple.Create(quatZ * quatX, 0.0f);
        }
        case ShotDefine.BulletAngleType.NodeOffsetYX:
        {
            // パラメータ：XY軸回転をオフセット回転
            var quatZ = Quaternion.AngleAxis(angleX, localY);
            var quatX = Quaternion.AngleAxis(angleY, localX);
            return UniRx.Tuple.Create(quatZ * quatX, 0.0f);
        }
        case ShotDefine.BulletAngleType.NodeRandomYXZ: /* fall-though */
        case ShotDefine.BulletAngleType.ShotRandomYXZ: /* fall-though */
        {
            // パラメータ：XYZ軸回転をランダムで回転
            var quatZ = Quaternion.AngleAxis(shotCtrl.Xorshift.range(-angleX, angleX), localY);
            var quatX = Quaternion.AngleAxis(shotCtrl.Xorshift.range(-angleY, angleY), localX);
            // The Z amount is not made into a rotation here but returned, and the caller passes it
            // to setAngleZOpt.
            angleZ = shotCtrl.Xorshift.range(-angleZ, angleZ);
            return UniRx.Tuple.Create(quatZ * quatX, angleZ);
        }
        case ShotDefine.BulletAngleType.NodeOffsetYXZ: /* fall-though */
        case ShotDefine.BulletAngleType.ShotOffsetYXZ: /* fall-though */
        {
            // パラメータ：XYZ軸回転をオフセット回転
            var quatZ = Quaternion.AngleAxis(angleX, localY);
            var quatX = Quaternion.AngleAxis(angleY, localX);
            // Offset modes use the amounts as fixed angles, e.g. 10 and 5 degrees, and return the
            // Z amount unchanged.
            return UniRx.Tuple.Create(quatZ * quatX, angleZ);
        }
        default:
            return UniRx.Tuple.Create(Quaternion.identity, 0.0f);
        }
    }


    //-------------------------------------------------------------------------
    /// 射撃弾リファクタ中の並列稼働用
    public static GameObject createBulletRefactor
        (
            UnitBase parent, ShotCtrl shotCtrl, ShotEvents.ShotEvent evt, TargetBase targetBase, Transform node, Vector3 forward, ShotParams shotParams, ShotSpread shotSpread, int attribute,
            BulletBase parentBullet = null,
            int index = 0
        )
    {
        // Same steps and order as createBullet; only position and direction are delegated to
        // calcBulletPositionAndDirection, which also handles AxisExtension.
        var gameObject = BulletManager.Instance.allocGameObject(evt.effectId, attribute);
        if (null != gameObject)
        {
            activateSkill(parent);

            parent.AvatarCtrl?.VisualCtrl?.activateTry(UnitCtrl.UnitVisualEffectBase.CheckTiming.Attack);

            bool isPlayer = false;
            if (null != parent)
            {
                isPlayer = parent.isActress();
            }

            int evtCommandId = evt.commandId;
            bool isAltShotExec = shotCtrl.IsExecSpAltShot;
            if (null != parent && parent.isFunnel())
            {
                // 紐付き
                evtCommandId = parent.FunnelCtrl.deriveCommandId;
                isAltShotExec = parent.FunnelCtrl.IsAltShotFunnel;
            }

            bool isParentEx = shotCtrl.isParentExCommand(evtCommandId);
            int rootCommandId = 0;
            if (isParentEx)
            {
                rootCommandId = evtCommandId;
            }
            else
            {
                rootCommandId = shotCtrl.getRootCommandId(evtCommandId);
            }
            // 射撃系オルトシュート
            bool isAltShot = false;
            if (isAltShotExec)
            {
                if (isShotCategoryCommandId(rootCommandId) || isSpCommand(rootCommandId))
                {
                    isAltShot = true;
                }
            }

            // 弾の設定
            var con = gameObject.GetComponent<BulletBase>();
            con.play((ShotDefine.EventType.BulletEffect == evt.eventType));
            con.setOwnerUnit(parent);
            con.setOwnerLevel(parent);
            con.setUndeletable(shotParams.undeletable);
            con.setShotCtrl(shotCtrl);
            con.skillPointRatio = evt.getSkillPointRatio(index);
            con.BadstatusWreakListAdd = parent.getBattleParam()?.buffParams.badStatusWreakList;
            con.BadstatusWreakListDamageRatioAdd = parent.getBattleParam()?.buffParams.badStatusDamageRatioWreakList;

            // ギア用のルートコマンドIDを取得
            if (isParentEx)
            {
                int gearRootCommandId = getGearRootCommandId(rootCommandId);
                con.ShotCause = getShotCause(gearRootCommandId, (ShotDefine.ExShotPart.None != evt.part), isAltShot);
            }
            else
            {
                con.ShotCause = (null != parentBullet) ? parentBullet.ShotCause : getShotCause(rootCommandId, (ShotDefine.ExShotPart.None != evt.part), isAltShot);
            }

            // ヒットエフェクトの追加
            if (con.isContactAttack())
            {
                con.addHitEffectIdList(parent.hitEffectShortAddList_.ToArray(), parent.hitEffectShortScaleAddList_.ToArray());
            }
            else
            {
                con.addHitEffectIdList(parent.hitEffectLongAddList_.ToArray(), parent.hitEffectLongScaleAddList_.ToArray());
            }
            con.ShotCauseAttribute = attribute;
            con.setupSkillBuff(rootCommandId, (null != parentBullet), parentBullet?.BuffBulletParams, isAltShot);
            con.setTargetBase(targetBase);

            Vector3 pos;
            Vector3 dir;
            float angleZ;
            // The node's position and rotation are passed as values; the corrected forward stays
            // inside the helper, so the caller's forward is what the ghost target and muzzle flash
            // receive below.
            calcBulletPositionAndDirection(
                con, shotCtrl, evt, index, isPlayer, targetBase, forward, node.position, node.rotation, shotParams, shotSpread, 
                out pos, out dir, out angleZ);
            con.setPosition(pos);
            con.setDirection(dir);
            con.setAngleZOpt(angleZ);

            // @note 弾ごとの追加対応
            switch (con.getTrajectType())
            {
            case BulletBase.Type.GhostTarget:
            case BulletBase.Type.GhostTargetV2:
                con.setupGhostTarget(calcGhostTarget(pos, targetBase, forward, dir, evt, shotSpread, con.getRangeMin(), con.getRangeMax()));
                break;

            case BulletBase.Type.Fixed:
                {
                    if (evt.attach)
                    {
                        Quaternion initialRotation;

                        switch (evt.bulletAngleType)
                        {
                        case ShotDefine.BulletAngleType.None:
                            initialRotation = Quaternion.FromToRotation(node.forward, dir);
                            break;
                        case ShotDefine.BulletAngleType.NodeRandomYX:   /* fallthrough */
                        case ShotDefine.BulletAngleType.NodeOffsetYX:   /* fallthrough */
                        case ShotDefine.BulletAngleType.NodeRandomYXZ:  /* fallthrough */
                        case ShotDefine.BulletAngleType.NodeOffsetYXZ:  /* fallthrough */
                            {
                                var nr = node.rotation;
                                initialRotation = nr.LookRotationFrom(dir);     // これだと x to z to y to x と回転しないことがある
                                break;
                            }

                        case ShotDefine.BulletAngleType.ShotOffsetYXZ:  /* fallthrough */
                        default:
                            Diagnostics.Error.stop(string.Format("bulletAngleType: {0} と attach の組み合わせは未実装です.", evt.bulletAngleType));
                            initialRotation = Quaternion.identity;
                            break;
                        }


                        float totalAngleZ = con.TotalAngleZ;
                        if (totalAngleZ != 0.0f)
                        {
                            initialRotation *= Quaternion.AngleAxis(totalAngleZ, Vector3.forward);
                        }
                        con.setAttachNode(node, evt.nodeOffset, initialRotation, evt.attachLookTarget, evt.attachEndLifetimeEffect);
                    }
                    break;
                }

            case BulletBase.Type.Satellite:
                con.setupSatellite();
                break;
            }

            // ダメージ用のパラメータ取得
            // 親がいる → 子弾（計算を親と同じにしたい、ついでにデバッグ情報に親から取得したパラメータを出力したいため）
            // 親がいない → 親（計算用パラメータを攻撃判定プレハブから取得したい）
            if (null == parentBullet)
            {
                setBulletAttackParams(con, parent, evt);
            }
            else
            {
                con.setupChildAttackParams(parentBullet.getBulletAttackParams(), parentBullet.Attribute2ndAttack);
            }

            if (null != parent.MainCtrl)
            {
                con.addDamageCallback = parent.MainCtrl.onAddDamage;
            }

            // 弾が出きる前準備を終了
            con.setupFinish();

            // マズルフラッシュアニメ
            if (string.Empty != con.getMuzzleEffectId())
            {
                EffectManager.MuzzleFlashInfo info = new EffectManager.MuzzleFlashInfo(con.getMuzzleEffectId(), pos, forward, con.getMuzzleEffectScale());
                EffectManager.Instance.requestMuzzleFlashEffect(node.GetHashCode(), ref info);
            }
            var seGroup = con.getMuzzleSeIds();
            if (null != seGroup)
            {
                for (int i = 0; i < seGroup.Count; ++i)
                {
                    int soundHandle = Sound.Player.playSE(seGroup[i]);
                    con.AddShootSE(soundHandle);
                }
            }
            var bulletParam = con.getBulletParams();
            // 薬莢アニメ
            if (BulletParams.CartridgeType.NONE != bulletParam.cartridgeType)
            {
                if (null != BulletManager.Instance.ShellPtcl)
                {
                    var shellNodeName = shotNodeToCartridgeNode(node.name);
                    if (string.Empty != shellNodeName)
                    {
                        Transform shell = shotCtrl.getNode(parent, parent.transform, shellNodeName, false);
                        if (null != shell)
                        {
                            int paramCount = bulletParam.cartridgeParams.Count;
                            int outputCount = 1 > paramCount ? 0 : (int)bulletParam.cartridgeParams[0];
                            float livingTime = 2 > paramCount ? 0.5f : bulletParam.cartridgeParams[1];
                            EffectManager.Instance.requestCartridgeEffect(shell.GetHashCode(), outputCount, shell.position, shell.forward, livingTime);
                        }
                    }
                }
            }

            // シミュレート対象に射撃が撃たれた情報を伝える
            parent.setShotWarning();

            // SE登録
            foreach (uint id in evt.seIds)
            {
                int soundHandle = Sound.Player.playSE(id);
                con.AddShootSE(soundHandle);
            }

            // 射撃情報を対象のユニットに渡す
            if (null != targetBase)
            {
                // プレイヤー
                UnitBase enemyBase = targetBase.getUnitBase();
                if (UnitActionUtility.isValid(enemyBase))
                {
                    UnitMainCtrl mainCtrl = enemyBase.MainCtrl;
                    if (null != mainCtrl && null != mainCtrl.LogicCtrl)
                    {
                        enemyBase.addAimBullet(con);
                    }
                    // 敵
                    else
                    {
                        EnemyBase eb = enemyBase.EnemyBase;
                        if (null != eb && null != eb.LogicCtrl)
                        {
                            enemyBase.addAimBullet(con);
                        }
                    }
                }
            }

            activateSkill(parent);

            parent.AvatarCtrl?.VisualCtrl?.activateTry(UnitCtrl.UnitVisualEffectBase.CheckTiming.Attack);
        }
        return gameObject;
    }

    /// <summary>
    /// 弾のシミュレート対象用の、弾位置情報・弾発射方向情報の取得関数
    /// </summary>
    private static void calcBulletPositionAndDirection(
        BulletBase bullet, ShotCtrl shotCtrl, ShotEvents.ShotEvent evt, int index, bool isPlayer, TargetBase targetBase, 
        Vector3 defaultForward, Vector3 basePosition, Quaternion baseRotation, 
        ShotParams shotParams, ShotSpread shotSpread, 
        // 以下、返却用
        out Vector3 resultPosition, out Vector3 resultDirection, out float resultAngleZ
    )
    {
        Vector3 effectedPosition;
        Quaternion effectedRotation;
        // @note 拡張モードの場合、発射位置・方向の補正
        if(evt.axisType == ShotDefine.AxisType.AxisExtension)
        {
            effectedPosition = Vector3.zero;
            effectedRotation = Quaternion.identity;
            // In extension mode BulletManager's AxisExtension replaces the base position and
            // rotation for this bullet index, and forward becomes the replaced rotation's forward,
            // discarding the caller's value.
            BulletManager.Instance.AxisExtension.calcAxisEx(Btl.BulletAxisExtension.getAxisExId(evt), index, basePosition, baseRotation, out effectedPosition, out effectedRotation);
            basePosition = effectedPosition;
            baseRotation = effectedRotation;
            defaultForward = effectedRotation * Vector3.forward;
        }

        Vector3 forward = defaultForward;

        // @note 弾発射位置
        Vector3 pos = basePosition + baseRotation * evt.nodeOffset;
        // @note ランダムは初段でなければ
        if (null != shotCtrl && 0 != index)
        {
            var rand = evt.randomNodeOffset;
            if (0.0f < rand.sqrMagnitude)
            {
                // Random jitter is skipped for index 0, as in createBullet.
                pos += baseRotation * shotCtrl.RandomVector(rand);
            }
        }

        if (evt.fixForward)
        {
            // With fixForward the base rotation's forward is used, which is the node forward
            // unless extension mode replaced it.
            forward = baseRotation * Vector3.forward;
        }
        // ロックオン対象の方向調整をする
        else if (null != targetBase)
        {
            float distance = Vector3.Distance(targetBase.transform.position, pos);
            if (bullet.getRangeMin() <= distance &&
                (0 >= evt.deviDistMax || distance <= evt.deviDistMax))
            {
                float limitAngle;
                if (evt.owLimitAngle < 0)
                {
                    limitAngle = shotParams.limitAngle;
                }
                else
                {
                    limitAngle = evt.owLimitAngle;
                }
                limitAngle = calcLimitAngle(limitAngle, evt, distance, targetBase.getUnitBase().getMoveSpeedPerSec());
                forward = bullet.CalcDeviationForward(forward, pos, targetBase, limitAngle, shotParams.deviation, isPlayer);
            }
        }

        // @note 位置をずらす処理
        if (0.0f < evt.bulletOffset.sqrMagnitude)
        {
            // Same ring offset as createBullet, but turned by the base rotation, which may come
            // from extension mode.
            pos += Quaternion.AngleAxis((360.0f * shotSpread.count) / shotSpread.maxCount, forward) * baseRotation * evt.bulletOffset;
        }

        // @note 射撃方向
        Vector3 dir = calcDirection(forward, evt, shotSpread);

        // ノードから生成する弾の角度生成方法
        var angleQuat = calcBulletAngleQuat(shotCtrl, evt, baseRotation, dir);
        // The direction above was computed without a node, so the side-fan axis types return the
        // corrected forward unchanged on this path.
        dir = angleQuat.Item1 * dir;

        // The outputs match what createBullet sets on the bullet: position, rotated direction and
        // the separate Z angle.
        resultAngleZ = angleQuat.Item2;
        resultPosition = pos;
        resultDirection = dir;
    }

    //-------------------------------------------------------------------------
    /**
    * @brief 射撃反動.
    * @param parent. 反動処理を呼び出すユニット.
    * @param evt. 射撃イベント.
    * @param count. 射撃回数.
    * @param force. 強制的に反動.
    */
    public static void shotRecoil(UnitBase parent, ShotEvents.ShotEvent evt, int count = 0, bool force = false)
    {
        // Recoil type 0 does nothing unless forced, 1 kicks on the first shot (count 0 or below),
        // 2 on the last (count at least evt.count - 1, so count 4 of a 5-shot event), 3 on every
        // shot; unknown types act like 0.
        if (null != parent)
        {
            bool isValue = force;
            switch (evt.recoilType)
            {
            case 0: // 無し.
                break;
            case 1: // Burst.
                {
                    if (count <= 0)
                    {
                        isValue = true;
                    }
                }
                break;
            case 2: // End.
                {
                    if ((evt.count - 1) <= count)
                    {
                        isValue = true;
                    }
                }
                break;
            case 3: // always.常時.
                isValue = true;
                break;
            }

            // No knock-back is applied when recoilForce is 0 or negative, even when forced.
            if (isValue && 0.0f < evt.recoilForce)
            {
                // @note 射撃反動方向計算
                Vector3 impact = parent.transform.rotation * Vector3.back;

                // 反動パーセンテージ加減
                var pct = 0.0f;
                var param = parent.getBattleParam();
                var actCtrl = parent.ActionCtrl;
                if(param != null && null != actCtrl)
                {
                    int rootCommand = 0;
                    var shotCtrl = actCtrl.getShotCtrl();
                    // The buff percentage is looked up by root command, so derived commands share
                    // their root's recoil bonus; it stays 0 without battle params or an
                    // ActionCtrl.
                    rootCommand = shotCtrl.getRootCommandId(evt.commandId);
                    pct = param.buffParams.getShotRecoilForcePct(rootCommand);
                    // @note 射擊系オルトシュート時はパラメータの反動を無効
                    if (isShotCategoryCommandId(rootCommand) && shotCtrl.IsExecSpAltShot)
                    {
                        // During a shot-category alt-shot the buff percentage is dropped and only
                        // the event's base force remains.
                        pct = 0.0f;
                    }
                }

                // 反動力は基本力とパーセンテージを足した値の力
                parent.setKnockBackParams(
                    UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(evt.recoilForce, pct, 0), 
                    impact
                );
            }
        }
    }

    //-------------------------------------------------------------------------
    /**
     * @brief 武器の属性を取得コマンドIDを指定して取得する
     * @param unit：取得するユニット
     * @param commandId：コマンドID
     * @param part：派生武器のスロット指定(指定無しで自動判定)
     * @param isAltShotSetup：射撃系オルトシュートフラグ
     */
    public static int getLongCommandIdAttribute(UnitBase unit, int commandId, ShotDefine.ExShotPart part = ShotDefine.ExShotPart.None, bool isAltShotSetup=false)
    {
        // Resolves the attribute a bullet of this command carries; a null unit gives 0.
        if(null == unit)
        {
            return 0;
        }

        if(null != unit.EnemyBase)
        {
            // Enemies take their attribute from their enemy parameters regardless of command and
            // part.
            return BulletParams.convAttribute(unit.EnemyBase.enemyParams.attribute1st, unit.EnemyBase.enemyParams.attribute2nd);
        }
        else if (null != unit.FunnelCtrl)
        {
            // A funnel is treated as its owner firing the command that spawned the funnel.
            commandId = unit.FunnelCtrl.deriveCommandId;
            unit = unit.FunnelCtrl.OwnerUnit;
        }

        int attribute = unit.LongWepAttribute;
        var skillCtrl = unit.SkillCtrl;
        var shotCtrl = unit.ActionCtrl?.getShotCtrl();
        var skillType = UISkillButton.SkillType.First;
        ShotDefine.CommandCategory cat = ShotDefine.commandIdToCategory(commandId);

        // @note オルトシュート時の射撃属性上書き
        if(isAltShotSetup || (null != skillCtrl && null != shotCtrl && shotCtrl.IsExecSpAltShot))
        {
            // Alt-shot state replaces the long weapon attribute with the Special skill's attribute
            // before any of the early returns, so normal shots fired in alt-shot carry it too.
            attribute = skillCtrl.getActiveSkillAttribute(UISkillButton.SkillType.Special);
        }

        // スキル発動じゃない場合（武器関係なく、属性を取得する
        if (ExShotPart.None == part)
        {
            // With no part, IDs below Skill1 (0 to 8) and Stand4/Stand5 (0x40, 0x41) return the
            // weapon attribute.
            if ((int)CommandType.Skill1 > commandId)
            {
                return attribute;
            }
            else if((int)CommandType.ExtendCommand <= commandId && (int)CommandType.StandExMax > commandId)
            {
                return attribute;
            }
        }

        // @note 射撃系の場合、基礎武器属性を返す
        if(cat == CommandCategory.Shot || cat == CommandCategory.ShotEx)
        {
            // Shot categories return the weapon attribute even when a part is given, e.g. ID 0x85
            // with part Arm.
            return attribute;
        }

        switch (cat)
        {
        case CommandCategory.Arm:   /* fallthrough */
        case CommandCategory.ArmEx:
            skillType = UISkillButton.SkillType.First;
            break;
        case CommandCategory.Leg:   /* fallthrough */
        case CommandCategory.LegEx:
            skillType = UISkillButton.SkillType.Second;
            break;
        case CommandCategory.Sp:    /* fallthrough */
        case CommandCategory.SpEx:
            skillType = UISkillButton.SkillType.Special;
            break;
        }

        // An explicit part overrides the category: command 0xc3 (LegEx, Second) with part Arm
        // reads the First skill. Invalid IDs 0x42 to 0x7f match no category case and keep First.
        switch (part)
        {
        case ShotDefine.ExShotPart.Arm:
            skillType = UISkillButton.SkillType.First;
            break;
        case ShotDefine.ExShotPart.Leg:
            skillType = UISkillButton.SkillType.Second;
            break;
        }

        // Without a SkillCtrl the result is 0.
        return skillCtrl?.getActiveSkillAttribute(skillType) ?? 0;
    }


    //--------------------------------------------------------------------------
    /// 射撃ノード生成 → 薬莢ノード生成の変換
    public static string shotNodeToCartridgeNode(string shotNodeName)
    {
        // A node name of three parts such as "a_b_c" maps to the fixed prefix followed by "c";
        // names with any other number of parts give an empty string.
        var shotNodeNameTable = shotNodeName.Split('_');
        if (3 == shotNodeNameTable.Length)
        {
            return "ctg_g00_" + shotNodeNameTable[2];
        }
        return string.Empty;
    }



    //--------------------------------------------------------------------------
    /// 射撃種別
    public static CommandCategory commandIdToCategory(int commandId)
    {
        // Tested from the highest base down, so an ID belongs to the first block it reaches: 0xe5
        // is SpEx, 0xa3 ArmEx, 0x81 ShotEx.
        if (0xe0 <= commandId)
        {
            return ShotDefine.CommandCategory.SpEx;
        }
        if (0xc0 <= commandId)
        {
            return ShotDefine.CommandCategory.LegEx;
        }
        if (0xa0 <= commandId)
        {
            return ShotDefine.CommandCategory.ArmEx;
        }
        if (0x80 <= commandId)
        {
            return ShotDefine.CommandCategory.ShotEx;
        }
        else if (ShotDefine.CommandType.ExtendCommand <= (ShotDefine.CommandType)commandId)
        {
            // Only 0x40 and 0x41 (Stand4, Stand5) count as Shot within 0x40 to 0x7f; 0x42 to 0x7f
            // are Invalid.
            if((ShotDefine.CommandType)commandId < ShotDefine.CommandType.StandExMax)
            {
                return ShotDefine.CommandCategory.Shot;
            }
            // それ以外の拡張枠はゼロ扱い
            else
            {
                return ShotDefine.CommandCategory.Invalid;
            }
        }
        else if(ShotDefine.CommandType.Special <= (ShotDefine.CommandType)commandId)
        {
            // Every ID from Special (11) up to 0x3f is Sp, so Special2 and the unnamed values 13
            // to 63 all land here.
            return ShotDefine.CommandCategory.Sp;
        }
        else if (ShotDefine.CommandType.Skill2 <= (ShotDefine.CommandType)commandId)
        {
            return ShotDefine.CommandCategory.Leg;
        }
        else if (ShotDefine.CommandType.Skill1 <= (ShotDefine.CommandType)commandId)
        {
            // Skill1 (9) is Arm and Skill2 (10) is Leg; IDs below 9, including None and negative
            // values, fall to Shot.
            return ShotDefine.CommandCategory.Arm;
        }
        else
        {
            // その他は通常の射撃コマンド扱い
            return ShotDefine.CommandCategory.Shot;
        }
    }

    public static CommandCategory commandTypeToCategory(CommandType commandType)
    {
        return ShotDefine.commandIdToCategory((int)commandType);
    }

    /// <summary>
    /// True only for the four extended families; Shot, Arm, Leg, Sp and Invalid give false.
    /// </summary>
    public static bool isExtendCommandCategory(CommandCategory category)
    {
        switch(category)
        {
        case CommandCategory.ShotEx:    /* fallthrogh */
        case CommandCategory.ArmEx:     /* fallthrogh */
        case CommandCategory.LegEx:     /* fallthrogh */
        case CommandCategory.SpEx:
            return true;
        default:
            return false;
        }
    }

    public static bool isExtendCommandCategory(int commandId)
    {
        return isExtendCommandCategory(commandIdToCategory(commandId));
    }


    /// 拡張コマンドから、別の射撃コマンド側に遷移しないための処理
    public static CommandCategory extendCommandToStandardCommand(CommandCategory extendCommandCategory)
    {
        // Maps an extended family to its base family; any other input, including the base
        // categories themselves, gives Invalid.
        switch(extendCommandCategory)
        {
        case CommandCategory.ShotEx:
            return CommandCategory.Shot;
        case CommandCategory.ArmEx:
            return CommandCategory.Arm;
        case CommandCategory.LegEx:
            return CommandCategory.Leg;
        case CommandCategory.SpEx:
            return CommandCategory.Sp;
        default:
            return CommandCategory.Invalid;
        }
    }

    /// <summary>
    /// @brief 射撃コマンドが有効かどうかを判定する
    /// @details 判定内容は以下の通り：
    ///   - 派生攻撃に移行した場合は無効となります。
    /// @note 射撃キャンセリングを使う場合、同系統の射撃コマンドには、
    ///       マスク処理を入れることでキャンセル不可が行われます。
    /// </summary>
    public static bool isInvalidExtendCategory(int prevCommandId, int nextCommandId)
    {
        // コマンド取得
        var prevCategory = commandIdToCategory(prevCommandId);
        // True when the next command stays in the previous command's family: a base command may be
        // followed by its own base or extended IDs, an extended one only by the same extended
        // family. Prev 1 (Shot) with next 0x81 gives true, prev 0x81 with next 1 gives false, and
        // an Invalid prev gives false.
        var nextCategory = commandIdToCategory(nextCommandId);

        switch(prevCategory)
        {
        case CommandCategory.Shot:
            return nextCategory == CommandCategory.Shot || nextCategory == CommandCategory.ShotEx;
        case CommandCategory.ShotEx:
            return nextCategory == CommandCategory.ShotEx;
        case CommandCategory.Arm:
            return nextCategory == CommandCategory.Arm || nextCategory == CommandCategory.ArmEx;
        case CommandCategory.ArmEx:
            return nextCategory == CommandCategory.ArmEx;
        case CommandCategory.Leg:
            return nextCategory == CommandCategory.Leg || nextCategory == CommandCategory.LegEx;
        case CommandCategory.LegEx:
            return nextCategory == CommandCategory.LegEx;
        case CommandCategory.Sp:
            return nextCategory == CommandCategory.Sp || nextCategory == CommandCategory.SpEx;
        case CommandCategory.SpEx:
            return nextCategory == CommandCategory.SpEx;
        default:
            return false;
        }

    }


    /// 射撃系IDか
    public static bool isShotCategoryCommandId(int commandId)
    {
        // Shot and ShotEx only, so IDs 0 to 8, 0x40, 0x41 and 0x80 to 0x9f count, as do negative
        // IDs.
        switch (commandIdToCategory(commandId))
        {
        case ShotDefine.CommandCategory.Shot:
        case ShotDefine.CommandCategory.ShotEx:
            return true;
        }
        return false;
    }

    /// <summary>
    /// EventType 優先順位
    /// </summary>
    public static int eventTypeOrder(EventType evtType)
    {
        // FixTmpNode gets 0 and every other type 99, so ordering ascending by this value puts
        // FixTmpNode events first.
        switch(evtType)
        {
        case EventType.FixTmpNode:
            return 0;
        default:
            return 99;
        }
    }
}
