/*
 * Runs one unit's scripted action as a set of orders that are filtered by round, grouped by
 * trigger kind, then started, updated and finished as the action clock advances. The constructor
 * builds a dispatch table from action type to an overridable operate method and then calls
 * SetAction. Each frame, Update advances the clock and runs started orders through updateOrder. It
 * then lets checkOrders start new orders from the Update bucket and applies queued moves and turns
 * through the TransformInfo helpers. Orders in the Defend, Damage and Defeat buckets start only
 * when checkOrders is called with a CheckParam of that type. finishAction closes the current
 * action whenever a new one is set or playback stops, and a flag blocks it from re-entering
 * itself.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Base controller that owns an action's order lists, its clock, per-frame target caches and
/// managed effect holders; every operate method here has an empty body, so an order has an effect
/// only through an override.
/// </summary>
public class ActionCtrlBase {

	/// <summary>
	/// The unit must carry a UnitLockCtrl component, because its last target position is read at
	/// the end of this constructor.
	/// </summary>
	public ActionCtrlBase( UnitBase unitBase, UnitActionData unitAction, bool editMode = false ) {
		editMode_      = editMode;

		// 利用するジャンプテーブルを先に作る
		if(invokeCheckList_g == null)
		{
			// The static list is built by the first instance only and then shared by all
			// instances; it maps an invoke type number to the int value of the Check bucket its
			// orders go into.
			invokeCheckList_g = new List<int>(invokeTypeCount_g);
			for(var i = 0; i < invokeTypeCount_g; ++i)
			{
				Check c;
				// TryGetValue skips a missing key, so a gap in the table would shift every later
				// entry down one slot; the table holds keys 0 to 36 without gaps, so list index
				// equals invoke type.
				if(invokeCheckTable_g.TryGetValue(i, out c))
				{
					invokeCheckList_g.Add((int)c);
				}
			}
		}

		// The array has one slot per UnitActionType value and is indexed by casting the enum to
		// int; a type with no assignment below keeps a null slot, and RoundIsolation never reaches
		// this table because SetAction handles it before the lookup.
		var typeSize = EnumHelper<UnitActionType>.Values.Length;
		operateFunctions_ = new OperateFunction[typeSize];
		operateFunctions_[(int)UnitActionType.Undef]                                = orderOperateUndef;
		operateFunctions_[(int)UnitActionType.LockOnSame]                          = orderOperateLockOnSame;
		operateFunctions_[(int)UnitActionType.LockOnSet]                           = orderOperateLockOnSet;
		operateFunctions_[(int)UnitActionType.LockOnPropagation]                   = orderOperateLockOnPropagation;
		operateFunctions_[(int)UnitActionType.SetLockYAdjustNeed]                  = orderOperateSetLockYAdjustNeed;
		operateFunctions_[(int)UnitActionType.SetLockKnockBackDirection]           = orderOperateSetLockKnockBackDirection;
		operateFunctions_[(int)UnitActionType.TargetAuto]                          = orderOperateTargetAuto;
		operateFunctions_[(int)UnitActionType.TargetSpawn]                         = orderOperateTargetSpawn;
		operateFunctions_[(int)UnitActionType.TargetOwner]                         = orderOperateTargetOwner;
		operateFunctions_[(int)UnitActionType.TargetParent]                        = orderOperateTargetParent;
		operateFunctions_[(int)UnitActionType.TargetManual]                        = orderOperateTargetManual;
		operateFunctions_[(int)UnitActionType.MovePosition]                        = orderOperateMovePosition;
		operateFunctions_[(int)UnitActionType.MoveParallel]                        = orderOperateMoveParallel;
		operateFunctions_[(int)UnitActionType.MoveRelative]                        = orderOperateMoveRelative;
		operateFunctions_[(int)UnitActionType.MoveTracking]                        = orderOperateMoveTracking;
		operateFunctions_[(int)UnitActionType.MoveClampSafeArea]                   = orderOperateMoveClampSafeArea;
		operateFunctions_[(int)UnitActionType.TurnDirect]                          = orderOperateTurnDirect;
		operateFunctions_[(int)UnitActionType.TurnTarget]                          = orderOperateTurnTarget;
		operateFunctions_[(int)UnitActionType.TurnAngles]                          = orderOperateTurnAngles;
		operateFunctions_[(int)UnitActionType.TurnVector]                          = orderOperateTurnVector;
		operateFunctions_[(int)UnitActionType.ScaleChange]                         = orderOperateScaleChange;
		operateFunctions_[(int)UnitActionType.SetCameraDistanceScale]                  = orderOperateSetCameraDistanceScale;
		operateFunctions_[(int)UnitActionType.Shoot]                               = orderOperateShoot;
		operateFunctions_[(int)UnitActionType.ShotCombo]                           = orderOperateShotCombo;
		operateFunctions_[(int)UnitActionType.Charge]                              = orderOperateCharge;
		operateFunctions_[(int)UnitActionType.Attack]                              = orderOperateAttack;
		operateFunctions_[(int)UnitActionType.AttackCombo]                         = orderOperateAttackCombo;
		operateFunctions_[(int)UnitActionType.Skill]                               = orderOperateSkill;
		operateFunctions_[(int)UnitActionType.Invinsible]                          = orderOperateInvinsible;
		operateFunctions_[(int)UnitActionType.ToggleInvinsible]                    = orderOperateToggleInvinsible;
		operateFunctions_[(int)UnitActionType.Unbreakable]                         = orderOperateUnbreakable;
		operateFunctions_[(int)UnitActionType.Spawn]                               = orderOperateSpawn;
		operateFunctions_[(int)UnitActionType.Recover]                             = orderOperateRecover;
		operateFunctions_[(int)UnitActionType.RecoverStatus]                       = orderOperateRecoverStatus;
		operateFunctions_[(int)UnitActionType.Effect]                              = orderOperateEffect;
		operateFunctions_[(int)UnitActionType.EffectRepeat]                        = orderOperateEffectRepeat;
		operateFunctions_[(int)UnitActionType.EffectWeaken]                        = orderOperateEffectWeaken;
		operateFunctions_[(int)UnitActionType.EffectTrailSetup]                    = orderOperateEffectTrailSetup;
		operateFunctions_[(int)UnitActionType.EffectTrail]                         = orderOperateEffectTrail;
		operateFunctions_[(int)UnitActionType.DisableUnlockEffect]                 = orderOperateDisableUnlockEffect;
		operateFunctions_[(int)UnitActionType.Motion]                              = orderOperateMotion;
		operateFunctions_[(int)UnitActionType.Action]                              = orderOperateAction;
		operateFunctions_[(int)UnitActionType.ActionFinish]                        = orderOperateActionFinish;
		operateFunctions_[(int)UnitActionType.EnableLockOn]                        = orderOperateEnableLockOn;
		operateFunctions_[(int)UnitActionType.DisableLockOn]                       = orderOperateDisableLockOn;
		operateFunctions_[(int)UnitActionType.Extermination]                       = orderOperateExtermination;
		operateFunctions_[(int)UnitActionType.EnableCollider]                      = orderOperateEnableCollider;
		operateFunctions_[(int)UnitActionType.ToggleCollider]                      = orderOperateToggleCollider;
		operateFunctions_[(int)UnitActionType.DisableRelock]                       = orderOperateDisableRelock;
		operateFunctions_[(int)UnitActionType.DisableMotion]                       = orderOperateDisableMotion;
		operateFunctions_[(int)UnitActionType.ToggleChangeDamagePopup]             = orderOperateToggleChangeDamagePopup;
		operateFunctions_[(int)UnitActionType.Appepar]                              = orderOperateAppear;
		operateFunctions_[(int)UnitActionType.Dissolve]                            = orderOperateDissolve;
		operateFunctions_[(int)UnitActionType.Breakdown]                           = orderOperateBreakdown;
		operateFunctions_[(int)UnitActionType.BreakdownDefense]                    = orderOperateBreakdownDefense;
		operateFunctions_[(int)UnitActionType.InvisibleFlash]                      = orderOperateInvisibleFlash;
		operateFunctions_[(int)UnitActionType.Demo]                                = orderOperateDemo;
		operateFunctions_[(int)UnitActionType.EraseBullets]                        = orderOperateEraseBullets;
		operateFunctions_[(int)UnitActionType.WeakTarget]                          = orderOperateWeakTarget;
		operateFunctions_[(int)UnitActionType.ChanceGauge]                         = orderOperateChanceGauge;
		operateFunctions_[(int)UnitActionType.LimitGauge]                          = orderOperateLimitGauge;
		operateFunctions_[(int)UnitActionType.LevelOff]                             = orderOperateLevelOff;
		operateFunctions_[(int)UnitActionType.SetDefaultShot]                      = orderOperateSetDefaultShot;
		operateFunctions_[(int)UnitActionType.SetShotIndexFallback]                = orderOperateSetShotIndexFallback;
		operateFunctions_[(int)UnitActionType.SetReferenceNodeType]                   = orderOperateSetAttachNodeType;
		operateFunctions_[(int)UnitActionType.SetTargetTraceNode]                  = orderOperateSetTargetTraceNode;
		operateFunctions_[(int)UnitActionType.SendActionEvent]                     = orderOperateSendActionEvent;
		operateFunctions_[(int)UnitActionType.AnySignal]                           = orderOperateAnySignal;
		operateFunctions_[(int)UnitActionType.SetLimitAngle]                       = orderOperateSetLimitAngle;
		operateFunctions_[(int)UnitActionType.SetLockAlias]                        = orderOperateSetLockAlias;
		operateFunctions_[(int)UnitActionType.SetTargetLine]                       = orderOperateSetTargetLine;
		operateFunctions_[(int)UnitActionType.DebugText]                           = orderOperateDebugText;

		// 管理エフェクトホルダー
		manageEffectHolders_.Clear();

		unitBase_      = unitBase;
		// Cached here and read without a null check by the target angle and distance helpers and
		// by the constructor's last line.
		lockCtrl_      = unitBase.GetComponent<UnitLockCtrl>();

		// SetAction calls the virtual finishAction, so a derived override of finishAction runs
		// here, before the derived class's own constructor body has run.
		SetAction( unitAction );
		// Both look and move targets start at the same position: the lock controller's last target
		// position, read after SetAction.
		lookTarget_ = moveTarget_ = lockCtrl_.getLastTargetPosition();
	}

#region プロパティ
	/** アクションに対する処理チェックを終了するか */
	public bool checkFinish {
		get {
			return checkFinish_;
		}
		// Each time this is set, isFinished is cleared, so a finish reported by an earlier
		// finishAction does not carry over to the next check.
		set {
			checkFinish_ = value;
			isFinished = false;
		}
	}

	/** アクションの処理が終了したか */
	public bool isFinished { get; private set; }

	/** 指定動作時の位置・回転変化 */
	protected TransformInfo getTransformInfo( bool isLocal = false )
	{
		// The default (isLocal false) returns the world-space view; both views come from
		// transformInfos_, which this class reads but does not assign.
		return !isLocal ? transformInfos_.Global : transformInfos_.Local;
	}

	/** 指定ノードの動作時の位置・回転変化 */
	protected TransformInfo getNodeTransformInfo( string nodeName, bool isLocal = false )
	{
		// The node name's hash is the cache key, so every later lookup for the same name skips the
		// hierarchy search.
		var key = nodeName.GetHashCode();

		TransformInfos nodeState = null;
		if( ! nodeTransformInfos_.TryGetValue( key, out nodeState ) )
		{
			// A name that is not found returns null and is not cached, so each later call for that
			// name searches the hierarchy again.
			var node = Util.FindChildObjectRecursive( unitBase_.transform, nodeName );
			if( node == null ) {
				return null;
			}

			// The one-argument TransformInfos constructor creates its Global and Local views only
			// when they are first read.
			nodeState = new TransformInfos( node.transform );
			nodeTransformInfos_.Add( key, nodeState );
			// Being on this list makes Update call the node's update() every playing frame after
			// the orders have run.
			nodeTransformInfoUpdateList_.Add( nodeState );	// キャッシュ
		}

		return !isLocal ? nodeState.Global : nodeState.Local;
	}





	/** アクションが有効か */
	public bool IsActive {
		get {
			return (unitAction_ != null);
		}
	}

	/** アクションの順行時間 */
	public float ProgressTime {
		get {
			return progressTime_;
		}
	}

	/** アクションの順行割合(0.0〜1.0) */
	public float ProgressRatio01 {
		get {
			// With no action set the ratio is 0.
			if( !IsActive ) {
				return 0f;
			}
			// A negative FinishTime marks an action with no end; IsPlaying treats it the same way,
			// and the ratio stays 0 for it.
			if( unitAction_.FinishTime < 0f ) {
				return 0f;
			}

			// Example: FinishTime 3 and progressTime_ 1.5 give 0.5; progressTime_ 4 gives 1.33,
			// which Clamp01 cuts to 1.
			return Mathf.Clamp01( PMath.Statics.divSafe( progressTime_, unitAction_.FinishTime ) );
		}
	}

	/** アクションの実行中か */
	public bool IsPlaying {
		get {
			if( !IsActive ) {
				return false;
			}

			// The end bound is inclusive: with FinishTime 2, a progressTime_ of exactly 2.0 is
			// still playing and 2.01 is not, which makes the next Update call finishAction.
			return ( unitAction_.FinishTime < 0f || progressTime_ <= unitAction_.FinishTime );
		}
	}

	/** アクティブなアクション(なければ`null`) */
	public UnitActionData Action {
		get {
			return unitAction_;
		}
	}
#endregion

	/** 指定エフェクトホルダー取得 */
	protected EffectHolder getEffectHolder( string name, string node )
	{
		{
			Dictionary<string, EffectHolder> valueOfName;
			// Holders are stored as name, then node; a miss at either level returns null.
			if( manageEffectHolders_.TryGetValue( name, out valueOfName ) )
			{
				EffectHolder value;
				if( valueOfName.TryGetValue( node, out value ) )
				{
					return value;
				}
			}
		}

		return null;
	}

	/** アクション開始前アタッチ */
	public virtual void prewarmFirstAction( UnitActionData action )
	{
	}

	// 注文解釈情報クリア
	private void clearOrderCtrlLists()
	{
		// Each inner list is emptied before it goes back to the pool, so a list taken later from
		// the pool holds no OrderController from an earlier action.
		foreach( var e in orderCtrlLists_ )
		{
			e.Clear();   // プールが不適切理解しそうなので、事前に中身をクリアする
			orderCtrlListPool_.free( e );
		}
		orderCtrlLists_.Clear();
	}
	/// <summary>
	/// False once finishAction has returned the lists to the pool, and true only after SetAction
	/// has allocated them for a non-null action.
	/// </summary>
	private bool IsEnableOrderCtrlLists {  get { return orderCtrlLists_ != null && 0 < orderCtrlLists_.Count; } }

	/** アクションの設定 */
	public void SetAction( UnitActionData unitAction )
	{
		// A call made while finishAction is running, for example from an operate method's Finish
		// branch, is dropped entirely and the current action is kept.
		if( isInFinishAction_ )
		{
			// DEBUG:
			var unitActionName = unitAction_ != null ? unitAction_.name : "null";
			var nextActionName = unitAction != null ? unitAction.name : "null";
			return;
		}

		// 以前のアクションを終了する
		finishAction();
		// Raised on every accepted call, including a null action; checkOrders compares it before
		// and after an Invoke to detect that the action was switched under it.
		++actionSetCount_;

		unitAction_ = unitAction;
		// A null action leaves the controller inactive with no order lists, because finishAction
		// above has already cleared them.
		if( unitAction_ == null ) {
			return;
		}

		clearOrderCtrlLists();
		// One list is allocated per Check value, so a bucket's position in orderCtrlLists_ equals
		// the int value of its Check.
		for( int i = 0, max = EnumHelper<Check>.Values.Length; i != max; ++i )
		{
			orderCtrlLists_.Add( orderCtrlListPool_.alloc() );
		}

		// 実行順ソート
		var orderCaches = UnitManager.Instance.getActionOrderParamCaches( unitAction_.name );

		// The round window starts as min 1, max 0, where a max of 0 means no upper bound, so every
		// round from 1 up passes until a RoundIsolation order sets new limits.
		int round = unitBase_.getRound();
		int min = 1;
		int max2 = 0;
		using( var loan = Container.TemporaryListPool.alloc<UnitActionOrder>() )
		{
			var orders = loan.List;
			// The cache list is indexed by the same i as this sorted list, so the two must hold
			// the same orders in the same order.
			unitAction_.getSortedOrders( orders );

			for( int i = 0; i < orders.Count; ++i )
			{

				var order = orders[ i ];

				// The order type and invoke type come from the cache entry, not from the order
				// object itself.
				var orderType  = orderCaches[ i ].Type;
				var orderCache = orderCaches[ i ];

				if( orderType == UnitActionType.RoundIsolation )
				{
					// ラウンドによるオーダーの発動フィルタ処理
					min = orderCache.getOrderParamAsInt( minRound_g );
					// The new limits apply to every order after this one in the sorted list until
					// the next RoundIsolation order; the RoundIsolation order itself is not added
					// to any bucket.
					max2 = orderCache.getOrderParamAsInt( maxRound_g );
				}
				else
				{
					// The minimum is inclusive and the maximum exclusive: with min 2 and max2 4,
					// rounds 2 and 3 keep their orders and rounds 1 and 4 skip them; with max2 0
					// there is no upper bound.
					if( round < min || ( 0 < max2 && round >= max2 ) )
						continue;  // 該当しないオーダーは処理しない

					// 通常のオーダー処理
					var func      = operateFunctions_[(int)orderType];

					// An invoke type of 37 or more has no bucket and its order is dropped.
					if( (int)orderCache.Invoke >= invokeTypeCount_g )
						continue;
					// The Check bucket comes from the static mapping; for example, invoke type 7
					// maps to Check.Damage, so that order waits for a Damage check.
					var targetIndex = invokeCheckList_g[ (int)orderCache.Invoke ];
					var orderCtrls =  orderCtrlLists_[ targetIndex ];

					// 割り振る
					orderCtrls.Add(new OrderController(){
						order    = order,
						cache    = orderCache,
						function = func,
					});
				}
			}
		}
	}

	// アクション強制終了処理
	public bool IsInFinishAction { get { return isInFinishAction_; } }
	// CAUTION: 頻繁に呼ばれるのでDebug.logの箇所は注意
	protected virtual void finishAction() {
		// 循環による再帰処理を防ぐ
		if( isInFinishAction_ )
		{
			// DEBUG:
			var unitActionName = unitAction_ != null ? unitAction_.name : "null";
			return;
		}
		// Set before any Finish callback runs, so a SetAction or finishAction call from inside
		// those callbacks returns early; the finally block clears it even if a callback throws.
		isInFinishAction_ = true;

		try
		{
			if( unitAction_ != null )
			{
				// 終了フラグをセットする
				if( checkFinish ) {
				 	// Only reported when checkFinish was set and an action was actually active.
				 	isFinished = true;
				}


				if( IsEnableOrderCtrlLists )
				{
					// 更新が呼ばれていない場合
					{
						// Every check in this pass uses an Update parameter, so getBulletOrNull
						// returns null; a Damage order filtered by attribute therefore fails here,
						// while one with no attribute filter passes.
						var cp = CheckParam.create( Check.Update );

						// 終了時から弾くと、後続フレームの値を
						// バグって参照してしまうので、破棄しない
						for( int i = 0; i < orderCtrlLists_.Count; ++i )
						{
							// All buckets are walked, not only the Update bucket, so Defend,
							// Damage and Defeat orders get the same closing pass.
							var orderCtrls = orderCtrlLists_[i];
							for( int j = 0; j < orderCtrls.Count; ++j )
							{
								var order = orderCtrls[j];

								if( !order.order.Enabled ) {
									continue;
								}

								// countが0 && checkOrderに引っかからない場合
								// この判断で、連続ヒット系の攻撃で発動されるエフェクトなどは１回は固定で発動される
								if( order.order.isImportant && order.playCount <= 0 && checkOrderMain( order, cp ) )
								{
									// An important order that never started gets one Invoke here,
									// but only if its condition (without the time window) holds
									// now; this path does not set beganTime or playCount.
									order.function( OrderController.Operate.Invoke, order );
								}

								// 終了フレームかどうかをチェック
								if( order.beganTime >= 0.0f )
								{
									// Finish is sent only to orders that checkOrders started and
									// updateOrder has not yet ended, because updateOrder's reset
									// sets beganTime back to -1.
									order.function( OrderController.Operate.Finish, order );
								}
							}
						}
					}
				}

				// From here IsActive is false, so the properties report no action.
				unitAction_ = null;
			}

			// This also runs when no action was active, which is the path Update takes on every
			// idle frame, so it stays cheap: with no lists there is nothing to clear.
			clearOrderCtrlLists();

			// 各パラメーターを初期化する
			progressTime_ = 0.0f;
			repeatTime_   = 0.0f;
		}
		finally
		{
			// Released even on an exception, so a throwing callback cannot leave SetAction blocked
			// for good.
			isInFinishAction_ = false;
		}
	}

#region 注視角度(デグリー)計算
	/// <summary>
	/// Returns the unsigned angle from 0 to 180 degrees between the given forward vector and the
	/// direction to the lock controller's last target position; it stays 0 when
	/// UnitActionUtility.isEnable rejects that direction.
	/// </summary>
	private float calcTargetAngle( Vector3 forward ) {
		var value = 0.0f;

		var targetPosition = lockCtrl_.getLastTargetPosition();
		var direction      = targetPosition - unitBase_.transform.position;

		if( UnitActionUtility.isEnable( ref direction ) ) {
			value = Vector3.Angle( forward, direction );
		}

		return value;
	}

	/// <summary>
	/// Flattens the target direction onto the XZ plane and takes the yaw of the rotation from
	/// forward to it, passed through UnitActionUtility.clampAngle; the result stays -1 when the
	/// flattened direction is rejected, for example when the target lies straight above or below.
	/// </summary>
	private float calcTargetAngleY( Vector3 forward ) {
		var value = -1.0f;

		var targetPosition = lockCtrl_.getLastTargetPosition();
		var direction      = targetPosition - unitBase_.transform.position;

		direction.y = 0.0f;

		if( UnitActionUtility.isEnable( ref direction ) ) {
			value = UnitActionUtility.clampAngle( Quaternion.FromToRotation( forward, direction.normalized ).eulerAngles.y );
		}

		return value;
	}

	/** 注視角度 */
	protected float TargetAngle {
		get {
			// Computed at most once per frame and only when a check asks for it; Update clears the
			// cache at the start of every playing frame.
			if( ! targetAngle_.HasValue ) {
				targetAngle_ = calcTargetAngle( unitBase_.transform.forward );
			}
			return targetAngle_.Value;
		}
	}

	/** モデル注視角度 */
	protected float TargetAngleModel {
		get {
			if( ! targetAngleModel_.HasValue ) {
				targetAngleModel_ = calcTargetAngle( unitAnchor_.forward );
			}
			return targetAngleModel_.Value;
		}
	}

	/** 注視水平角度 */
	protected float TargetAngleY {
		get {
			// Infinity marks the cache as empty, because -1 is a possible result of
			// calcTargetAngleY.
			if( targetAngleY_ == Mathf.Infinity ) {
				targetAngleY_ = calcTargetAngleY( unitBase_.transform.forward );
			}
			return targetAngleY_;
		}
	}

	/** モデル注視水平角度 */
	protected float TargetAngleYModel {
		get {
			if( targetAngleYModel_ == Mathf.Infinity ) {
				targetAngleYModel_ = calcTargetAngleY( unitAnchor_.forward );
			}
			return targetAngleYModel_;
		}
	}

	/** 注視距離 */
	protected float TargetDistance {
		get {
			// -1 marks an empty cache; with no lock target it stays -1, so distance checks see a
			// negative distance and the lookup is tried again on the next access.
			if( targetDistance_ < 0.0f ) {
				if( lockCtrl_.getLockTarget()!=null ) {
					targetDistance_ = lockCtrl_.getTargetDist();
				}
			}
			return targetDistance_;
		}
	}
#endregion

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void editorUpdate()
	{
	}

	/** 更新 */
	public virtual void Update() {
		// Order of work in a playing frame: advance the clock, clear the caches, update running
		// orders, start new Update orders, then apply the transform-info moves.
		if( IsPlaying ) {
			// フレーム更新時間を進める
			previousTime_ = repeatTime_;
			// 演出側は同フレームに複数回流れている場合、どのように処理するかを予め指定して、絶対時間かローカル時間を呼び出すように保証している
			if(unitAction_.useAbsoluteTime) {
				// useAbsoluteTime picks Unity's frame delta; otherwise the clock follows
				// Common.AppTime.DeltaTime.
				progressTime_ += Time.deltaTime;
			} else {
				progressTime_ += Common.AppTime.DeltaTime;
			}
			// repeatTime_ is the clock the invoke windows use; previousTime_, saved just above,
			// keeps last frame's value so checkOrder can see what time span this frame crossed.
			repeatTime_ = progressTime_;

			// アクション再生中は毎フレーム更新
			targetAngle_ = 
			targetAngleModel_ = null;
			// Resetting to the sentinels forces the lazy target properties to recompute against
			// this frame's positions.
			targetAngleY_      = Mathf.Infinity;
			targetAngleYModel_ = Mathf.Infinity;
			targetDistance_    = -1.0f;

			// リピート秒数で割った余り
			if( 0.0f < unitAction_.RepeatTime ) {
				// Example: with RepeatTime 2, progressTime_ 4.05 gives repeatTime_ 0.05;
				// previousTime_ 1.9 is then above repeatTime_, which sends checkOrder into its
				// loop branch.
				repeatTime_ %= unitAction_.RepeatTime;
			}

			// 最初の位置を記録
			basePosition_ = unitBase_.transform.position;
			// Position and angles at the start of the frame, before any order has moved the unit.
			baseAngles_   = unitBase_.transform.eulerAngles;

			// オーダー更新を行う
			updateOrder();

			// 動作中チェックを行う
			checkOrders( CheckParam.create( Check.Update ) );

			// prevPosition_ was saved before last frame's transform-info update, so this
			// difference covers that update's move plus any other motion made between the two
			// frames.
			prevMoveVector_   = basePosition_ - prevPosition_;
			prevTurnAngles_   = baseAngles_ - prevAngles_;
			prevPosition_     = unitBase_.transform.position;
			prevAngles_       = unitBase_.transform.eulerAngles;

			if( transformInfos_ != null ) {
				// Queued Accel, Move and Turn values are applied only here, after all orders for
				// the frame have run.
				transformInfos_.update();
			}
			for( int i = 0; i < nodeTransformInfoUpdateList_.Count; ++i ) {
				var e = nodeTransformInfoUpdateList_[ i ];
				e.update();
			}
		}
		else {
			// Reached every frame once FinishTime has passed or no action is set.
			finishAction();
		}
	}

	/// <summary>
	/// Stops every effect and sound held by the managed effect holders and then empties the map;
	/// the holders are only stopped and dropped here, not removed one at a time.
	/// </summary>
	public void destroy() {
		// 管理エフェクトの始末
		foreach( var nameKV in manageEffectHolders_ ) {
			// name
			var name = nameKV.Key;
			var countKV = nameKV.Value;
			foreach( var nodeKV in countKV ) {
				// node
				var node = nodeKV.Key;
				var data = nodeKV.Value;

				if( data != null ) {
					data.destroy();
				}
			}
		}
		manageEffectHolders_.Clear();
	}

	/** 指定の条件判定を行い、引っかかる場合に注文情報に基づく処理を実行する */
	public void checkOrders( CheckParam check, float previousTime = 0.0f ) {
		// 引っ掛かり対象の注文情報を取得する
		if( ! IsEnableOrderCtrlLists ) {
			return;
		}

		// Only the bucket that matches the check type is scanned; an Update check never starts a
		// Damage-bucket order.
		var orderCtrls = orderCtrlLists_[(int)check.type];
		for( int i = 0; i < orderCtrls.Count; ++i ) {
			var order = orderCtrls[i];

			// 発動しない注文情報
			if( ! order.order.Enabled || 0.0f <= order.beganTime ) {
				// An order that has already begun is skipped until updateOrder ends and resets it,
				// so it cannot be started twice at once.
				continue;
			}

			// 整合性チェック
			if( ! checkOrder( order, check ) ) {
				continue;
			}

			// 動作開始
			// CAUTION: 自分自身のIsPlayingが切れて、そのままUpdateが発火すると、orderの動作が切れてしまう
			order.beganTime = progressTime_;
			++order.playCount;

			// DEBUG:
			var previousActionSetCount = actionSetCount_;

			{
				// The operate method may call SetAction, which returns the current lists to the
				// pool and builds new ones.
				order.function(OrderController.Operate.Invoke, order);
			}

			// アクションが切り替わったら中断する
			if( previousActionSetCount != actionSetCount_ ) {
				// After a switch, orderCtrls belongs to the old action and has been cleared back
				// into the pool, so the loop must stop here.
				return;
			}
		}
	}

	// Check系はここから
	private bool checkOrder( OrderController orderCtrl, CheckParam checkParam ) {
		// 該当時間外
		if( 0.0f <= orderCtrl.order.invokeTime && 0.0f < orderCtrl.order.InvokeCheckDuration )
		{
			// 継続
			if( PMath.Statics.isIn( repeatTime_, orderCtrl.order.invokeTime, orderCtrl.order.invokeTime + orderCtrl.order.InvokeCheckDuration ) == false )
			{
				// A duration window: the order may start only while repeatTime_ lies between
				// invokeTime and invokeTime plus InvokeCheckDuration.
				return false;
			}
		}
		else if( orderCtrl.order.invokeTime >= 0.0f )
		{
			// 一度
			if( previousTime_ < repeatTime_ ) {
				// A one-time trigger without wrap: it passes only on the frame whose span covers
				// it, previousTime_ <= invokeTime < repeatTime_. With invokeTime 1.0, the frame
				// from 0.98 to 1.01 passes and the next frame, from 1.01, fails.
				if( previousTime_ > orderCtrl.order.invokeTime || repeatTime_ <= orderCtrl.order.invokeTime ) {
					return false;
				}
			} else {
				// ループ
				if( previousTime_ > orderCtrl.order.invokeTime && repeatTime_ <= orderCtrl.order.invokeTime ) {
					// After a wrap (previousTime_ 1.9, repeatTime_ 0.05, RepeatTime 2), invokeTime
					// 1.95 and 0.02 pass because the frame crossed them, while invokeTime 0.5
					// fails because it lies in the part of the cycle this frame skipped.
					return false;
				}
			}
		}


		// An order with a negative invokeTime has no time gate and depends only on its invoke
		// condition.
		return checkOrderMain( orderCtrl, checkParam );
	}

	// 範囲内判定
	private bool isIn( float under, float head, float val )
	{
		// The range may wrap: when under is above head, it covers val <= head or val >= under. For
		// example, under 300 and head 60 accept 10 and 330 but reject 180.
		if( under <= head ) {
			return under <= val && val <= head;
		}
		return val <= head || under <= val;
	}
	/// <summary>
	/// Both ends count as outside, and isIn also counts them as inside, so a value equal to a bound
	/// satisfies both isIn and isOut.
	/// </summary>
	private bool isOut( float under, float head, float val )
	{
		if( under <= head ) {
			return val <= under || head <= val;
		}
		return head <= val && val <= under;
	}
	/// <summary>
	/// Evaluates the invoke condition alone, with no time gate; it reads InvokeParams by fixed
	/// positions, and the meaning of each position depends on the invoke type.
	/// </summary>
	protected virtual bool checkOrderMain( OrderController orderCtrl, CheckParam checkParam )
	{
		var param = orderCtrl.order.InvokeParams;

		switch(orderCtrl.cache.Invoke) {
		// 時間の経過
		case UnitActionInvokeType.Time: {
			// Time orders are gated only by the time checks in checkOrder.
			return true;
		}

		// 注視距離の範囲
		case UnitActionInvokeType.Close: {
			// param[0] is the upper bound and param[1] the lower, both inclusive; with no lock
			// target the cached distance is -1, which fails the 0 < distance test.
			return ( 0 < TargetDistance && param[1] <= TargetDistance && TargetDistance <= param[0] );
		}
		case UnitActionInvokeType.Close2: {
			var cfrom = param[0];
			var cto   = param[1];
			// Here param[0] is the inclusive lower bound and param[1] the exclusive upper bound; a
			// negative param[1] removes the upper bound, so from 5 with -1 matches any distance of
			// 5 or more.
			if( cto < 0.0f ) {
				cto = float.MaxValue;
			}
			return ( 0 <= TargetDistance && cfrom <= TargetDistance && TargetDistance < cto );
		}

		// 注視距離の離脱
		case UnitActionInvokeType.Leave: {
			// With no lock target the distance is -1, which passes only if param[0] is -1 or
			// below.
			return param[ 0 ] <= TargetDistance;
		}

		// 防御された
		case UnitActionInvokeType.Defend: {
			// No extra condition: the bucket mapping already limits these orders to Defend checks.
			return true;
		}

		// ダメージを受けた
		case UnitActionInvokeType.Damage: {
			// Always sees a null bullet unless the check type is Damage.
			return checkOrderDamage(orderCtrl, checkParam);
		}

		// 撃破された
		case UnitActionInvokeType.Defeat: {
			return true;
		}

		// 注視方向内か(ルートから)
		case UnitActionInvokeType.InSight:
		case UnitActionInvokeType.LockAngle: {
			// Uses the model anchor's forward and the unsigned 0 to 180 angle, so a left and a
			// right offset of the same size give the same value.
			return isIn( param[ 0 ], param[ 1 ], TargetAngleModel );
		}
		case UnitActionInvokeType.InRootSight:
		case UnitActionInvokeType.LockRootAngle: {
			return isIn( param[ 0 ], param[ 1 ], TargetAngle );
		}

		// 注視方向内か(水平角度)
		case UnitActionInvokeType.InAngle: {
			// The bounds are passed in reverse order compared with InRootAngle: param[1] is the
			// lower end and param[0] the upper end.
			return isIn( param[ 1 ], param[ 0 ], TargetAngleYModel );
		}
		case UnitActionInvokeType.OutAngle: {
			return isOut( param[ 0 ], param[ 1 ], TargetAngleYModel );
		}

		// 注視方向内か(ルートの水平角度)
		case UnitActionInvokeType.InRootAngle: {
			return isIn( param[ 0 ], param[ 1 ], TargetAngleY );
		}
		case UnitActionInvokeType.OutRootAngle: {
			return isOut( param[ 0 ], param[ 1 ], TargetAngleY );
		}

		// XZ矩形範囲内か
		case UnitActionInvokeType.LockInXZRect: {
			var rx     = param[ 0 ];
			var rz     = param[ 1 ];
			var width  = param[ 2 ];
			var height = param[ 3 ];
			// Any non-zero param[4] inverts the rectangle test.
			var isRev  = param[ 4 ] != 0.0f;

			var position = lockCtrl_.getLastTargetPosition();
			var isIn = Btl.UnitCtrl.UnitAction.ActionCtrlJudgeFuncs.isInLockXZRect( unitBase_, position, rx, rz, width, height );
			return isRev ? !isIn : isIn;
		}

		// ライフ比の範囲
		case UnitActionInvokeType.LifeRange: {
			var from = param[ 0 ];
			var to   = param[ 1 ];
			if( to < 0.0f ) {
				to = float.MaxValue;
			}

			var life = 0.0f;
			// A non-zero param[2] compares percent (hit point ratio times 100), otherwise raw hit
			// points. Example: from 30, to 60, ratio 0.45 gives 45, which matches; a negative 'to'
			// removes the upper bound.
			if( param[ 2 ] != 0.0f ) {
				life = unitBase_.getHitPointRatio() * 100.0f;
			} else {
				life = unitBase_.getHitPoint();
			}
			return ( from <= life && life < to );
		}
		// ライフ比以上か
		case UnitActionInvokeType.LifeAbove: {
			if( 0.0f < param[ 1 ] ) {
				// A positive param[1] selects percent, and the comparison is strict, so a 50
				// percent threshold fails at exactly 50.
				return unitBase_.getHitPointRatio() * 100.0f > param[ 0 ];
			}
			return unitBase_.getHitPoint() > param[ 0 ];
		}
		// ライフ比以下か
		case UnitActionInvokeType.LifeUnder: {
			if( 0.0f < param[ 1 ] ) {
				return unitBase_.getHitPointRatio() * 100.0f <= param[ 0 ];
			}
			return unitBase_.getHitPoint() <= param[ 0 ];
		}

		// リングアウトしたか
		case UnitActionInvokeType.RingOut: {
			var position = unitBase_.transform.position;
			// A positive param[0] adds a height test that counts as ring-out on its own, whichever
			// side of the arena plane the unit is on.
			if( 0.0f < param[ 0 ] && Mathf.Abs( position.y ) > UnitManager.Instance.MovableHeight ) {
				return true;
			}
			position.y = 0.0f;

			// A unit with an EnemyBase uses the enemy radius instead of the general one.
			var radius = UnitManager.Instance.MovableRadius;
			if( null != unitBase_.EnemyBase ) {
				radius = UnitManager.Instance.EnemyMovableRadius;
			}

			// Horizontal distance from the world origin, compared squared: radius 10 and position
			// (6, 0, 8) give 100, which is not above 100, so the unit is still inside.
			return ( position.sqrMagnitude > ( radius * radius ) );
		}
		case UnitActionInvokeType.RingOut2: {
			// The float param is cast to int and then to the axis enum, so any fractional part is
			// dropped.
			var axisType = (Btl.UnitCtrl.UnitAction.UnitActionAxisXYType)(int)param[0];
			var size     = new Vector2(param[1], param[2]);
			return Btl.UnitCtrl.UnitAction.ActionCtrlJudgeFuncs.isRingOut(unitBase_, axisType, size);
		}

		// 他者との距離
		case UnitActionInvokeType.AnybodyDist: {
			var dfrom     = param[ 0 ];
			var dto        = param[ 1 ];
			if( dto <= 0.0f ) {
				dto = float.MaxValue;
			}
			// When param[2] is 0 the match is inverted, so a zero there means outside the range;
			// dto 0 or below removes the upper bound.
			var isRev        = param[ 2 ] == 0.0f;
			var isRangeMatch = Btl.UnitCtrl.UnitAction.ActionCtrlJudgeFuncs.isMatchAnybodyDist( unitBase_, dfrom, dto );
			return isRev ? !isRangeMatch : isRangeMatch;
		}
		// 防御者との距離が範囲内か
		case UnitActionInvokeType.DefenceDist: {
			var dfrom     = param[ 0 ];
			var dto       = param[ 1 ];
			if( dto <= 0.0f ) {
				dto = float.MaxValue;
			}
			// Same encoding as AnybodyDist: param[2] equal to 0 inverts, and dto of 0 or below
			// means no upper bound.
			var isRev       = param[ 2 ] == 0.0f;
			var isdisMatch = Btl.UnitCtrl.UnitAction.ActionCtrlJudgeFuncs.isMatchDefenseDist( unitBase_, dfrom, dto );
			return isRev ? !isdisMatch : isdisMatch;
		}
		// デモ演出状態
		case UnitActionInvokeType.DemoState: {
			// param[0] is turned into a demo state by LogicJudgeDemoHelper.parse before the state
			// is compared.
			var state = LogicJudgeDemoHelper.parse( param[ 0 ] );
			return Btl.UnitCtrl.UnitAction.ActionCtrlJudgeFuncs.isDemoState( unitBase_, state );
		}
		default:
			break;
		}


		// Invoke types not handled above never pass.
		return false;
	}

	/// <summary>
	/// Static because it reads only the order and the check parameter, not controller state.
	/// </summary>
	private static bool checkOrderDamage( OrderController orderCtrl, CheckParam checkParam )
	{
		// Null for any check type other than Damage, and also when paramObj is not a BulletBase.
		var bullet = checkParam.getBulletOrNull();

		var orderParam = orderCtrl.order.InvokeParams;
		if( orderParam.Length <= 0 ) {
			// 属性一致なしと等価
			return true;
		}

		// Only param[0] is used, read as the first-attribute flag set.
		var attribute1stFlag = Common.Attribute.FirstFlagHelper.parse( orderParam[ 0 ] );
		if( attribute1stFlag == Common.Attribute.FirstFlag.None ) {
			// 属性一致なしと等価
			return true;
		}

		// ダメージ計算が終了しているので、AttributeFlagで判定する
		if( bullet != null && Common.Attribute.FirstFlagHelper.contains( attribute1stFlag, (Common.Attribute.First)bullet.Attribute1st ) ) {
			// Passes only when a bullet is present and its first attribute is in the order's flag
			// set; with a filter set and no bullet, the check fails.
			return true;
		}

		return false;
	}

	/** オーダー更新 */
	private void updateOrder() {
		// Walks every bucket, because an order that has begun is updated the same way whatever
		// check started it.
		for( int i = 0; i < orderCtrlLists_.Count; ++ i ) {
			var orderCtrls = orderCtrlLists_[i];

			for( int j = 0; j < orderCtrls.Count; ++ j ) {
				var order = orderCtrls[j];

				// 未発動
				if( ! order.order.Enabled || order.beganTime < 0.0f ) {
					// Skips orders that are disabled or not yet begun, which is the opposite of
					// the filter checkOrders uses, so each order is either waiting to start or
					// running.
					continue;
				}

				// 更新する
				order.function(OrderController.Operate.Update, order);

				// 終了チェック
				var flag = false;

				// 繰り返しチェック
				if( order.order.CheckRepeat ) {
					// With CheckRepeat, the order keeps running only while its time window and
					// condition still pass; the Update parameter means a Damage order with an
					// attribute filter ends on its first update.
					flag |= ! checkOrder( order, CheckParam.create( Check.Update ) );
				}

				// 時間延長
				if( order.order.ActionTime >= 0.0f ) {
					// Example: ActionTime 0.5 and beganTime 1.0 end the order once progressTime_
					// passes 1.5, such as at 1.52; a negative ActionTime leaves only CheckRepeat
					// or finishAction to end it.
					flag |= progressTime_ - order.beganTime > order.order.ActionTime;
				}

				// どちらかで弾かれた場合は終了する
				if( flag ) {
					// Finish is sent before reset, so the operate method can still read beganTime
					// and its scratch values; after reset the order can be started again by
					// checkOrders.
					order.function(OrderController.Operate.Finish, order);

					// 動作再生カウントをリセットする
					order.reset();
				}
			}
		}
	}


	// ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ----
	// Operate系はここから
	protected virtual void orderOperateUndef( OrderController.Operate operate, OrderController ctrl )
	{
		// Unknown/operation
	}

	// LockOnSame
	protected virtual /* 注視先を自身のと共通化する */ void orderOperateLockOnSame( OrderController.Operate operate, OrderController ctrl )
	{
		// LockOnSame/operation
	}

	// LockOnSet
	protected virtual /* 注視先を設定する */ void orderOperateLockOnSet( OrderController.Operate operate, OrderController ctrl )
	{
		// LockOnSet/operation
	}

	// LockOnPropagation
	protected virtual /* 注視先と同調する */ void orderOperateLockOnPropagation( OrderController.Operate operate, OrderController ctrl )
	{
		// LockOnPropagation/operation
	}


	// SetLockYAdjustNeed
	protected virtual /* 注視先の高さを調整する */ void orderOperateSetLockYAdjustNeed( OrderController.Operate operate, OrderController ctrl )
	{
		// SetLockYAdjustNeed/operation
	}

	// SetLockKnockBackDirection
	protected virtual /* 注視先のノックバック方向を設定する */ void orderOperateSetLockKnockBackDirection( OrderController.Operate operate, OrderController ctrl )
	{
		// SetLockKnockBackDirection/operation
	}

	// 攻撃弾
	protected virtual /* 射撃する */ void orderOperateShoot( OrderController.Operate operate, OrderController ctrl )
	{
		// Shoot/operation
	}

	// 連携攻撃弾
	protected virtual /* 連携射撃する */ void orderOperateShotCombo( OrderController.Operate operate, OrderController ctrl )
	{
		// ShotCombo/operation
	}

	// チャージ弾
	protected virtual /* チャージ開始 */ void orderOperateCharge( OrderController.Operate operate, OrderController ctrl )
	{
		// Charge/operation
	}

	// 当たり判定発生
	protected virtual /* 攻撃判定を発生させる */ void orderOperateAttack( OrderController.Operate operate, OrderController ctrl )
	{
		// Attack/operation
	}

	// 連携当たり判定発生
	protected virtual /* 連携攻撃判定を発生させる */ void orderOperateAttackCombo( OrderController.Operate operate, OrderController ctrl )
	{
		// AttackCombo/operation
	}

	// スキル弾
	protected virtual /* スキル判定を発生させる */ void orderOperateSkill( OrderController.Operate operate, OrderController ctrl )
	{
		// Skill/operation
	}

	// 無敵
	protected virtual /* 無敵を設定する */ void orderOperateInvinsible( OrderController.Operate operate, OrderController ctrl )
	{
		// Invinsible/operation
	}

	// 無敵(トグル)
	protected virtual /* 無敵(トグル)を設定する */ void orderOperateToggleInvinsible( OrderController.Operate operate, OrderController ctrl )
	{
		// ToggleInvinsible/operation
	}

	// 強制無敵
	protected virtual /* 強制無敵を設定する */ void orderOperateUnbreakable( OrderController.Operate operate, OrderController ctrl )
	{
		// Unbreakable/operation
	}

	// ユニットの動的生成
	protected virtual /* 配下ユニットを動的生成する  */ void orderOperateSpawn( OrderController.Operate operate, OrderController ctrl )
	{
		// Spawn/operation
	}

	// ライフの回復
	protected virtual /* 体力を回復する */ void orderOperateRecover( OrderController.Operate operate, OrderController ctrl )
	{
		// Recover/operation
	}

	// バインドの回復
	protected virtual /* ステータス異常を回復する */ void orderOperateRecoverStatus( OrderController.Operate operate, OrderController ctrl )
	{
		// RecoverStatus/operation
	}

	// エフェクト生成(待機時間後に接続)
	protected virtual /* エフェクトを再生する */ void orderOperateEffect( OrderController.Operate operate, OrderController ctrl )
	{
		// Effect/operation
	}

	// エフェクト生成(繰り返し生成)
	protected virtual /* エフェクトを繰り返し再生する */ void orderOperateEffectRepeat( OrderController.Operate operate, OrderController ctrl )
	{
		// EffectRepeat/operation
	}


	// エフェクト生成(赤い画面)
	protected virtual /* エフェクトを弱弱しく再生する */ void orderOperateEffectWeaken( OrderController.Operate operate, OrderController ctrl )
	{
		// EffectWeaken/operation
	}

	// エフェクト生成(軌跡生成開始)
	protected virtual /* 軌跡を再生する */ void orderOperateEffectTrailSetup( OrderController.Operate operate, OrderController ctrl )
	{
		// EffectTrailSetup/operation
	}

	// エフェクト生成(軌跡)
	protected virtual /* 軌跡を再生する */ void orderOperateEffectTrail( OrderController.Operate operate, OrderController ctrl )
	{
		// EffectTrail/operation
	}

	// アンロックしても継続するエフェクトを再生する
	protected virtual /* アンロックしても継続するエフェクトを再生する  */ void orderOperateDisableUnlockEffect( OrderController.Operate operate, OrderController ctrl )
	{
		// DisableUnlockEffect/operation
	}

	// 部位射撃判定
	protected virtual /* 部位射撃判定 */ void orderOperatePartShoot( OrderController.Operate operate, OrderController ctrl )
	{
		// PartShoot/operation
	}

	// 移動(自然移動)
	protected virtual /* 位置に移動する */ void orderOperateMovePosition( OrderController.Operate operate, OrderController ctrl )
	{
		// MovePosition/operation
	}

	// 移動(注視平行移動)
	protected virtual /* 注視に平行移動する */ void orderOperateMoveParallel( OrderController.Operate operate, OrderController ctrl )
	{
		// MoveParallel/operation
	}

	// 移動(注視相対移動)
	protected virtual /* 注視に対して相対位置移動する */ void orderOperateMoveRelative( OrderController.Operate operate, OrderController ctrl )
	{
		// MoveRelative/operation
	}

	// 移動(対称移動)
	protected virtual /* 対称位置に移動する */ void orderOperateMoveSymmetry( OrderController.Operate operate, OrderController ctrl )
	{
		// MoveSymmetry/operation
	}

	// 移動(注視対象移動)
	protected virtual /* 注視対象に自動追従移動する */ void orderOperateMoveTracking( OrderController.Operate operate, OrderController ctrl )
	{
		// MoveTracking/operation
	}

	// 移動(制限移動)
	protected virtual /* 制限領域に移動する */ void orderOperateMoveClampSafeArea( OrderController.Operate operate, OrderController ctrl )
	{
		// MoveClampSafeArea/operation
	}


	// 注視(自動)
	protected virtual /* 注視を自動で決定する */ void orderOperateTargetAuto( OrderController.Operate operate, OrderController ctrl )
	{
		// TargetAuto/operation
	}

	// 注視(生成)
	protected virtual /* 注視を生成UNITで決定する */ void orderOperateTargetSpawn( OrderController.Operate operate, OrderController ctrl )
	{
		// TargetSpawn/operation
	}

	// 注視(オーナー)
	protected virtual /* 注視をオーナー方向で決定する */ void orderOperateTargetOwner( OrderController.Operate operate, OrderController ctrl )
	{
		// TargetOwner/operation
	}

	// 注視(親)
	protected virtual /* 注視を親方向で決定する */ void orderOperateTargetParent( OrderController.Operate operate, OrderController ctrl )
	{
		// TargetParent/operation
	}

	// 注視(手動)
	protected virtual /* 注視を手動で決定する */ void orderOperateTargetManual( OrderController.Operate operate, OrderController ctrl )
	{
		// TargetManual/operation
	}

	// 旋回(直接)
	protected virtual /* 指定角度旋回する */ void orderOperateTurnDirect( OrderController.Operate operate, OrderController ctrl )
	{
		// TurnDirect/operation
	}

	// 旋回(注視対象)
	protected virtual /* 注視対象に向いて旋回する */ void orderOperateTurnTarget( OrderController.Operate operate, OrderController ctrl )
	{
		// TurnTarget/operation
	}

	// 旋回(回転)
	protected virtual /* 指定角度旋回する */ void orderOperateTurnAngles( OrderController.Operate operate, OrderController ctrl )
	{
		// TurnAngles/operation
	}

	// 旋回(方向)
	protected virtual /* 指定ベクトルへ旋回する */ void orderOperateTurnVector( OrderController.Operate operate, OrderController ctrl )
	{
		// TurnVector/operation
	}

	// モーション変更
	protected virtual /* モーションを変更する */ void orderOperateMotion( OrderController.Operate operate, OrderController ctrl )
	{
		// Motion/operation
	}

	// アクション変更
	protected virtual /* アクションを変更する */ void orderOperateAction( OrderController.Operate operate, OrderController ctrl )
	{
		// Action/operation
	}

	// アクション終了
	protected virtual /* アクションを終了する */ void orderOperateActionFinish( OrderController.Operate operate, OrderController ctrl )
	{
		// ActionFinish/operation
	}

	// ロックオン設定
	protected virtual /* ロックオンを有効にする */ void orderOperateEnableLockOn( OrderController.Operate operate, OrderController ctrl )
	{
		// EnableLockOn/operation
	}

	// ロックオン解除
	protected virtual /* ロックオンを無効にする */ void orderOperateDisableLockOn( OrderController.Operate operate, OrderController ctrl )
	{
		// DisableLockOn/operation
	}

	// 掃討
	protected virtual /* ユニットを消滅させる  */ void orderOperateExtermination( OrderController.Operate operate, OrderController ctrl )
	{
		// Extermination/operation
	}

	// コリジョン有効
	protected virtual /* コリジョンを有効にする  */ void orderOperateEnableCollider( OrderController.Operate operate, OrderController ctrl )
	{
		// EnableCollider/operation
	}

	// コリジョントグル
	protected virtual /* コリジョンをOnOffする  */ void orderOperateToggleCollider( OrderController.Operate operate, OrderController ctrl )
	{
		// ToggleCollider/operation
	}

	// モーション無効
	protected virtual /* モーションを無効にする */ void orderOperateDisableMotion( OrderController.Operate operate, OrderController ctrl )
	{
		// DisableMotion/operation
	}

	// ダメージポップアップ表示変更
	protected virtual /* ダメージポップアップ表示のtoggle  */ void orderOperateToggleChangeDamagePopup( OrderController.Operate operate, OrderController ctrl )
	{
		// ToggleChangeDamagePopup/operation
	}

	// リロック無効
	protected virtual /* リロックを無効にする */ void orderOperateDisableRelock( OrderController.Operate operate, OrderController ctrl )
	{
		// DisableRelock/operation
	}

	// 登場演出
	protected virtual /* 登場演出を実行する */ void orderOperateAppear( OrderController.Operate operate, OrderController ctrl )
	{
		// Appear/operation
	}

	// 登場演出(配置)
	protected virtual /* 配置登場演出を実行する */ void orderOperateDissolve( OrderController.Operate operate, OrderController ctrl )
	{
		// Dissolve/operation
	}

	// 散開
	protected virtual /* 散開を実行する  */ void orderOperateBreakdown( OrderController.Operate operate, OrderController ctrl )
	{
		// Breakdown/operation
	}

	// 散開防御
	protected virtual /* 散開防御を実行する  */ void orderOperateBreakdownDefense( OrderController.Operate operate, OrderController ctrl )
	{
		// BreakdownDefense/operation
	}

	// 不可視点滅
	protected virtual /* 不可視点滅を実行する */ void orderOperateInvisibleFlash( OrderController.Operate operate, OrderController ctrl )
	{
		// InvisibleFlash/operation
	}

	// デモ状態
	protected virtual /* デモ状態を設定する */ void orderOperateDemo( OrderController.Operate operate, OrderController ctrl )
	{
		// Demo/operation
	}

	// 弾消去
	protected virtual /* 激突した敵の弾丸を消去する */ void orderOperateEraseBullets( OrderController.Operate operate, OrderController ctrl )
	{
		// EraseBullets/operation
	}

	// 弱点判定有効
	protected virtual /* 弱点を有効にする */ void orderOperateWeakTarget( OrderController.Operate operate, OrderController ctrl )
	{
		// WeakTarget/operation
	}

	// 討伐ゲージ生成
	protected virtual /* 討伐ゲージ生成 */ void orderOperateChanceGauge( OrderController.Operate operate, OrderController ctrl )
	{
		// ChanceGauge/operation
	}

	// 制限ダメージゲージ生成
	protected virtual /* 制限ダメージゲージ生成 */ void orderOperateLimitGauge( OrderController.Operate operate, OrderController ctrl )
	{
		// LimitGauge/operation
	}

	// 演出レベルの終了
	protected virtual /* レベル演出を終了する */ void orderOperateLevelOff( OrderController.Operate operate, OrderController ctrl )
	{
		// LevelOff/operation
	}

	// デフォルトショットの設定
	protected virtual /* デフォルトショットを設定する */ void orderOperateSetDefaultShot( OrderController.Operate operate, OrderController ctrl )
	{
		// SetDefaultShot/operation
	}

	// 発射位置の設定
	protected virtual /* 発射位置を設定する */ void orderOperateSetShotIndexFallback( OrderController.Operate operate, OrderController ctrl )
	{
		// SetShotIndexFallback/operation
	}

	// アサインノードの変更
	protected virtual /* アサインノードを変更する */ void orderOperateSetAttachNodeType( OrderController.Operate operate, OrderController ctrl )
	{
		// SetAttachNodeType/operation
	}

	// 注視のトレースノードの設定
	protected virtual /* 注視のトレースノードを設定する */ void orderOperateSetTargetTraceNode( OrderController.Operate operate, OrderController ctrl )
	{
		// SetTargetTraceNode/operation
	}

	// アクションイベント発行
	protected virtual /* アクションイベント発行 */ void orderOperateSendActionEvent( OrderController.Operate operate, OrderController ctrl )
	{
		// SendActionEvent/operation
	}

	// 任意通知
	protected virtual /* 任意の通知を受け渡す */ void orderOperateAnySignal( OrderController.Operate operate, OrderController ctrl )
	{
		// AnySignal/operation
	}

	// 角度制限
	protected virtual /* 角度制限を変更する */ void orderOperateSetLimitAngle( OrderController.Operate operate, OrderController ctrl )
	{
		// SetLimitAngle/operation
	}

	// スケール変更
	protected virtual /* モデルの大きさを変化させる */ void orderOperateScaleChange( OrderController.Operate operate, OrderController ctrl )
	{
		// ScaleChange/operation
	}

	// SetCameraDistanceScale
	protected virtual /* カメラの距離を一時変更する */ void orderOperateSetCameraDistanceScale( OrderController.Operate operate, OrderController ctrl )
	{
		// SetCameraDistanceScale/operation
	}

	// 注視名の設定
	protected virtual /* 注視名を設定する */ void orderOperateSetLockAlias( OrderController.Operate operate, OrderController ctrl )
	{
		// SetLockAlias/operation
	}

	// ターゲットラインの生成
	protected virtual /* ターゲットラインの生成を行う */ void orderOperateSetTargetLine( OrderController.Operate operate, OrderController ctrl )
	{
		// SetTargetLine/operation
	}

	// デバッグテキスト
	protected virtual /* テキストを表示する */ void orderOperateDebugText( OrderController.Operate operate, OrderController ctrl )
	{
		// DebugText/operation
	}

	// ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ---- ----
	// フィールド
	protected bool			editMode_;

	/// <summary>
	/// The unit whose transform, hit points and round this controller reads.
	/// </summary>
	protected UnitBase		unitBase_;
	/// <summary>
	/// Model anchor whose forward is used by the model-relative target angles; this class reads it
	/// but does not assign it.
	/// </summary>
	protected Transform		unitAnchor_;
	protected UnitLockCtrl	lockCtrl_;

	/// <summary>
	/// Null means no active action; IsActive and IsPlaying test this field.
	/// </summary>
	protected UnitActionData	unitAction_		= null;
	/// <summary>
	/// Compared only in checkOrders to stop iterating after an Invoke has changed the action.
	/// </summary>
	protected int actionSetCount_; // 変更した回数をカウントする
	public bool editShot; // true設定時に、ShotActionData指定を無視する
	public bool editKill; // true設定時に、強制アクション終了処理を行う

	private bool checkFinish_	= false;

	/// <summary>
	/// Seconds since the action was set, reset to 0 by finishAction; checked against FinishTime and
	/// used as each order's start time.
	/// </summary>
	protected float				progressTime_	= 0.0f;
	/// <summary>
	/// progressTime_ wrapped by RepeatTime when that is positive, and otherwise equal to it; every
	/// invoke time window is tested against this value.
	/// </summary>
	protected float				repeatTime_		= 0.0f;

	protected Vector3 lookTarget_ = Vector3.zero;
	protected Vector3 moveTarget_ = Vector3.zero;

	/// <summary>
	/// Movement and euler-angle change between the end of last frame's order stage and the start of
	/// this frame.
	/// </summary>
	protected Vector3 prevMoveVector_ = Vector3.zero;
	protected Vector3 prevTurnAngles_ = Vector3.zero;

	/// <summary>
	/// Unit position and angles captured at the start of each playing frame.
	/// </summary>
	protected Vector3 basePosition_ = Vector3.zero;
	protected Vector3 baseAngles_ = Vector3.zero;

	/// <summary>
	/// Unit position and angles captured after orders ran, before the transform-info update; the
	/// next frame's differences start from these.
	/// </summary>
	protected Vector3 prevPosition_ = Vector3.zero;
	protected Vector3 prevAngles_ = Vector3.zero;

	/// <summary>
	/// Re-entry guard shared by SetAction and finishAction.
	/// </summary>
	private bool isInFinishAction_;


	/// <summary>
	/// Root transform helper updated each playing frame when present, and read by getTransformInfo.
	/// </summary>
	protected TransformInfos transformInfos_;
	/// <summary>
	/// Node helpers keyed by node name hash, filled on demand by getNodeTransformInfo.
	/// </summary>
	private Dictionary<int, TransformInfos> nodeTransformInfos_ = new Dictionary<int, TransformInfos>();
	private List<TransformInfos> nodeTransformInfoUpdateList_ = new List<TransformInfos>();

	/// <summary>
	/// Order buckets indexed by the int value of Check; empty whenever no action is active.
	/// </summary>
	private List<List<OrderController>> orderCtrlLists_ = new List<List<OrderController>>(EnumHelper<Check>.Values.Length);
	/// <summary>
	/// The pool starts with 8 lists and makes new empty lists on demand, so switching actions
	/// reuses lists instead of allocating new ones.
	/// </summary>
	private Container.FlexibleObjectPool<List<OrderController>> orderCtrlListPool_ = new Container.FlexibleObjectPool<List<OrderController>>( 8, null, ( _index ) => { return new List<OrderController>(); });
	/// <summary>
	/// Dispatch table filled once in the constructor and indexed by the int value of
	/// UnitActionType.
	/// </summary>
	protected readonly OperateFunction[ /* typeof(UnitActionType) */ ] operateFunctions_;
	/// <summary>
	/// Two-level map from effect name to node name to holder; destroy stops and clears all of it.
	/// </summary>
	protected Dictionary<string, Dictionary<string, EffectHolder>> manageEffectHolders_ = new Dictionary<string, Dictionary<string, EffectHolder>>();

	// 更新フレーム時間
	protected float				previousTime_	= 0.0f;

	// キャッシュ
	private System.Nullable<float> targetAngle_;
	/// <summary>
	/// Cached 3D angle to the target from the model anchor, empty until first read in a frame.
	/// </summary>
	private System.Nullable<float> targetAngleModel_;
	/// <summary>
	/// Cached yaw values; Infinity means not yet computed this frame.
	/// </summary>
	private float				targetAngleY_ = Mathf.Infinity;
	private float				targetAngleYModel_ = Mathf.Infinity;
	/// <summary>
	/// Cached lock distance; -1 means not yet computed or no lock target.
	/// </summary>
	private float				targetDistance_ = -1.0f;

#region Check
	/// <summary>
	/// Trigger kinds; each value is also the index of its bucket in orderCtrlLists_.
	/// </summary>
	public enum Check {
		Update,	// 更新によるチェック
		Defend,	// 防御されたことによるチェック
		Damage,	// ダメージを受けたことによるチェック
		Defeat,	// 撃破されたことによるチェック
	}

	// 発動条件種別の数
	private const int invokeTypeCount_g							= 37;

	/// <summary>
	/// Keys for order parameters, in groups; numbering restarts in each group, so a key has meaning
	/// only with the accessor for its group. minRound_g and maxRound_g go through
	/// getOrderParamAsInt, and the *Type_g keys used in OrderParamCacheHelper go through
	/// getOrderParamAsEnum.
	/// </summary>
	public static readonly int enableFlag_g						= 1;
	// -------- -------- -------- -------- -------- -------- -------- --------
	public static readonly int updateFlag_g						= 2;
	public static readonly int subjectiveFlag_g					= 3;
	public static readonly int reverceSineFlag_g				= 4;
	public static readonly int firstVectorFlag_g				= 5;
	public static readonly int includeSelfFlag_g				= 6;
	public static readonly int horizontalFlag_g					= 7;
	public static readonly int localTransFlag_g					= 8;
	public static readonly int crueChainFlag_g					= 9;
	public static readonly int attachFlag_g						= 10;
	public static readonly int deviationFlag_g					= 11;
	public static readonly int oneShotFlag_g					= 12;
	public static readonly int sound3DFlag_g					= 13;
	public static readonly int residueFlag_g					= 14;
	public static readonly int excludeSameFlag_g				= 15;
	public static readonly int playEffectFlag_g					= 16;
	public static readonly int recursiveFlag_g					= 17;
	public static readonly int forcePlayFlag_g					= 18;
	public static readonly int initializeFlag_g					= 19;
	public static readonly int additiveFlag_g /* AdditiveEffectFlag */	= 20;
	public static readonly int ratioFlag_g						= 21;		// EligibleLineFlag
	public static readonly int inSightFlag_g					= 22;
	public static readonly int attributeFlag_g					= 23;
	public static readonly int forceVanishFlag_g				= 24;
	public static readonly int ignorePushColliderFlag_g			= 25;

	/// <summary>
	/// Index keys group; spawnCount_g shares the value 1 with keys in other groups.
	/// </summary>
	public static readonly int spawnCount_g /* EffectSpawnCount */		= 1;
	public static readonly int childIndex_g						= 2;
	public static readonly int partsIndex_g						= 3;
	public static readonly int motionIndex_g					= 4;
	public static readonly int commandIndex_g					= 5;
	public static readonly int actionIndex_g					= 6;
	public static readonly int shotIndex_g						= 7;
	/// <summary>
	/// Read by SetAction when it meets a RoundIsolation order; these keys set the round window for
	/// the orders after it.
	/// </summary>
	public static readonly int minRound_g						= 8;
	public static readonly int maxRound_g						= 9;
	public static readonly int targetIndex_g					= 10;
	public static readonly int trailIndex_g						= 11;
	public static readonly int leaveActionIndex_g				= 12;

	/// <summary>
	/// Type keys group; values are read as enums, as OrderParamCacheHelper shows for three of them.
	/// </summary>
	public static readonly int interpolateType_g				= 1;
	public static readonly int targetType_g						= 2;
	public static readonly int motionType_g						= 3;
	public static readonly int vectorReferType_g				= 4;
	public static readonly int exterminationType_g				= 5;
	public static readonly int enemyDestroyType_g				= 6;
	public static readonly int childType_g						= 7;
	public static readonly int demoType_g						= 8;
	public static readonly int lockOnOwnerType_g				= 9;
	public static readonly int invincibleEffectType_g			= 10;
	public static readonly int axisType_g						= 11;
	public static readonly int nodeType_g						= 12;
	public static readonly int anySignalType_g					= 14;

	/// <summary>
	/// Scalar keys group; ignitionScale_g and interpolateScale_g are listed out of numeric order
	/// but the values are distinct.
	/// </summary>
	public static readonly int distance_g /* Distance */		= 1;
	public static readonly int limitAngle_g						= 2;
	public static readonly int spawnAngle_g						= 3;
	public static readonly int interpolation_g					= 4;
	public static readonly int repeatSeconds_g					= 5;
	public static readonly int delaySeconds_g					= 6;
	public static readonly int yawRate_g /* YawAngularVelocity */		= 7;
	public static readonly int speed_g							= 8;
	public static readonly int ratioMoveDistance_g				= 9;
	public static readonly int ratioMoveRotation_g				= 10;
	public static readonly int interpolateScale_g				= 12;
	public static readonly int ignitionScale_g					= 11;
	public static readonly int ratio_g /* EligibleRatio */				= 13;
	public static readonly int randomSeconds_g					= 14;
	public static readonly int hitPoint_g						= 15;
	public static readonly int releaseSeconds_g					= 16;
	public static readonly int playEffectSeconds_g				= 17;

	/// <summary>
	/// Name keys group.
	/// </summary>
	public static readonly int modelName_g						= 1;
	public static readonly int nodeName_g						= 2;
	public static readonly int formName_g						= 3;
	public static readonly int soundName_g						= 4;
	public static readonly int effectName_g						= 5;
	public static readonly int statusName_g /* StatusConditionName */	= 6;
	public static readonly int actionEventName_g				= 8;
	public static readonly int lockonInterestName_g				= 9;

	/// <summary>
	/// Vector keys group.
	/// </summary>
	public static readonly int position_g /* Relative/AbsolutePosition */ = 1;
	public static readonly int angles_g /* Relative/AbsoluteAngles */ = 2;
	public static readonly int beginScale_g						= 3;
	public static readonly int finishScale_g					= 4;
	public static readonly int randomPosition_g					= 5;
	public static readonly int randomAngles_g					= 6;
	public static readonly int limitAngles_g					= 7;

	/// <summary>
	/// These three keys share the value 1 and belong to separate groups.
	/// </summary>
	public static readonly int interpolateCurve_g				= 1;
	public static readonly int normalColor_g					= 1;
	public static readonly int normalGradient_g					= 1;
#endregion

	// 発動条件種別ごとのCheckタイプの割り振り
	private static readonly Dictionary<int, Check> invokeCheckTable_g = new Dictionary<int, Check>() {
		{ 0,  Check.Update },
		{ 1,  Check.Update },
		{ 2,  Check.Update },
		{ 3,  Check.Update },
		{ 4,  Check.Update },
		{ 5,  Check.Update },
		{ 6,  Check.Defend },
		{ 7,  Check.Damage },
		{ 8,  Check.Defeat },
		{ 9,  Check.Update },
		{ 10, Check.Update },
		{ 11, Check.Update },
		{ 12, Check.Update },
		{ 13, Check.Update },
		{ 14, Check.Update },
		{ 15, Check.Update },
		{ 16, Check.Update },
		{ 17, Check.Update },
		{ 18, Check.Update },
		{ 19, Check.Update },
		{ 20, Check.Update },
		{ 21, Check.Update },
		{ 22, Check.Update },
		{ 23, Check.Update },
		{ 24, Check.Update },
		{ 25, Check.Update },
		{ 26, Check.Update },
		{ 27, Check.Update },
		{ 28, Check.Update },
		{ 29, Check.Update },
		{ 30, Check.Update },
		{ 31, Check.Update },
		{ 32, Check.Update },
		{ 33, Check.Update },
		{ 34, Check.Update },
		{ 35, Check.Update },
		{ 36, Check.Update },
	};
	/// <summary>
	/// Filled by the first constructor and shared by all instances; null until then.
	/// </summary>
	private static List<int> invokeCheckList_g = null;

	/// <summary>
	/// Signature for every operate method: the Operate value says whether this call is Invoke,
	/// Update or Finish for the given order.
	/// </summary>
	protected delegate void OperateFunction(OrderController.Operate operate, OrderController ctrl);  // 注文情報処理

	/// <summary>
	/// Passed by value, and carries the check type plus an optional payload object.
	/// </summary>
	public struct CheckParam
	{
		public Check type;
		public System.Object paramObj;

		private T getParamOrNull<T>() where T : class
		{
			return this.paramObj as T;
		}
		/// <summary>
		/// Returns a bullet only for Damage checks; any other check type gets null even if paramObj
		/// holds a bullet.
		/// </summary>
		public BulletBase getBulletOrNull()
		{
			if( type != Check.Damage )
				return null;

			return this.getParamOrNull<BulletBase>();
		}

		/// <summary>
		/// paramObj defaults to null, which is what Update uses.
		/// </summary>
		public static CheckParam create(Check type, System.Object obj = null)
		{
			return new CheckParam(){
				type     = type,
				paramObj = obj,
			};
		}
	}

	/// <summary>
	/// Buffers per-frame position and rotation changes for one transform and applies them in
	/// update(); subclasses choose whether Position and the angles are world or local.
	/// </summary>
	public abstract class TransformInfo
	{
		/// <summary>
		/// Length of the Accel blend in seconds; shared by every instance.
		/// </summary>
		protected static float lerpMoveSec_g = 0.5f;  // 強制書き換え時に反復する時間

		//
		protected Vector3 prevAccelVector_ = Vector3.zero;
		/// <summary>
		/// Accel input; cleared after each blend step, so the blend target is zero from the second
		/// frame on.
		/// </summary>
		protected Vector3 nextAccelVector_ = Vector3.zero;
		protected float   lerpMoveCount_ = 0.0f;

		// 標準
		protected Vector3 nextMoveVector_ = Vector3.zero;
		protected Vector3 nextTurnAngles_ = Vector3.zero;
		public float limitAngle;
		/// <summary>
		/// When set, clampAngle keeps each euler axis within ±limit degrees of the parent's
		/// rotation, plus limitOffsetAngles when that is set.
		/// </summary>
		public Vector3? limitAngles;
		public Vector3? limitOffsetAngles; // これはモデルごとに持ちたいが、memberを持つのがコストの割に合わないので、外部から直に与えるために参照メンバーとする
		/// <summary>
		/// The transform this helper writes to; fixed at construction.
		/// </summary>
		protected Transform transform_;

		protected bool isUpdateMove_;
		protected bool isUpdateTurn_;

		protected TransformInfo( Transform transform ) {
			transform_ = transform;
		}

		public Transform Transform {
			get {
				return transform_;
			}
		}
		/// <summary>
		/// Setting restarts the half-second blend.
		/// </summary>
		public Vector3 Accel {
			set {
				lerpMoveCount_ = 0.0f;
				nextAccelVector_ = value;
			}
			get {
				return nextAccelVector_;
			}
		}
		/// <summary>
		/// Setting queues a one-shot offset that update() adds once and then clears.
		/// </summary>
		public Vector3 Move {
			set {
				isUpdateMove_ = true;
				nextMoveVector_ = value;
			}
			get {
				return nextMoveVector_;
			}
		}
		/// <summary>
		/// Setting queues a turn that the subclass's update() applies once and then clears.
		/// </summary>
		public Vector3 Turn {
			set {
				isUpdateTurn_ = true;
				nextTurnAngles_ = value;
			}
			get {
				return nextTurnAngles_;
			}
		}

		public abstract Vector3 Position { get; set; }
		public abstract Vector3 Angles { get; set; }
		public abstract Quaternion Rotation { get; set; }

		public Vector3 GlobalPosition { get { return transform_.position; } }
		public Vector3 LocalPosition { get { return transform_.localPosition; } }

		public Vector3 GlobalAngles { get { return transform_.eulerAngles; } }
		public Vector3 LocalAngles { get { return transform_.localEulerAngles; } }

		public Quaternion GlobalRotation { get { return transform_.rotation; } }
		public Quaternion LocalRotation { get { return transform_.localRotation; } }

		/// <summary>
		/// Accel blends for lerpMoveSec_g seconds, then Move is applied. Example with frames of 0.1
		/// s and Accel (1,0,0): the unit moves 0.2, 0.12, 0.048, 0.0096, then 0, with no further
		/// blending until Accel is set again.
		/// </summary>
		public virtual void update()
		{
			// ある程度の時間をかけて補間する
			if( lerpMoveCount_ < lerpMoveSec_g )
			{
				// Also counts up from construction, so the first half second blends even if Accel
				// was never set, which adds zero vectors.
				lerpMoveCount_ += Common.AppTime.DeltaTime;
				// 係数計算
				var rt = 1.0f;
				if( lerpMoveSec_g > 0.0f )
					rt = Mathf.Min( 1.0f, lerpMoveCount_ / lerpMoveSec_g );

				// prevAccelVector_ carries the blend between frames; the growing rt pulls it
				// toward the target faster each frame.
				prevAccelVector_ = Vector3.Lerp( prevAccelVector_, nextAccelVector_, rt );
				Position += prevAccelVector_;
				// Clearing here makes Accel a single push whose effect fades, not a constant
				// force.
				nextAccelVector_ = Vector3.zero;
			}

			// 強制移動
			if (isUpdateMove_)
			{
				isUpdateMove_ = false;
				// The move goes through the subclass's Position, so it is in world or local space
				// depending on the subclass.
				Position += nextMoveVector_;
				nextMoveVector_ = Vector3.zero;
			}
		}

		/// <summary>
		/// Rebuilds the rotation from its forward vector with world up, which drops roll, then
		/// clamps each axis around the reference rotation; does nothing unless limitAngles is set.
		/// </summary>
		protected void clampAngle()
		{
			if( ! limitAngles.HasValue ) {
				return;
			}

			var anchor = this.transform_;  // 宣言が違っても中身はtransform_と同値

			Quaternion defaultClamp;
			{
				// The reference is the parent's world rotation, or identity for a root object.
				var parent = anchor.parent;
				if( parent != null ) {
					defaultClamp = parent.rotation;
				} else {
					defaultClamp = Quaternion.identity;
				}
			}

			var globalRotation   = anchor.rotation;
			// Example: reference yaw 90, limit 30, current yaw 150 give 60 after the offset is
			// removed; that is clamped to 30, and 30 plus 90 gives 120.
			var calcRotation     = Quaternion.LookRotation( globalRotation * Vector3.forward, Vector3.up );  // LookRotationで画面内にきれいに収める
			var globalEuler      = calcRotation.eulerAngles;

			var clampRotation    = defaultClamp;
			if( limitOffsetAngles.HasValue )
			{
				// Applied after the parent rotation, so the offset is in the parent's frame.
				clampRotation = clampRotation * Quaternion.Euler( limitOffsetAngles.Value );
			}
			var clampGlobalEuler = clampRotation.eulerAngles;

			{
				globalEuler = clampAngle(globalEuler, limitAngles.Value, clampGlobalEuler);
			}
			// Written as a world rotation even when this helper works in local space.
			globalRotation = Quaternion.Euler( globalEuler );
			anchor.rotation = globalRotation;
 		}

		/// <summary>
		/// For each axis: removes the offset, normalizes the degree value, clamps it to ±limit,
		/// then adds the offset back.
		/// </summary>
		private static Vector3 clampAngle( Vector3 euler, Vector3 limitEuler, Vector3 limitOffsetEuler )
		{
			euler.y = Mathf.Clamp( PMath.Statics.normalizeDegree( euler.y - limitOffsetEuler.y ), - limitEuler.y, limitEuler.y ) + limitOffsetEuler.y;
			euler.x = Mathf.Clamp( PMath.Statics.normalizeDegree( euler.x - limitOffsetEuler.x ), - limitEuler.x, limitEuler.x ) + limitOffsetEuler.x;
			euler.z = Mathf.Clamp( PMath.Statics.normalizeDegree( euler.z - limitOffsetEuler.z ), - limitEuler.z, limitEuler.z ) + limitOffsetEuler.z;

			return euler;
		}
	}

	/// <summary>
	/// Works on local position and rotation, so moves and turns are relative to the parent.
	/// </summary>
	private sealed class LocalTransformInfo : TransformInfo
	{
		public LocalTransformInfo( Transform trans ) : base( trans ) { }

		public override Vector3 Position {
			get {
				return transform_.localPosition;
			}
			set {
				transform_.localPosition = value;
			}
		}
		public override Vector3 Angles {
			get {
				return transform_.localEulerAngles;
			}
			set {
				transform_.localEulerAngles = value;
			}
		}
		public override Quaternion Rotation {
			get {
				return transform_.localRotation;
			}
			set {
				transform_.localRotation = value;
			}
		}
		/// <summary>
		/// Calls base first, so position changes land before the turn is applied.
		/// </summary>
		public override void update()
		{
			base.update();

			// 現在軸に対してかける
			if( isUpdateTurn_ )
			{
				isUpdateTurn_ = false;
				// Multiplying on the right turns about the object's own current axes.
				Rotation = Rotation * Quaternion.Euler(nextTurnAngles_);
				nextTurnAngles_ = Vector3.zero;

				// クランプが入る場合は、クランプ
				this.clampAngle();

				// 強制角度制限
				if(limitAngle > 0) {
					// A positive limitAngle caps local pitch and yaw to ±limitAngle after
					// clampAngles has made them signed; roll is left alone.
					var rot = UnitActionUtility.clampAngles( transform_.localEulerAngles );
					rot.x = Mathf.Clamp( rot.x, -limitAngle, limitAngle );
					rot.y = Mathf.Clamp( rot.y, -limitAngle, limitAngle );
					transform_.localEulerAngles = rot;
				}
			}
		}
	}

	/// <summary>
	/// Works on world position and euler angles.
	/// </summary>
	private sealed class GlobalTransformInfo : TransformInfo
	{
		public GlobalTransformInfo( Transform trans ) : base( trans ) { }

		public override Vector3 Position {
			get {
				return transform_.position;
			}
			set {
				transform_.position = value;
			}
		}
		public override Vector3 Angles {
			get {
				return transform_.eulerAngles;
			}
			set {
				transform_.eulerAngles = value;
			}
		}
		public override Quaternion Rotation {
			get {
				return transform_.rotation;
			}
			set {
				transform_.rotation = value;
			}
		}
		/// <summary>
		/// Uses the same order as the local version: position first, then the turn.
		/// </summary>
		public override void update()
		{
			base.update();

			// ここでやると中途半端に補間計算をするので注意(加速度と同様に補間する)
			if( isUpdateTurn_ )
			{
				isUpdateTurn_ = false;
				// Adds euler degrees in world space rather than composing rotations, which differs
				// from the local version.
				Angles += nextTurnAngles_;
				nextTurnAngles_ = Vector3.zero;

				// クランプが入る場合は、クランプ
				this.clampAngle();

				// 強制角度制限
				if(limitAngle > 0) {
					// Clamps the local euler angles even though this helper's turn was applied in
					// world space.
					var rot = UnitActionUtility.clampAngles( transform_.localEulerAngles );
					rot.x = Mathf.Clamp( rot.x, -limitAngle, limitAngle );
					rot.y = Mathf.Clamp( rot.y, -limitAngle, limitAngle );
					transform_.localEulerAngles = rot;
				}
			}
		}
	}

	/// <summary>
	/// Pairs a world view and a local view of transforms; update() runs only the views that exist.
	/// </summary>
	protected sealed class TransformInfos
	{
		private GlobalTransformInfo global_;
		private LocalTransformInfo local_;
		private Transform node_;

		/// <summary>
		/// Both views are created lazily on this node when first read.
		/// </summary>
		public TransformInfos( Transform node ) {
			node_ = node;
		}
		/// <summary>
		/// The world view targets node and the local view targets anchor, so the two views can move
		/// different transforms.
		/// </summary>
		public TransformInfos( Transform node, Transform anchor ) {
			node_   = node;
			global_ = new GlobalTransformInfo( node );
			local_  = new LocalTransformInfo( anchor );
		}

		/// <summary>
		/// A view that was never created or read is skipped.
		/// </summary>
		public void update() {
			if( global_ != null ) {
				global_.update();
			}
			if( local_ != null ) {
				local_.update();
			}
		}

		/// <summary>
		/// The ??= form creates the view on first access; after that the same instance is returned.
		/// </summary>
		public TransformInfo Local {
			get {
				return local_ ?? ( local_ = new LocalTransformInfo( node_ ) );
			}
		}

		public TransformInfo Global {
			get {
				return global_ ?? ( global_ = new GlobalTransformInfo( node_ ) );
			}
		}
	}

	/// <summary>
	/// Typed reads of the enum parameters kept in an order's cache, each using its own key.
	/// </summary>
	protected static class OrderParamCacheHelper {
		public static UnitActionInvincibleEffectType getInvincibleEffectType( UnitActionOrderParamCache cache )
		{
			return (UnitActionInvincibleEffectType)cache.getOrderParamAsEnum( invincibleEffectType_g );
		}

		public static UnitActionAxisType getAxisType( UnitActionOrderParamCache cache )
		{
			return (UnitActionAxisType)cache.getOrderParamAsEnum( axisType_g );
		}
		public static UnitActionAnySignalType getAnySignalType( UnitActionOrderParamCache cache )
		{
			return (UnitActionAnySignalType)cache.getOrderParamAsEnum( anySignalType_g );
		}
	}

	/// <summary>
	/// Runtime state of one order within the current action; SetAction makes a fresh instance for
	/// each order, so state does not carry over between actions.
	/// </summary>
	protected sealed class OrderController
	{
		/// <summary>
		/// The phase passed to the operate method: Invoke once at start, Update each running frame,
		/// then Finish when the order ends or the action finishes.
		/// </summary>
		public enum Operate
		{
			Invoke,
			Update,
			Finish,
		}

		public OrderController()
		{
		}

		/// <summary>
		/// Ends the current run but keeps playCount, so finishAction can still tell that the order
		/// has run before.
		/// </summary>
		public void reset()
		{
			beganTime = -1.0f;
			count = 0;
			for( int i = 0; i < v3.Length; ++ i ) {
				v3[i] = Vector3.zero;
			}
			f = 0.0f;
		}


		// 設定情報
		public UnitActionOrder  order;

		public OperateFunction  function;
		public UnitActionOrderParamCache  cache;

		/// <summary>
		/// Raised by checkOrders on each start and never reset; finishAction forces an important
		/// order only while it is 0.
		/// </summary>
		public int playCount;

		// 動作情報
		public float beganTime = -1.0f;
		/// <summary>
		/// Scratch counter for operate methods; cleared by reset.
		/// </summary>
		public int count;

		// 保存パラメータ
		public Vector3[] v3		= new Vector3[4];
		/// <summary>
		/// Scratch float for operate methods; cleared along with v3 and count.
		/// </summary>
		public float f;
	}


	/// <summary>
	/// Tracks the effects and sound ids started for one name and node pair so that they can all be
	/// stopped together.
	/// </summary>
	protected sealed class EffectHolder
	{
		// 発動中のエフェクトモデル
		public List<Common.EffectBody> models = new List<Common.EffectBody>();
		/// <summary>
		/// Sound ids that destroy stops with Sound.Player.stopSE.
		/// </summary>
		public List<int> seIds = new List<int>();

		// 発動中のDelayフラグ
		public int delayFlags = 0;

		/// <summary>
		/// Stops each effect that is not null, then each sound; the lists keep their entries
		/// afterwards.
		/// </summary>
		public void destroy() {
			foreach( var e in models ) {
				if (e != null) {
					e.stop();
				}
			}
			// Every stored id is passed on, with no null or validity check here.
			foreach( var e in seIds ) {
				Sound.Player.stopSE( e );
			}
		}
	}
}
