using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Container;

public sealed class EnemyActionCtrl : ActionCtrlBase 
{
	private EnemyBase enemyBase_;
	private int prevChildAliveFlags_;
	private int prevChildAliveCount_;
	private int nextChildAliveFlags_;
	private int nextChildAliveCount_;
	private int nextCruesAliveCount_;
	private readonly List<WeakenEffect> weakenEffects_ = new List<WeakenEffect>();

	// ---------------------------------------------
	public EnemyActionCtrl(EnemyBase enemyBase, UnitActionData enemyAction, bool editMode=false) : base(enemyBase.GetComponent<UnitBase>(), enemyAction, editMode)
	{
		enemyBase_ = enemyBase;
		this.unitAnchor_ = enemyBase.Anchor;
		this.prewarmFirstAction(enemyAction);
		this.transformInfos_ = new TransformInfos(this.enemyBase_.transform, this.unitAnchor_);
	}

	public override void prewarmFirstAction(UnitActionData enemyAction)
	{
		if(enemyAction == null) return;
		using(var container = TemporaryListPool.alloc<UnitActionOrder>()){
			var orderList = container.List;
			enemyAction.getSortedOrders(orderList);
			foreach(var order in orderList)
			{
				if(!order.Enabled) continue;
				if(order.Invoke != UnitActionInvokeType.Time) continue;
				if( 0<order.invokeTime ) continue;
				
				switch(order.Type)
				{
				case UnitActionType.EnableLockOn:
				case UnitActionType.DisableLockOn:
				{
					var cache = new UnitActionOrderParamCache(order);
					var enable = order.Type==UnitActionType.EnableLockOn;
					var flag = enable && cache.getOrderParamAsBool(ActionCtrlBase.enableFlag_g);
					var index = cache.getOrderParamAsInt(UnitActionOrderParamKey.ChildIndex);
					var type = (UnitActionPartType)cache.getOrderParamAsEnum(UnitActionOrderParamKey.ChildType);
					orderUnitCallback(index, type, UniRx.Tuple.Create(flag), setEnableLockFunc_g_);
				}
					break;
				case UnitActionType.EnableCollider:
				case UnitActionType.ToggleCollider:
				{
					var cache      = new UnitActionOrderParamCache(order);
					var flag       = order.Type==UnitActionType.ToggleCollider && cache.getOrderParamAsBool(UnitActionOrderParamKey.EnableFlag);
					var nodeId     = cache.getOrderParamAsString(UnitActionOrderParamKey.NodeName);
					var ignorePush = cache.getOrderParamAsBool(UnitActionOrderParamKey.IgnorePushColliderFlag);
					var ignoreChild= cache.getOrderParamAsBool(UnitActionOrderParamKey.IgnoreChildFlag);
					var useProxy   = order.Type==UnitActionType.ToggleCollider;
					if(useProxy)
					{
						var index = cache.getOrderParamAsInt(UnitActionOrderParamKey.ChildIndex);
						var type  = (UnitActionPartType)cache.getOrderParamAsEnum(UnitActionOrderParamKey.ChildType);
						var prm   = UniRx.Tuple.Create(nodeId, flag, ignorePush, ignoreChild);
						orderUnitCallback(index, type, prm, 
							(_unit, _prm)=> setColliderEnabled(_prm.Item1, _unit.transform, _prm.Item2, _prm.Item3, _prm.Item4)
							);
					}else{
						setColliderEnabled(nodeId, enemyBase_.transform, flag, ignorePush, ignoreChild);
					}
				}
					break;
				case UnitActionType.Invinsible:
				case UnitActionType.ToggleInvinsible:
				{
					var cache        = new UnitActionOrderParamCache(order);
					var flag         = order.Type!=UnitActionType.ToggleInvinsible || cache.getOrderParamAsBool(UnitActionOrderParamKey.EnableFlag);
					var effectType   = OrderParamCacheHelper.getInvincibleEffectType(cache);
					var index        = cache.getOrderParamAsInt(UnitActionOrderParamKey.ChildIndex);
					var type         = (UnitActionPartType)cache.getOrderParamAsEnum(UnitActionOrderParamKey.ChildType);
					var p = UniRx.Tuple.Create(this, effectType, flag);
					orderUnitCallback(index, type, p, invincibleSetFunc_g);
				}
					break;
				}
			}
		}
	}

	// ---------------------------------------------
	// ゲームでUpdate関数毎に呼ばれる
	public override void Update()
	{
		// 子の生存チェック
		this.prevChildAliveFlags_ = this.nextChildAliveFlags_;
		this.prevChildAliveCount_ = this.nextChildAliveCount_;
		var childUnits = this.enemyBase_.childUnits;
		this.nextChildAliveCount_ = 0;
		this.nextChildAliveFlags_ = 0;
		for( var index=0; index<childUnits.Count; ++index ) {
			if (childUnits[index].isAlive) {
				this.nextChildAliveCount_ ++;
				this.nextChildAliveFlags_ |= (1<<index);
			}
		}

		// 弱点先生成
		foreach( var effect in this.weakenEffects_ ) {
			if (this.unitBase_.getHitPointRatio() < effect.ratio) {
				var name = effect.name;
				var node = effect.node;
				var interval = effect.repeat;
				var second = effect.second;
				var count = Mathf.FloorToInt(second / interval);
				if (effect.count < count) {
					var ofsPos = effect.offset + UnitActionUtility.random( effect.offsetRandom );
					var ofsAng = UnityEngine.Random.rotation.eulerAngles;
					var root = Util.FindChildTransOrParent(enemyBase_.transform, node);
					createEffect( name, root, ofsPos, ofsAng, effect.scale, effect.attach, false, true );
					effect.second -= effect.repeatRandom * UnityEngine.Random.value;
					effect.count++;
				}
				effect.second += Common.AppTime.DeltaTime;
			}
		}
		
		// ワイヤートレース
		foreach (var i in this.targetTraceNodes_)
		{
			this.updateTargetTraceNode(i.Value);
		}
		
		// 兵の生存チェック
		{
			var crueUnits = this.enemyBase_.CrueUnits;
			this.nextCruesAliveCount_ = 0;
			for( var index=0; index<crueUnits.Count; ++index ) {
				if (crueUnits[index] != null && crueUnits[index].isAlive) {
					this.nextCruesAliveCount_ ++;
				}
			}
		}

		base.Update();
	}

	// ---------------------------------------------
	// 無限反復を防ぐための条件
	private delegate bool CheckOrderDelegate(EnemyActionCtrl ctrl, OrderController orderCtrl, CheckParam checkParam);
	private static readonly Dictionary<int, CheckOrderDelegate> checkOrderFuncDict_g = new Dictionary<int, CheckOrderDelegate>()
	{
		{(int)UnitActionInvokeType.LiveShipUnder, 
			(ctrl, orderCtrl, _checkParam)=>
			{
				UnitBase ship = ctrl.enemyBase_.ShipUnit;
				if(ship==null) return true;
				float hpr = orderCtrl.order.InvokeParams[0];
				if(ship.getHitPoint() <= hpr) return true;
				return false;
			}
		},
	};

	protected override bool checkOrderMain(OrderController orderCtrl, CheckParam checkParam)
	{
		// 静的なテーブル
		CheckOrderDelegate func = null;
		if(EnemyActionCtrl.checkOrderFuncDict_g.TryGetValue( (int)orderCtrl.cache.Invoke, out func ))
			return func.Invoke( this, orderCtrl, checkParam );
		
		// 固有な特殊ケース
		switch(orderCtrl.cache.Invoke)
		{
		case UnitActionInvokeType.DeadChild:
		{
			var curAliveCount = this.nextChildAliveCount_;
			var prevAliveCount = this.prevChildAliveCount_;
			if( curAliveCount != prevAliveCount ) {
				var childIndex = Mathf.FloorToInt( orderCtrl.order.InvokeParams[0] );
				if( childIndex < 0 ){
					return (this.prevChildAliveFlags_ | this.nextChildAliveFlags_) != this.nextChildAliveFlags_;
				}else if( childIndex < enemyBase_.childUnits.Count ){
					return !UnitActionUtility.checkAlive(enemyBase_.childUnits[childIndex]);
				}
			} 
			break;
		}
		case UnitActionInvokeType.LiveChildUnder:
			return nextChildAliveCount_ <= orderCtrl.order.InvokeParams[0];
		case UnitActionInvokeType.LiveCruesUnder:
			return nextCruesAliveCount_ <= orderCtrl.order.InvokeParams[0];
		case UnitActionInvokeType.InnerCamera:
		{
			bool? result = this.unitBase_?.HasInnerCameraTarget;
			var hit = result.HasValue && result.Value;
			return hit == (orderCtrl.order.InvokeParams[0] == 1f);
		}
		case UnitActionInvokeType.LockedOn:
		{
			var um = UnitManager.Instance;
			int playerCount = um.getPlayerListCount();
			var ownTargets = this.unitBase_.getTargetBase();
			for (int i = 0; i < playerCount; ++i) {
				var player = um.getPlayer(i);
				if (ownTargets.Contains( player.LockCtrl?.getLockTarget() )) {
					return true;
				}
			}
			break;
		}
		case UnitActionInvokeType.ChildLifeRange:
		{
			var childIdx = Mathf.FloorToInt( orderCtrl.order.InvokeParams[0] );
			var minHPR = orderCtrl.order.InvokeParams[1];
			var maxHPR = orderCtrl.order.InvokeParams[2];
			if (maxHPR < 0f) {
				maxHPR = float.MaxValue;
			}

			// ラッパ関数
			bool usePercent = 0f != orderCtrl.order.InvokeParams[3];
			Func<UnitBase, float> hpFunc = usePercent 
				?	unitBase=> unitBase.getHitPointRatio()*100f
				:	unitBase=> unitBase.getHitPoint()
				;
			
			if( childIdx < 0 ){
				foreach( var unitBase in this.enemyBase_.childUnits ) {
					if (UnitActionUtility.checkAlive(unitBase)) {
						var hp = hpFunc(unitBase);
						if (minHPR <= hp && hp < maxHPR) {
							return true;
						}
					}
				}
			}else if( childIdx < enemyBase_.childUnits.Count ){
				var unitBase = enemyBase_.childUnits[childIdx];
				if (UnitActionUtility.checkAlive(unitBase)) {
					var hp = hpFunc(unitBase);
					if (minHPR <= hp && hp < maxHPR) {
						return true;
					}
				}
			}
			return false;
		}
		case UnitActionInvokeType.ChildLifeUnder:
		{
			var childIdx = Mathf.FloorToInt( orderCtrl.order.InvokeParams[0] );
			var hp = Mathf.FloorToInt( orderCtrl.order.InvokeParams[1] );
			if( childIdx < 0 ){
				foreach( var unitBase in this.enemyBase_.childUnits ) {
					if (UnitActionUtility.checkAlive(unitBase)) {
						if (unitBase.getHitPoint() <= hp) {
							return true;
						}
					} else {
						return true;
					}
				}
			}else if( childIdx < enemyBase_.childUnits.Count ){
				var unitBase = enemyBase_.childUnits[childIdx];
				if (UnitActionUtility.checkAlive(unitBase)) {
					if (unitBase.getHitPoint() <= hp) {
						return true;
					}
				} else {
					return true;
				}
			}
			break;
		}
		case UnitActionInvokeType.ChildLifeAbove:
		{
			var childIdx = Mathf.FloorToInt( orderCtrl.order.InvokeParams[0] );
			var hp = Mathf.FloorToInt( orderCtrl.order.InvokeParams[1] );
			if( childIdx < 0 ){
				foreach( var unitBase in this.enemyBase_.childUnits ) {
					if (UnitActionUtility.checkAlive(unitBase) && unitBase.getHitPoint() >= hp) {
						return true;
					}
				}
			}else if( childIdx < enemyBase_.childUnits.Count ){
				var unitBase = enemyBase_.childUnits[childIdx];
				if (UnitActionUtility.checkAlive(unitBase)) {
					if (unitBase.getHitPoint() >= hp) {
						return true;
					}
				}
			}
			break;
		}
		default:
			return base.checkOrderMain( orderCtrl, checkParam );
		}
		return false;
	}

	// ---------------------------------------------
	protected override void finishAction()
	{
		if(this.unitAction_ != null && !this.unitAction_.motionKeep)
		{
			this.enemyBase_.RequestCommonMotion();
		}
		base.finishAction();

		// パーツの場合は、アンカーのトランスフォームを元に戻す
		if(this.unitAnchor_!=null && this.enemyBase_.parentUnit == null)
		{
			Vector3 pos = this.unitAnchor_.position;
			Quaternion rot = this.unitAnchor_.rotation;
			this.unitBase_.transform.SetPositionAndRotation(pos, rot);
			this.unitAnchor_.localPosition = Vector3.zero;
			this.unitAnchor_.localRotation = Quaternion.identity;
		}
	}

	// ---------------------------------------------
	// ロックオン：捕捉センサー（対象選択の可否）を設定
	protected override void orderOperateLockOnSet(OrderController.Operate operate, OrderController orderCtrl)
	{
		var progressTime = this.progressTime_ - orderCtrl.beganTime;
		bool isUpdate = false;
		switch(operate)
		{
		case OrderController.Operate.Invoke:
			isUpdate = true;
			orderCtrl.f = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
			break;
		case OrderController.Operate.Update:
			if(orderCtrl.f<=0f) break;
			if(progressTime > orderCtrl.f)
			{
				orderCtrl.f += orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
				isUpdate = true;
			}
			break;
		case OrderController.Operate.Finish:
			break;
		}
		if(isUpdate)
		{
			if(hasLockCtrlChangePermission() == false)
				return;
			
			var interestName = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.lockonInterestName_g);
			if(string.IsNullOrEmpty(interestName) == false)
			{
				var interest = UnitManager.Instance.InterestService.getOrDefaultWithError(interestName);
				lockCtrl_.LockonInterest = interest;
			}
			lockCtrl_.reset();
		}
	}

	// ---------------------------------------------
	// ロックオン：の誘導の有無を設定
	protected override void orderOperateLockOnPropagation(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;
		var value = this.unitBase_.LockCtrl.getLockTargetId();
		this.orderUnitCallback(orderCtrl, value, lockTargetSetFunc_g_); 
	}
	
	private static readonly Action<UnitBase, string> lockTargetSetFunc_g_ = (_unitBase, _prm)=>
	{
		_unitBase.LockCtrl.setLockTarget(_prm);
	};

	// ---------------------------------------------
	// 狙い：ターゲットの自動設定
	protected override void orderOperateTargetAuto(OrderController.Operate operate, OrderController orderCtrl)
	{
		var progressTime = this.progressTime_ - orderCtrl.beganTime;
		bool isUpdate = false;
		switch(operate)
		{
		case OrderController.Operate.Invoke:
			isUpdate = true;
			orderCtrl.f = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
			if(orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.updateFlag_g))
			{
				if(hasLockCtrlChangePermission() == false)
					break;
				
				lockCtrl_.reset();
			}
			break;
		case OrderController.Operate.Update:
			if(progressTime > orderCtrl.f)
			{
				orderCtrl.f += orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
				isUpdate = true;
			}
			break;
		case OrderController.Operate.Finish:
			break;
		}
		if(isUpdate)
		{
			this.setTargetPosition(orderCtrl, this.enemyBase_.LastTargetPosition);
		}
	}

	// ---------------------------------------------
	// 狙い：ターゲットの出現時の座標
	protected override void orderOperateTargetSpawn(OrderController.Operate operate, OrderController orderCtrl)
	{
		this.setTargetPosition(orderCtrl, this.enemyBase_.SpawnPosition);
	}

	// ---------------------------------------------
	// 狙い：ターゲットを束ねているユニットパーツの現在座標
	protected override void orderOperateTargetOwner(OrderController.Operate operate, OrderController orderCtrl)
	{
		var progressTime = this.progressTime_ - orderCtrl.beganTime;
		bool isUpdate = false;
		switch(operate)
		{
		case OrderController.Operate.Invoke:
			isUpdate = true;
			orderCtrl.f = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
			break;
		case OrderController.Operate.Update:
			if(progressTime > orderCtrl.f)
			{
				orderCtrl.f += orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
				isUpdate = true;
			}
			break;
		case OrderController.Operate.Finish:
			break;
		}
		if(isUpdate)
		{
			var pos = this.enemyBase_.SpawnPosition;
			var ownerUnit = this.enemyBase_.GetOwnerUnit();
			if(ownerUnit != null)
			{
				pos = ownerUnit.transform.position;
			}
			this.setTargetPosition(orderCtrl, pos);
		}
	}

	// ---------------------------------------------
	// 狙い：ターゲットを束ねている船の現在座標
	protected override void orderOperateTargetParent(OrderController.Operate operate, OrderController orderCtrl)
	{
		var progressTime = this.progressTime_ - orderCtrl.beganTime;
		bool isUpdate = false;
		switch(operate)
		{
		case OrderController.Operate.Invoke:
			isUpdate = true;
			orderCtrl.f = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
			break;
		case OrderController.Operate.Update:
			if(progressTime > orderCtrl.f)
			{
				orderCtrl.f += orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
				isUpdate = true;
			}
			break;
		case OrderController.Operate.Finish:
			break;
		}
		if(isUpdate)
		{
			var pos = this.enemyBase_.SpawnPosition;
			var shipUnit = this.enemyBase_.ShipUnit;
			if(shipUnit != null)
			{
				pos = shipUnit.transform.position;
			}
			this.setTargetPosition(orderCtrl, pos);
		}
	}

	// ---------------------------------------------
	// 狙い：ターゲットをロックオンパーツの現在座標
	protected override void orderOperateTargetManual(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;
		this.setTargetPosition(orderCtrl, orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g));
	}

	// ---------------------------------------------
	private void setTargetPosition(OrderController orderCtrl, Vector3 pos)
	{
		var target = (UnitActionTargetType)orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.targetType_g);
		switch(target)
		{
		case UnitActionTargetType.Both:
			this.lookTarget_ = this.moveTarget_ = pos;
			break;
		case UnitActionTargetType.Lock:
			this.lookTarget_ = pos;
			break;
		case UnitActionTargetType.Move:
			this.moveTarget_ = pos;
			break;
		}
	}

	// ---------------------------------------------
	// 移動：指定座標の範囲近似移動
	protected override void orderOperateMoveClampSafeArea(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Finish) /* 終了というなの何もしない「DELETE」 */ {
			return;
		}

		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, false);
		var transInfo = this.getTransformInfo(orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.localTransFlag_g));
		var prm = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g);
		var prevPosition = transInfo.Position;
		var nextPosition = prevPosition;
		
		// Y
		var movableHeight = Mathf.Max( 0, UnitManager.Instance.MovableHeight + prm.y );
		var absHeight = movableHeight * movableHeight;
		var curHeight = prevPosition.y * prevPosition.y;
		if( absHeight <= curHeight ) {
			var nextHeight = Mathf.Sign(prevPosition.y) * movableHeight;
			nextPosition.y = nextHeight;
		}

		// XZ
		var prevPosition2 = new Vector3(prevPosition.x, 0f, prevPosition.z);
		var movableRadius = Mathf.Max( 0, UnitManager.Instance.EnemyMovableRadius + prm.z );
		var absRadius = movableRadius * movableRadius;
		var curRadius = prevPosition2.sqrMagnitude;
		if(absRadius <= curRadius ) {
			var nextPosition2 = prevPosition2.normalized * movableRadius;
			nextPosition.x = nextPosition2.x;
			nextPosition.z = nextPosition2.z;
		}

		if( prevPosition != nextPosition ) {
			var nextValue = nextPosition - prevPosition;
			if(UnitActionUtility.isEnable(ref nextValue))
			{
				var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
				switch(interpolateType)
				{
				case UnitActionInterpolateType.Speed:
					transInfo.Accel += nextValue * Mathf.Min(1.0f, orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g) * inplRate * Common.AppTime.DeltaTime / nextValue.magnitude);
					break;
				case UnitActionInterpolateType.Coeff:
					transInfo.Move += nextValue * interpolation;
					break;
				default:
					if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
					var progress = advanceRate( orderCtrl.f, inplRate );
					transInfo.Move += nextValue * progress;
					break;
				}
			}
		}
		orderCtrl.f = inplRate;
	}

	// ---------------------------------------------
	// 移動：指定座標と出現時の座標から近似移動
	protected override void orderOperateMovePosition(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Finish) /* 終了というなの何もしない「DELETE」 */ {
			return;
		}

		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, false);
		var node = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
		var isLocal = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.localTransFlag_g);
		var transInfo = !string.IsNullOrEmpty(node) ? this.getNodeTransformInfo(node, isLocal) : this.getTransformInfo(isLocal);
		if( transInfo == null ) {
			return;
		}
		var rawValue = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g) - transInfo.Position;
		var axisType = OrderParamCacheHelper.getAxisType(orderCtrl.cache);
		axisType = UnitActionAxisTypeHelper.convertForMovePosition(axisType);
		UnitActionAxisTypeHelper.apply( axisType, ref rawValue );
		
		if(UnitActionUtility.isEnable(ref rawValue))
		{
			var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
			switch(interpolateType)
			{
			case UnitActionInterpolateType.Speed:
				transInfo.Accel += rawValue * Mathf.Min(1.0f, orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g) * inplRate * Common.AppTime.DeltaTime / rawValue.magnitude);
				break;
			case UnitActionInterpolateType.Coeff:
				transInfo.Move += rawValue * interpolation;
				break;
			case UnitActionInterpolateType.Liner:
				{
					var progress = advanceRate( orderCtrl.f, inplRate );
					transInfo.Move += rawValue * progress;
				}
				break;
			case UnitActionInterpolateType.Lerp:
				{
					inplRate = rateToSine90(Mathf.Min(1, inplRate), orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
					var progress = advanceRate( orderCtrl.f, inplRate );
					transInfo.Move += rawValue * progress;
				}
				break;
			case UnitActionInterpolateType.Smooth:
				{
					inplRate = smoothStep(Mathf.Min(1, inplRate));
					var progress = advanceRate( orderCtrl.f, inplRate );
					transInfo.Move += rawValue * progress;
				}
				break;
			default:
				if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
				{
					var progress = advanceRate( orderCtrl.f, inplRate );
					transInfo.Move += rawValue * progress;
				}
				break;
			}
		}
		orderCtrl.f = inplRate;
	}

	// ---------------------------------------------
	// 移動：軸ベクトルに対しての近似移動
	protected override void orderOperateMoveParallel(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Finish) /* 終了というなの何もしない「DELETE」 */ {
			return;
		}

		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, false);
		
		var isLocal = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.localTransFlag_g);
		var isSubjective = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.subjectiveFlag_g);
		var transInfo = this.getTransformInfo(isLocal);
		var value = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g);
		if( isLocal == false ) {
			if(isSubjective){
				value = this.getTransformInfo(true).Transform.rotation * value;
			}else{
				var radY = this.baseAngles_.y * Mathf.Deg2Rad;
				var tmp = value;
				value.z = tmp.z*Mathf.Cos(radY) - tmp.x*Mathf.Sin(radY);
				value.x = tmp.z*Mathf.Sin(radY) + tmp.x*Mathf.Cos(radY);
			}
		}
		var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
		switch(interpolateType)
		{
		case UnitActionInterpolateType.Speed:
			transInfo.Accel += value * Mathf.Min(1.0f ,inplRate ) * Common.AppTime.DeltaTime;
			break;
		case UnitActionInterpolateType.Liner:
			inplRate = Mathf.Min(1.0f, inplRate);
			transInfo.Move += value * (inplRate - orderCtrl.f);
			break;
		case UnitActionInterpolateType.Lerp:
			inplRate = Mathf.Min(1.0f, inplRate);
			inplRate = rateToSine90(inplRate, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
			transInfo.Move += value * (inplRate - orderCtrl.f);
			break;
		case UnitActionInterpolateType.Round:
			inplRate = Mathf.Abs(Mathf.Sin(Mathf.PI * inplRate));
			transInfo.Move += value * (inplRate - orderCtrl.f);
			break;
		case UnitActionInterpolateType.Loop:
			inplRate = Mathf.Sin(Mathf.PI * inplRate);
			transInfo.Move += value * (inplRate - orderCtrl.f);
			break;
		case UnitActionInterpolateType.Smooth:
			inplRate = smoothStep(Mathf.Min(1, inplRate));
			transInfo.Move += value * (inplRate - orderCtrl.f);
			break;
		default:
			if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
			transInfo.Move += value * (inplRate - orderCtrl.f);
			break;
		}
		orderCtrl.f = inplRate;
	}

	// ---------------------------------------------
	// 移動：指定座標から近似移動
	protected override void orderOperateMoveRelative(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Finish) /* 終了というなの何もしない「DELETE」 */ {
			return;
		}

		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, true);
		var advRate = orderCtrl.f>=1.0f ? 0 : inplRate-orderCtrl.f;

		var vs = orderCtrl.v3;
		var transInfo = this.getTransformInfo(false);
		var targetPosition = this.basePosition_+transInfo.Move;
		var up = new Vector3(0, 1, 0);
		var dir = new Vector3(0, 0, 1);
		var isSubjective = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.subjectiveFlag_g);

		var vectorRefType = orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.vectorReferType_g);
		switch(vectorRefType)
		{
		case 0:
			if(this.enemyBase_.LastTarget != null)
			{
				var unitBase = this.enemyBase_.LastTarget.getUnitBase();
				dir = unitBase.transform.forward;
				if(isSubjective)
					up  = unitBase.transform.up;
			}
			break;

		case 1:
			dir = this.enemyBase_.transform.forward;
			if(isSubjective)
				up  = this.enemyBase_.transform.up;
			break;

		case 2:
			dir = lookTarget_ - targetPosition;
			break;

		case 5:
			dir = targetPosition - lookTarget_;
			break;

		case 3:
			dir = lookTarget_ - this.enemyBase_.ReferenceNode.parent.position;
			break;

		case 4:
			if(this.enemyBase_.ShipUnit != null)
			{
				dir = this.enemyBase_.ShipUnit.transform.forward;
				if(isSubjective)
					up = this.enemyBase_.ShipUnit.transform.up;
			}
			break;
		}
		if( isSubjective == false ) {
			dir.y = 0.0f;
		}

		var dirVec = new Vector3(0,0,0);
		if(UnitActionUtility.isEnable(ref dir))
		{
			var dirM = Quaternion.LookRotation(dir, up);
			dirVec = dirM * orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g);
		}
	
		var firstVectorFlag = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.firstVectorFlag_g);
		//最初の目標地点だけ更新する
		if( operate == OrderController.Operate.Invoke || firstVectorFlag == false){
			vs[0] = moveTarget_ + dirVec;
			vs[1] = targetPosition;
		}
		
		var nextValue = vs[0] - vs[1];
		var axisType = OrderParamCacheHelper.getAxisType(orderCtrl.cache);
		axisType = UnitActionAxisTypeHelper.convertForMoveRelative( axisType, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.horizontalFlag_g));
		UnitActionAxisTypeHelper.apply( axisType, ref nextValue );
		var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
		switch(interpolateType)
		{
		case UnitActionInterpolateType.Speed:
			var magnitude = nextValue.magnitude;
			if( magnitude > float.Epsilon )
			{
				transInfo.Accel += nextValue * Mathf.Min(1.0f, orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g) * inplRate * Common.AppTime.DeltaTime / magnitude);
			}
			break;
		case UnitActionInterpolateType.Coeff:
			transInfo.Move += nextValue * Mathf.Min(1.0f , interpolation * Common.AppTime.DeltaRatio );
			break;
		case UnitActionInterpolateType.Liner:
			if(!firstVectorFlag)
				advRate = advanceRate( orderCtrl.f, inplRate );
			transInfo.Move += nextValue * advRate;
			break;
		case UnitActionInterpolateType.Lerp:
			inplRate = rateToSine90(inplRate, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
			advRate = orderCtrl.f>=1.0f ? 0 : inplRate-orderCtrl.f;
			if(!firstVectorFlag)
				advRate = advanceRate( orderCtrl.f, inplRate );
			transInfo.Move += nextValue * advRate;
			break;
		case UnitActionInterpolateType.Smooth:
			inplRate = smoothStep(inplRate);
			advRate = orderCtrl.f>=1.0f ? 0 : inplRate-orderCtrl.f;
			if(!firstVectorFlag)
				advRate = advanceRate( orderCtrl.f, inplRate );
			transInfo.Move += nextValue * advRate;
			break;
		default:
			if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
			advRate = orderCtrl.f>=1.0f ? 0 : inplRate-orderCtrl.f;
			if(!firstVectorFlag)
				advRate = advanceRate( orderCtrl.f, inplRate );
			transInfo.Move += nextValue * advRate;
			break;
		}
		orderCtrl.f = inplRate;
	}

	// ---------------------------------------------
	// 移動：指定座標から軸対象の近似移動
	protected override void orderOperateMoveSymmetry(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Finish) /* 終了というなの何もしない「DELETE」 */ {
			return;
		}

		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, true);
		var advRate = orderCtrl.f>=1.0f ? 0 : inplRate-orderCtrl.f;

		var vs = orderCtrl.v3;
		var transInfo = this.getTransformInfo(false);
		var firstVectorFlag = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.firstVectorFlag_g);
		//最初の目標地点だけ更新する
		if( operate == OrderController.Operate.Invoke || firstVectorFlag == false){
			float p;
			float v;
			vs[0] = moveTarget_;
			vs[1] = basePosition_;
			//補正: 回転
			p = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ratioMoveRotation_g);
			if(p != 0.0f)
			{
				vs[0] += Quaternion.Euler(Vector3.up * p) * (vs[1] - moveTarget_);
			}
			//補正：距離
			v = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ratioMoveDistance_g);
			if(v != 0.0f)
			{
				vs[0] += (moveTarget_ - vs[1]) * v;
			}
		}

		var nextValue = vs[0] - vs[1];
		var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
		switch(interpolateType)
		{
		case UnitActionInterpolateType.Speed:
			var magnitude = nextValue.magnitude;
			if( magnitude > float.Epsilon )
			{
				transInfo.Accel += nextValue * Mathf.Min(1.0f, orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g) * inplRate * Common.AppTime.DeltaTime / magnitude);
			}
			break;
		case UnitActionInterpolateType.Coeff:
			transInfo.Move += nextValue * Mathf.Min(1.0f , interpolation * Common.AppTime.DeltaRatio );
			break;
		case UnitActionInterpolateType.Liner:
			if(!firstVectorFlag)
				advRate = advanceRate( orderCtrl.f, inplRate );
			transInfo.Move += nextValue * advRate;
			break;
		case UnitActionInterpolateType.Lerp:
			inplRate = rateToSine90(inplRate, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
			advRate = orderCtrl.f>=1.0f ? 0 : inplRate-orderCtrl.f;
			if(!firstVectorFlag)
				advRate = advanceRate( orderCtrl.f, inplRate );
			transInfo.Move += nextValue * advRate;
			break;
		case UnitActionInterpolateType.Smooth:
			inplRate = smoothStep(inplRate);
			advRate = orderCtrl.f>=1.0f ? 0 : inplRate-orderCtrl.f;
			if(!firstVectorFlag)
				advRate = advanceRate( orderCtrl.f, inplRate );
			transInfo.Move += nextValue * advRate;
			break;
		default:
			if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
			advRate = orderCtrl.f>=1.0f ? 0 : inplRate-orderCtrl.f;
			if(!firstVectorFlag)
				advRate = advanceRate( orderCtrl.f, inplRate );
			transInfo.Move += nextValue * advRate;
			break;
		}
		orderCtrl.f = inplRate;
	}

	// ---------------------------------------------
	// 移動：追跡
	protected override void orderOperateMoveTracking(OrderController.Operate operate, OrderController orderCtrl)
	{
		if( operate == OrderController.Operate.Finish )
			return;
		if( this.enemyBase_.ShipUnit != null )
		{
			var vs = orderCtrl.v3;
			var shipUnit = this.enemyBase_.ShipUnit;
			
			var node = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
			Transform anchor = shipUnit.transform;
			Transform parent = shipUnit.EnemyBase.Anchor;
			GameObject nodeObj;
			if(!string.IsNullOrEmpty(node))
			{
				nodeObj = Util.FindChildObjectRecursive(shipUnit.transform, node);
				if(nodeObj!=null)
				{
					anchor = nodeObj.transform;
					parent = nodeObj.transform;
				}
			}
			var distance = Vector3.Distance(vs[2], anchor.position);

			var position = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g);
			var skipCrue = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.crueChainFlag_g);

			float progressTime;
			float interpolation;
			float inplRate;
			inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, true);

			float rate = 0.0f;
			switch (operate)
			{
			case OrderController.Operate.Invoke:
				vs[0] = vs[1] = UnitActionUtility.clampAngles(parent.eulerAngles);
				vs[2] = anchor.position;
				if (orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.initializeFlag_g))
				{
					rate = 1.0f;
				}
				break;

			case OrderController.Operate.Update:
				if (skipCrue)
				{
					if (distance > Mathf.Abs(position.z))
					{
						vs[2] = anchor.position;
						vs[1] = vs[0];
						vs[0] = UnitActionUtility.clampAngles(parent.eulerAngles);
					}
				}
				else
				{
					vs[0] = UnitActionUtility.clampAngles(parent.eulerAngles);
				}

				var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
				switch(interpolateType)
				{
				case UnitActionInterpolateType.Coeff:
					rate = Mathf.Min(1.0f, Common.AppTime.DeltaRatio * interpolation);
					break;
				case UnitActionInterpolateType.Liner:
					rate = advanceRate( orderCtrl.f, inplRate );
					break;
				case UnitActionInterpolateType.Lerp:
					interpolation = rateToSine90(interpolation, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
					rate = advanceRate( orderCtrl.f, inplRate );
					break;
				default:
					if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
					rate = advanceRate( orderCtrl.f, inplRate );
					break;
				}
				orderCtrl.f = inplRate;
				break;
			}
			var targetPosition = anchor.position + parent.rotation * position;
			{
				var targetAngles = vs[0];
				if (skipCrue)
				{
					var range = (position.z == 0.0f ? 1.0f : distance / Mathf.Abs(position.z));
					targetAngles += UnitActionUtility.clampAngles(vs[1] - vs[0]) * range;
				}
				var targetType = (UnitActionTargetType)orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.targetType_g);
				var transInfo = this.getTransformInfo(false);
				if (targetType == UnitActionTargetType.Both || targetType == UnitActionTargetType.Move)
				{
					transInfo.Move += (targetPosition - transInfo.Position) * rate;
				}
				if (targetType == UnitActionTargetType.Both || targetType == UnitActionTargetType.Lock)
				{
					transInfo.Turn += UnitActionUtility.clampAngles(targetAngles - transInfo.Angles) * rate;
				}
			}
		}
	}

	// ---------------------------------------------
	private void inplRateCalc( OrderController orderCtrl, out float time, out float inpl, out float inplRate, bool rounding )
	{
		time = this.progressTime_ - orderCtrl.beganTime;
		inpl = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.interpolation_g);
		if( orderCtrl.order.ActionTime == inpl ) {
			// 終了を丸める
			time = (time>inpl) ? inpl : time;
		}
		if (rounding) {
			inplRate = (inpl>0.0f) ? Mathf.Min(time/inpl, 1.0f) : 1.0f;
		} else {
			inplRate = (inpl>0.0f) ? time/inpl : 1.0f;
		}
	}

	// ---------------------------------------------
	// 回転：ダイレクトに指定角度を加算
	protected override void orderOperateTurnDirect(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Finish) /* 終了というなの何もしない「DELETE」 */ {
			return;
		}

		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, true);

		var value = orderCtrl.v3;
		var node = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
		var isLocal = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.localTransFlag_g);
		
		var transInfo = !string.IsNullOrEmpty(node) ? this.getNodeTransformInfo(node, isLocal) : this.getTransformInfo(isLocal);
		if( transInfo == null ) {
			return;
		}
		if(operate == OrderController.Operate.Invoke)
		{
			value[0] = transInfo.Angles;
			value[1] = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.angles_g);
		}
		
		var nextValue = UnitActionUtility.clampAngles(value[1] - value[0]);
		float advRate = 0;
		if(UnitActionUtility.isEnable(ref nextValue))
		{
			var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
			switch(interpolateType)
			{
			case UnitActionInterpolateType.Speed:
				advRate = Mathf.Min(1.0f, orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g) * inplRate * Common.AppTime.DeltaTime / nextValue.magnitude);
				break;
			case UnitActionInterpolateType.Coeff:
				advRate = interpolation;
				break;
			case UnitActionInterpolateType.Liner:
				advRate = advanceRate( orderCtrl.f, inplRate );
				break;
			case UnitActionInterpolateType.Lerp:
				inplRate = rateToSine90(inplRate, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
				advRate = advanceRate( orderCtrl.f, inplRate );
				break;
			case UnitActionInterpolateType.Smooth:
				inplRate = smoothStep(inplRate);
				advRate = advanceRate( orderCtrl.f, inplRate );
				break;
			default:
				if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
				advRate = advanceRate( orderCtrl.f, inplRate );
				break;
			}
		}
		value[0] += nextValue * advRate;
		transInfo.Angles = value[0];
		
		orderCtrl.f = inplRate;
	}

	// ---------------------------------------------
	// 回転：狙い角度を加味して回転
	protected override void orderOperateTurnTarget(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Finish) /* 終了というなの何もしない「DELETE」 */ {
			return;
		}

		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, true);
		
		var node = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
		var isLocal = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.localTransFlag_g);
		
		var transInfo = !string.IsNullOrEmpty(node) ? this.getNodeTransformInfo(node, isLocal) : this.getTransformInfo(isLocal);
		if( transInfo == null ) {
			return;
		}
		var basePos = Vector3.zero;
		var refPos = lookTarget_;
		var vectorType = orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.vectorReferType_g);
		switch(vectorType)
		{
		case 0:
			basePos = this.enemyBase_.LastTargetPosition;
			break;
		case 1:
			basePos = transInfo.GlobalPosition;
			break;
		case 2:
			basePos = this.basePosition_;
			break;
		case 5:
			basePos = lookTarget_;
			refPos = this.basePosition_;
			break;
		case 3:
			if(this.enemyBase_.ReferenceNode!=null)
			{
				basePos = this.enemyBase_.ReferenceNode.parent.position;
			}
			break;
		case 4:
			if(this.enemyBase_.ShipUnit!=null)
			{
				basePos = this.enemyBase_.ShipUnit.transform.position;
			}
			break;
		}

		//Quaternion複数の目標座標で考えると最後の角度のみが採用されるので、nextValueはQuaternionからAngleで個別採用してもらう
		var targetDirection = refPos - basePos;
		if( UnitActionUtility.isEnable(ref targetDirection)==false ) {
			targetDirection = this.enemyBase_.transform.forward;
		}
		var targetAngles = Quaternion.LookRotation( targetDirection, Vector3.up ).eulerAngles;
		var currentValue = targetAngles - transInfo.GlobalAngles;
		
		Vector3 angle = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.angles_g);
		var yawRate = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.yawRate_g);


		//回転制限制約変換
		var axisType = OrderParamCacheHelper.getAxisType(orderCtrl.cache);
		axisType = UnitActionAxisTypeHelper.convertForTurnTarget( axisType, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.horizontalFlag_g));
		currentValue = UnitActionAxisTypeHelper.getNextTurnTargetDiffAngles(axisType, transInfo.Angles, angle, currentValue);

		currentValue = UnitActionUtility.clampAngles(currentValue);
		currentValue = this.rotateToYaw(yawRate, currentValue, angle.z);
		
		var speed = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g);
		float advRate = 0;
		if(UnitActionUtility.isEnable(ref currentValue))
		{
			var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);

			switch(interpolateType)
			{
			case UnitActionInterpolateType.Speed:
				advRate = Mathf.Min(1.0f, speed * inplRate * Common.AppTime.DeltaTime / currentValue.magnitude);
				break;
			case UnitActionInterpolateType.Coeff:
				if(speed>0){
					advRate = Mathf.Min(
						1f,
						Mathf.Min(
							currentValue.magnitude * interpolation,
							speed*Common.AppTime.DeltaTime/currentValue.magnitude )
						);
				}
				else
					advRate = Mathf.Min(1.0f, currentValue.magnitude * interpolation );
				break;
			case UnitActionInterpolateType.Liner:
				advRate = advanceRate( orderCtrl.f, inplRate );
				break;
			case UnitActionInterpolateType.Lerp:
				inplRate = rateToSine90(inplRate, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
				advRate = advanceRate( orderCtrl.f, inplRate );
				break;
			case UnitActionInterpolateType.Smooth:
				inplRate = smoothStep(inplRate);
				advRate = advanceRate( orderCtrl.f, inplRate );
				break;
			default:
				if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
				advRate = advanceRate( orderCtrl.f, inplRate );
				break;
			}
		}
		transInfo.Turn += currentValue * advRate;

		orderCtrl.f = inplRate;
		transInfo.limitAngle = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.limitAngle_g);
	}


	// ---------------------------------------------
	// 回転：指定角度から近似回転
	protected override void orderOperateTurnAngles(OrderController.Operate operate, OrderController orderCtrl)
	{
		
		if(operate == OrderController.Operate.Finish) /* 終了というなの何もしない「DELETE」 */ {
			return;
		}

		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, false);

		var value = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.angles_g);
		value = rotateToYaw(orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.yawRate_g),value);
		var node = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
		var isLocal = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.localTransFlag_g);
		
		var transInfo = !string.IsNullOrEmpty(node) ? this.getNodeTransformInfo(node, isLocal) : this.getTransformInfo(isLocal);
		
		var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
		switch(interpolateType)
		{
		case UnitActionInterpolateType.Speed:
			transInfo.Turn += value * Mathf.Min(1.0f, inplRate) * Common.AppTime.DeltaTime;
			break;
		case UnitActionInterpolateType.Liner:
			inplRate = Mathf.Min(inplRate,1.0f);
			transInfo.Turn += value * (inplRate - orderCtrl.f);
			break;
		case UnitActionInterpolateType.Lerp:
			inplRate = rateToSine90(Mathf.Min(inplRate,1.0f), orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
			transInfo.Turn += value * (inplRate - orderCtrl.f);
			break;
		case UnitActionInterpolateType.Round:
			inplRate = Mathf.Abs((float)rateToSine180(inplRate, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g)));
			transInfo.Turn += value * (inplRate - orderCtrl.f);
			break;
		case UnitActionInterpolateType.Loop:
			inplRate = rateToSine180(inplRate, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
			transInfo.Turn += value * (inplRate - orderCtrl.f);
			break;
		case UnitActionInterpolateType.Smooth:
			inplRate = smoothStep(inplRate);
			transInfo.Turn += value * (inplRate - orderCtrl.f);
			break;
		default:
			if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
			transInfo.Turn += value * (inplRate - orderCtrl.f);
			break;
		}
		orderCtrl.f = inplRate;
	}

	// ---------------------------------------------
	// 回転：ベクトルが向かう方向
	protected override void orderOperateTurnVector(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Finish) /* 終了というなの何もしない「DELETE」 */ {
			return;
		}

		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, true);

		var direction = (UnitActionUtility.isEnable(ref this.prevMoveVector_)) ? this.prevMoveVector_.normalized : this.enemyBase_.transform.forward;
		Vector3 angle = Quaternion.LookRotation( direction, Vector3.up ).eulerAngles;
		var value = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.angles_g);
		angle.x += value.x;
		angle.y += value.y;
		angle.z += this.baseAngles_.z;
		
		var isLocal = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.localTransFlag_g);
		var transInfo = this.getTransformInfo(isLocal);

		var currentValue = UnitActionUtility.clampAngles(angle - this.baseAngles_);
		currentValue = this.rotateToYaw(orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.yawRate_g),currentValue,value.z,0.1f);
		
		var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
		switch(interpolateType)
		{
		case UnitActionInterpolateType.Speed:
			var magnitude = currentValue.magnitude;
			if( magnitude > float.Epsilon ) {
				transInfo.Turn += currentValue * Mathf.Min( 1f, orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g) * inplRate * Common.AppTime.DeltaTime / magnitude);
			}
			break;
		case UnitActionInterpolateType.Coeff:
			transInfo.Turn += currentValue * interpolation;
			break;
		case UnitActionInterpolateType.Liner:
			transInfo.Turn += currentValue * advanceRate( orderCtrl.f, inplRate );
			orderCtrl.f = inplRate;
			break;
		case UnitActionInterpolateType.Lerp:
			inplRate = rateToSine90(inplRate, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
			transInfo.Turn += currentValue * advanceRate( orderCtrl.f, inplRate );
			orderCtrl.f = inplRate;
			break;
		case UnitActionInterpolateType.Smooth:
			inplRate = smoothStep(inplRate);
			transInfo.Turn += currentValue * advanceRate( orderCtrl.f, inplRate );
			orderCtrl.f = inplRate;
			break;
		default:
			if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
			transInfo.Turn += currentValue * advanceRate( orderCtrl.f, inplRate );
			orderCtrl.f = inplRate;
			break;
		}
	}

	// ---------------------------------------------
	// 攻撃：通常射撃
	protected override void orderOperateShoot(OrderController.Operate operate, OrderController orderCtrl)
	{
		if (this.editMode_) {
			if (operate == OrderController.Operate.Invoke) {
				this.editShot = true;
			}
			return;
		}
		
		// ひるみ中
		if (this.enemyBase_.enemyParams.isEnableStagger && this.unitBase_.isActionRestrict()) {
			// ショットのin-sight判定のため
			// EnemyBaseでの発射要求イベント処理中に必要
			orderCtrl.count = 99;
			return;
		}

		var progressTime = this.progressTime_ - orderCtrl.beganTime;
		switch(operate)
		{
		case OrderController.Operate.Invoke:
			orderCtrl.count = 0;
			break;
		case OrderController.Operate.Update:
			var repeatSeconds = orderCtrl.cache.getOrderParamAsFloat(UnitActionOrderParamKey.RepeatSeconds);
			if(repeatSeconds > 0.0f)
			{
				var currTime = progressTime;
				var nextTime = Mathf.FloorToInt(currTime / repeatSeconds);
				if( orderCtrl.count < nextTime ) {
					orderCtrl.count = nextTime;
				}else{
					return;
				}
			}else{
				return;
			}
			break;
		case OrderController.Operate.Finish:
			return;
		}
		
		//カメラ外にいる場合はコマンドを送らない
		if (!this.unitBase_.HasInnerCameraTarget) {
			BattleUI.BattleUICtrl.Instance.playDanger(this.unitBase_.transform.position);
			var IsInSight = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.InSightFlag);
			if(IsInSight == true) return;
			if (!this.unitBase_.HasInnerCameraTarget) {
				BattleUI.BattleUICtrl.Instance.playDanger(this.unitBase_.transform.position);
			}
		}
		
		this.orderUnitCallback( orderCtrl, UniRx.Tuple.Create(this.unitBase_, orderCtrl), shotFunc_g_ );
	}
	
	// タイミングを少し遅らせる
	private static readonly Action<UnitBase, UniRx.Tuple<UnitBase, OrderController>> shotFunc_g_ = (unitBase, prm)=>
	{
		var senderUnitBase = prm.Item1;
		OrderController orderCtrl = prm.Item2;

		unitBase.EnemyBase.RegisterShotEvent(senderUnitBase,
				(UnitActionLockOnOwnerType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.LockOnOwnerType),
				orderCtrl.cache.getOrderParamAsInt(UnitActionOrderParamKey.CommandIndex), 
				orderCtrl.cache.getOrderParamAsInt(UnitActionOrderParamKey.ShotIndex), 
				orderCtrl.cache.getOrderParamAsFloat(UnitActionOrderParamKey.LimitAngle), 
				orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.DeviationFlag),
				orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.UndeletableBulletFlag));
	};

	// ---------------------------------------------
	// 攻撃：ターゲットへの定期射撃
	protected override void orderOperateAttack(OrderController.Operate operate, OrderController orderCtrl)
	{
		if (this.unitBase_.isActionRestrict()) {
			//行動制限時は以降の射撃はしない
			orderCtrl.count = 99;
			return;
		}

		var progressTime = this.progressTime_ - orderCtrl.beganTime;
		var nextTime = 0.0f;
		if(orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g) > 0.0f)
		{
			var currTime = progressTime;
			nextTime = Mathf.FloorToInt(currTime / orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g));
		}

		switch(operate)
		{
		case OrderController.Operate.Invoke:
		{
			var isInSight = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.inSightFlag_g);
			if( isInSight && !this.unitBase_.HasInnerCameraTarget ) {
				break;
			}else{
				this.enemyBase_.RegisterShotEvent(this.unitBase_, 
					UnitActionLockOnOwnerType.Sender, 
					orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.commandIndex_g), 
					orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.shotIndex_g), 
					0f,
					false,
					orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g),
					Quaternion.Euler(orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.angles_g)),
					orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ignitionScale_g),
					false
					);
				orderCtrl.count = 0;
			}
			break;
		}
		case OrderController.Operate.Update:
			if(orderCtrl.count < nextTime )
			{
				orderCtrl.count = (int)nextTime;
				var isInSight = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.inSightFlag_g);
				if( isInSight && !this.unitBase_.HasInnerCameraTarget ) {
					break;
				}else{
					this.enemyBase_.RegisterShotEvent(this.unitBase_, 
						UnitActionLockOnOwnerType.Sender, 
						orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.commandIndex_g), orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.shotIndex_g), 
						0f,
						false,
						orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g),
						Quaternion.Euler(orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.angles_g)),
						orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ignitionScale_g),
						false
						);
				}
			}
			break;
		}
	}

	// ---------------------------------------------
	// 攻撃：被弾判定の有無
	protected override void orderOperateInvinsible(OrderController.Operate operate, OrderController orderCtrl)
	{
		switch(operate)
		{
		case OrderController.Operate.Invoke:
		{
			var effectType = OrderParamCacheHelper.getInvincibleEffectType(orderCtrl.cache);
			var p = UniRx.Tuple.Create(this, effectType, true);
			this.orderUnitCallback(orderCtrl, p, invincibleSetFunc_g );
			break;
		}
		case OrderController.Operate.Finish:
		{
			var effectType = OrderParamCacheHelper.getInvincibleEffectType(orderCtrl.cache);
			var p = UniRx.Tuple.Create(this, effectType, false);
			this.orderUnitCallback(orderCtrl, p, invincibleSetFunc_g );
			break;
		}
		}
	}
	
	// ---------------------------------------------
	// 攻撃：常時無敵のトグル
	protected override void orderOperateToggleInvinsible(OrderController.Operate operate, OrderController orderCtrl)
	{
		switch(operate)
		{
		case OrderController.Operate.Invoke:
		case OrderController.Operate.Finish:
		{
			var isEnable = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.enableFlag_g);
			var effectType = OrderParamCacheHelper.getInvincibleEffectType(orderCtrl.cache);
			var p = UniRx.Tuple.Create(this, effectType, isEnable);
			this.orderUnitCallback(orderCtrl, p, invincibleSetFunc_g );
			break;
		}
		}
	}

	private static bool isNeedInvincibleEffect(UnitActionInvincibleEffectType type, bool isBoss)
	{
		switch(type)
		{
		case UnitActionInvincibleEffectType.Disable:
			return false;
		case UnitActionInvincibleEffectType.Enable:
			return true;
		case UnitActionInvincibleEffectType.Undef:
		default:
			return (isBoss) ? true : false;
		}
	}
	
	private static Action<UnitBase, UniRx.Tuple<EnemyActionCtrl, UnitActionInvincibleEffectType, bool>> invincibleSetFunc_g = (_unitBase, _prm)=>
	{
		var effectType = _prm.Item2;
		var isInvincible = _prm.Item3;
		var hpr = isInvincible ? 1f : 0f;
		_unitBase.EnableBulletDamage = !isInvincible;
		if(isNeedInvincibleEffect(effectType, _unitBase.EnemyBase.enemyParams.isBoss))
		{
			_unitBase.EnemyBase.SetInvincible(0.5f, hpr);
		}
		else
		{
			_unitBase.EnemyBase.SetInvincible(0.5f, 0f);
		}
	};

	// ---------------------------------------------
	// ロックオン：Y位置補正の有無
	protected override void orderOperateSetLockYAdjustNeed(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke)
			return;

		var isValid = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.EnableFlag);
		var type = (LockTargetYAdjustType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.LockYAdjustType);
		type = LockTargetYAdjustTypeHelper.convert(type, isValid);
		this.orderUnitCallback(orderCtrl, UniRx.Tuple.Create(this, orderCtrl, type), isNeedYAdjustSetFunc_g_); 
	}
	
	private static readonly Action<UnitBase, UniRx.Tuple<EnemyActionCtrl, OrderController, LockTargetYAdjustType>> isNeedYAdjustSetFunc_g_ = (_unitBase, _prm)=>
	{
		var orderCtrl = _prm.Item2;
		var type = _prm.Item3;
		var targets = _unitBase.getTargetBase();
		for(int i=0, n=targets.Count; i<n; ++i)
		{
			var t = targets[i];
			t.yAdjustType = type;
		}
	};

	// ---------------------------------------------
	// ロックオン：ノックバック方向（軸）
	protected override void orderOperateSetLockKnockBackDirection(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke)
			return;

		var type = OrderParamCacheHelper.getAxisType(orderCtrl.cache);
		type = UnitActionAxisTypeHelper.convertForMovePosition(type);
		this.orderUnitCallback(orderCtrl, UniRx.Tuple.Create(this, orderCtrl, type), isKnockBackDirectionSetFunc_g_); 
	}
	
	private static readonly Action<UnitBase, UniRx.Tuple<EnemyActionCtrl, OrderController, UnitActionAxisType>> isKnockBackDirectionSetFunc_g_ = (_unitBase, _prm)=>
	{
		var orderCtrl = _prm.Item2;
		var type = _prm.Item3;
		var targets = _unitBase.getTargetBase();
		for(int i=0, n=targets.Count; i<n; ++i)
		{
			var t = targets[i];
			t.knockBackDirectionType = type;
		}
	};

	// ---------------------------------------------
	// 01.効果：ノックバック中も態勢維持
	protected override void orderOperateUnbreakable(OrderController.Operate operate, OrderController orderCtrl)
	{
		unitBase_.EnableDead = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.EnableFlag);

		var actionIndex = orderCtrl.cache.getOrderParamAsInt(UnitActionOrderParamKey.ActionIndex);
		if (this.enemyBase_.enemyParams.actionMain.Count <= actionIndex)
		{
			Diagnostics.Error.stop($"指定のインデックスにアクションが無い. index: {actionIndex}, unit: {this.unitBase_.name}, action: {this.unitAction_.name}");
			actionIndex = -1;
		}
		this.enemyBase_.deadActionIndex = actionIndex;
	}
	
	// ---------------------------------------------
	// 生成：子を生成
	protected override void orderOperateSpawn(OrderController.Operate operate, OrderController orderCtrl)
	{
		var childIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.childIndex_g);
		var form = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.formName_g);
		var offset = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g);
		var ofsAng = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.angles_g);
		var delay = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.delaySeconds_g);
		var nodeName = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
		var mainActionName  = orderCtrl.cache.getOrderParamAsString(UnitActionOrderParamKey.ActionName);
		var leaveActionName = orderCtrl.cache.getOrderParamAsString(UnitActionOrderParamKey.LeaveActionName);
		
		var tm = !string.IsNullOrEmpty(nodeName) ? this.getNodeTransformInfo(nodeName, false) : this.getTransformInfo(false);
		 
		if(string.IsNullOrEmpty(form))
		{
			var progressTime = this.progressTime_ - orderCtrl.beganTime;
			var spnCount = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.spawnCount_g);
			var spnTime =  (delay<=0.0f) ? spnCount : Mathf.Min( spnCount, 1 + Mathf.FloorToInt(progressTime/delay) );
			var spnAngle =  orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.spawnAngle_g);
			var spnAngleDelta = spnCount<=1 ? spnAngle : spnAngle/(spnCount-1);
			var spnAngleAdj = spnAngle/2.0f;

			while(orderCtrl.count < spnTime) {
				if(this.enemyBase_.isEnableSpawn) {
					var spawnPos = offset;
					var spawnAng = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.subjectiveFlag_g) 
					? (tm.Rotation * Quaternion.Euler(ofsAng+Vector3.up*(spnAngleAdj-(spnAngleDelta*orderCtrl.count)))) 
					: (Quaternion.Euler(ofsAng+Vector3.up*(spnAngleAdj-(spnAngleDelta*orderCtrl.count))));
						
					var info = new UnitManager.GenerateEnemyInfo();

					var enmId = this.enemyBase_.enemyParams.childIds[childIndex];
					info.ownerUnit = this.unitBase_;
					info.formCtrl = this.enemyBase_.formCtrl;
					info.level = this.enemyBase_.Level;
					info.round = this.enemyBase_.Round;
					info.enemyId = enmId;
					info.position = tm.Position + spawnAng * spawnPos;
					info.groupId = this.enemyBase_.GetGroupId();
					info.actions = new int[] { -1, orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.leaveActionIndex_g), orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.actionIndex_g), -1 };
					info.overwriteActionNames = new string[] { string.Empty, leaveActionName, mainActionName, string.Empty };
					info.playSpawnFade = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.playEffectFlag_g);
					info.playSpawnFadeSeconds = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.playEffectSeconds_g);
					info.index = this.enemyBase_.spawnIndex;
					this.enemyBase_.spawnedCount++;
					
					UnitManager.Instance.generateEnemy(info, (crueUnit) =>
					{
						var crueEnemy = crueUnit.GetComponent<EnemyBase>();
						if ( null == crueEnemy.GetOwnerUnit()) {
							crueEnemy.generateType = EnemyBase.GenerateType.Summon;
						}
						if (crueEnemy.formCtrl != null) {
							crueEnemy.formCtrl.add(crueUnit);
						}
						if(this.enemyBase_ != null && this.enemyBase_.gameObject != null)
						{
							var ownerUnit = this.unitBase_;
							if(orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.crueChainFlag_g)) {
								//生成した順で 前回生成された兵に連鎖
								var childs = this.enemyBase_.childUnits;
								var lastChild = childs[childs.Count - 1];
								if (lastChild != null && lastChild.isAlive) {
									ownerUnit = lastChild;
								}
							}

							crueEnemy.inGroupIndex = info.index;
							crueEnemy.SetShipUnit(ownerUnit);
							crueUnit.transform.rotation = spawnAng;
						}
					});
				}

				orderCtrl.count++;
			}
		}
		else
		{
			if(operate != OrderController.Operate.Invoke)
				return;
	
			if(this.enemyBase_.isEnableSpawn)
			{
				var info = new UnitManager.GenerateGroupInfo();
				info.parent     = this.enemyBase_.gameObject;
				info.enemyId    = UnitManager.Instance.getEnemyParams(this.enemyBase_.GetEnemyId()).childIds[childIndex];
				info.level      = this.enemyBase_.Level;
				info.round      = this.enemyBase_.Round;
				info.position   = tm.Rotation*offset;
				info.angles     = ofsAng;
				info.formAttachNode = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
				info.formId     = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.formName_g);
				info.groupId    = this.enemyBase_.GetGroupId();
				info.index1st   = this.enemyBase_.spawnIndex;
				info.speed      = 0;
				info.delay      = delay;
				info.actions              = new int[] { -1, orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.leaveActionIndex_g), orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.actionIndex_g), -1 };
				info.overwriteActionName  = new string[] { string.Empty, leaveActionName, mainActionName, string.Empty };
				info.exclusions = unitBase_.exclusions;
				info.legionId = unitBase_.legionId;
				info.playSpawnFade = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.playEffectFlag_g);
				info.playSpawnFadeSeconds = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.playEffectSeconds_g);
				UnitManager.Instance.generateGroup(info, (group) => {
					if (this.enemyBase_ != null && this.enemyBase_.gameObject != null) {
						this.enemyBase_.spawnedCount += group.UnitCount;
						foreach (var unitBase in group.UnitArray) {
							if (UnitActionUtility.isValid(unitBase) && unitBase != this.unitBase_) {
								unitBase.EnemyBase.SetShipUnit(this.unitBase_);
							}
						}
					}
				});
			}
		}
	}

	protected override void orderOperateRecover(OrderController.Operate operate, OrderController orderCtrl)
	{
		if (operate != OrderController.Operate.Invoke) return;

		if(this.unitBase_.isAlive && unitBase_.getHitPoint()>0)
		{
			var orghit = this.unitBase_.getHitPoint();
			var hit = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.hitPoint_g);
			if(orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.ratioFlag_g))
				hit = unitBase_.getMaxHitPoint()*hit;
			if(orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.additiveFlag_g))
				hit = hit + orghit;
			this.unitBase_.setHitPoint(hit);
		}
	}

	protected override void orderOperateRecoverStatus(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;

		if(this.unitBase_.isAlive)
		{
			var statusCtrl = this.unitBase_.BadStatusCtrl;
			var statusName = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.statusName_g);
			if(string.IsNullOrEmpty(statusName))
			{
				statusCtrl.reset();
			}
			else
			{
				statusCtrl.resetBadStatus(statusName);
			}
		}
	}

	// ---------------------------------------------
	// 演出：エフェクト
	protected override void orderOperateEffect(OrderController.Operate operate, OrderController orderCtrl)
	{
		if( orderCtrl.beganTime<0 ) {
			// invokeでfinishしたので終了
			return;
		}
		UnitBase unitBase = null;
		IList<UnitBase> unitBaseList = null;
		bool useOrderUnit = this.getOrderUnit( orderCtrl, ref unitBaseList, ref unitBase );
		if (useOrderUnit) {
			if (unitBase != null && unitBase.EnemyBase != null) {
				playEffect(operate, orderCtrl, this.progressTime_, unitBase.EnemyBase.ActionCtrl );
			}
			if (unitBaseList != null) {
				for (var i=0; i<unitBaseList.Count; ++i) {
					var unitBaseItem = unitBaseList[i];
					if (unitBaseItem == null || unitBaseItem.EnemyBase == null) continue;
					if (unitBaseItem.EnemyBase.isActive == false) continue;
					playEffect(operate, orderCtrl, this.progressTime_, unitBaseItem.EnemyBase.ActionCtrl );
				}
			}
		} else {
			playEffect(operate, orderCtrl, this.progressTime_, this );
		}
	}

	private static void playEffect(OrderController.Operate operate, OrderController orderCtrl, float progressTime, EnemyActionCtrl action )
	{
		if (action == null) {
			return;
		}

		var effectName  = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.effectName_g);
		
		//捕縛演出：プレイヤーの「このあたり！」エフェクトを作る時、捕縛した敵の座標に作るため、こちらで調整
		var node        = action.enemyBase_.getNode( orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g));

		var holder = action.getEffectHolder(effectName, node.name);
		switch(operate)
		{
		case OrderController.Operate.Invoke:
			if(holder==null)
			{
				if( action.manageEffectHolders_.ContainsKey(effectName) == false )
				{
					action.manageEffectHolders_[effectName] = new Dictionary<string, EffectHolder>();
				}
				var baseOfsPos = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g);
				var baseOfsAng = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.angles_g);
				var randOfsPos = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.randomPosition_g);
				var randOfsAng = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.randomAngles_g);
				var ofsPos = baseOfsPos + UnitActionUtility.random(randOfsPos);
				var ofsAng = baseOfsAng + UnitActionUtility.random(randOfsAng);
				var scale  = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ignitionScale_g);
				var attach = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.attachFlag_g);
				var sound3D= orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.sound3DFlag_g);
				holder = action.createEffect(effectName, node, ofsPos, ofsAng, scale, attach, sound3D, false );
				action.manageEffectHolders_[effectName][node.name] = holder;
			}
			else
			{
				var scale = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ignitionScale_g);
				if( scale > 0 ) {
					var enemyEffect = EffectManager.Instance.getEnemyEffect(effectName);
					for (var i = 0; i < holder.models.Count; ++i) {
						var model = holder.models[i];
						var elmScale = EnemyEffect.getScaleSafe(enemyEffect, i);
						model.LocalScale = elmScale * scale;
					}
				}
			}
			break;
		case OrderController.Operate.Update:
			if(holder!=null)
			{
				var progressTM = progressTime - orderCtrl.beganTime;
				var interpolation = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.interpolation_g);
				var inplRate = (interpolation>0) ? Mathf.Min(1, progressTM / interpolation) : 1;
				var endScale = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.interpolateScale_g);
				var scaleRate = inplRate;
				var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
				switch(interpolateType)
				{
				case UnitActionInterpolateType.Coeff:
					scaleRate = interpolation;
					break;
				case UnitActionInterpolateType.Liner:
					scaleRate = advanceRate( orderCtrl.f, inplRate );
					break;
				case UnitActionInterpolateType.Lerp:
					inplRate = rateToSine90(inplRate, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
					scaleRate = advanceRate( orderCtrl.f, inplRate );
					break;
				case UnitActionInterpolateType.Smooth:
					inplRate = smoothStep(inplRate);
					scaleRate = advanceRate( orderCtrl.f, inplRate );
					break;
				default:
					if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
					scaleRate = advanceRate( orderCtrl.f, inplRate );
					break;
				}

				var enemyEffect = EffectManager.Instance.getEnemyEffect(effectName);
				for (var i = 0; i < holder.models.Count; ++i)
				{
					var model = holder.models[i];
					var elmScale = EnemyEffect.getScaleSafe(enemyEffect, i);
					model.LocalScale = Vector3.LerpUnclamped(model.LocalScale, elmScale*endScale, scaleRate);
					if ((holder.delayFlags & (1<<i)) != 0) {
						if (progressTM > enemyEffect.delays[i]) {
							holder.delayFlags &= ~(1<<i);
							model.play();
						}
					}
				}
				orderCtrl.f = inplRate;
			}
			break;
		case OrderController.Operate.Finish:
			if( holder!=null && orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.residueFlag_g)==false) {
				holder.destroy();
				action.manageEffectHolders_[effectName].Remove(node.name);
			}
			break;
		}
	}

	// ---------------------------------------------
	// 演出：エフェクトの繰り返し発生
	protected override void orderOperateEffectRepeat(OrderController.Operate operate, OrderController orderCtrl)
	{
		if( orderCtrl.beganTime<0 ) {
			// invokeでfinishしたので終了
			return;
		}
		var effectName = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.effectName_g);
		var nodeName = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
		var baseInterval = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
		var progressTM = this.progressTime_ - orderCtrl.beganTime;
		if(progressTM >= orderCtrl.f)
		{
			var baseOfsPos = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g);
			var baseOfsAng = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.angles_g);
			var randOfsPos = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.randomPosition_g);
			var randOfsAng = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.randomAngles_g);
			var ofsPos = baseOfsPos + UnitActionUtility.random(randOfsPos);
			var ofsAng = baseOfsAng + UnitActionUtility.random(randOfsAng);
			var node = this.enemyBase_.getNode( nodeName );
			var scale  = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ignitionScale_g);
			var attach = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.attachFlag_g);
			var sound3D= orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.sound3DFlag_g);
			this.createEffect(effectName, node, ofsPos, ofsAng, scale, attach, sound3D, true );
			var interpolation = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.interpolation_g);
			var inplRate = (interpolation>0) ? Mathf.Min(1, progressTM / interpolation) : 1;
			var endScale = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.interpolateScale_g);

			var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.interpolateType_g);
			switch(interpolateType)
			{
			case UnitActionInterpolateType.Lerp:
				inplRate = rateToSine90(inplRate, orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.reverceSineFlag_g));
				break;
			case UnitActionInterpolateType.Smooth:
				inplRate = smoothStep(inplRate);
				break;
			}

			var interval = Mathf.Lerp(baseInterval, endScale, inplRate);
			orderCtrl.f += interval;
			orderCtrl.f += UnityEngine.Random.value * orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.randomSeconds_g);
		}
	}

	// ---------------------------------------------
	// 演出：弱体エフェクト
	protected override void orderOperateEffectWeaken(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;

		var weakens = this.weakenEffects_;
		var weaken = new WeakenEffect();
		weaken.name = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.effectName_g);
		weaken.node = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
		weaken.offset = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.position_g);
		weaken.offsetRandom = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.randomPosition_g);
		weaken.repeat = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
		weaken.repeatRandom = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g);
		weaken.ratio = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ratio_g);
		weaken.scale = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ignitionScale_g);
		weaken.attach = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.attachFlag_g);
		weakens.Add( weaken );
	}
	private class WeakenEffect
	{
		public string name;
		public string node;
		public Vector3 offset, offsetRandom;
		public float repeat, repeatRandom, ratio, scale;
		public bool attach;
		public float count, second;
		public WeakenEffect() {
			count = 0;
			second = 0;
		}
	}

	// ---------------------------------------------
	// 演出：風切り音
	private WindTrailParam DefaultWindTrailParam {
		get
		{
			if (defaultWindTrailParam_g == null) {
				defaultWindTrailParam_g = new WindTrailParam();
				defaultWindTrailParam_g.color                = (Color)(new Color32(255, 255, 255, 255));

				var maxConA = new Color(1, 0, 1, 1);
				var minConA = maxConA;
				defaultWindTrailParam_g.colorGradient        = new Gradient();
				defaultWindTrailParam_g.colorGradient.SetKeys(new GradientColorKey[] {
					new GradientColorKey(maxConA, 0),
					new GradientColorKey(maxConA, 0.05f),
					new GradientColorKey(minConA, 1),
				}, new GradientAlphaKey[] {
					new GradientAlphaKey(0.0f, 0),
					new GradientAlphaKey(0.5f, 0.05f),
					new GradientAlphaKey(0.5f, 0.9f),
				});

				defaultWindTrailParam_g.time                = 1f;
				defaultWindTrailParam_g.fadeTime            = 0.25f;
				defaultWindTrailParam_g.duration = 1f;
				defaultWindTrailParam_g.widthMultiplier     = 3f;
				defaultWindTrailParam_g.widthCurve = new AnimationCurve(new Keyframe[] {
					new Keyframe(0, 1),
					new Keyframe(0.5f, 1f/defaultWindTrailParam_g.widthMultiplier),
					new Keyframe(1, 0),
				});
			}
			return defaultWindTrailParam_g;
		}
	}
	private static WindTrailParam defaultWindTrailParam_g;
	private Dictionary<int,WindTrailParam> WindTrailParamDict
	{
		get
		{
			if (this.windTrailParamDict_ == null) {
				this.windTrailParamDict_ = new Dictionary<int, WindTrailParam>(1);
			}
			return this.windTrailParamDict_;
		}
	}
	private Dictionary<int,WindTrailParam> windTrailParamDict_;

	private WindTrailParam getWindTrailParam(int index)
	{
		if (!this.WindTrailParamDict.TryGetValue(index, out var prm)) {
			var dparam = this.DefaultWindTrailParam;
			this.WindTrailParamDict[index] = dparam;
			prm = dparam;
		}
		return prm;
	}

	protected override void orderOperateEffectTrailSetup(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;
		var index                             = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.trailIndex_g);
		var trailParm                         = new WindTrailParam(this.DefaultWindTrailParam);
		trailParm.time                           = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.distance_g);
		trailParm.fadeTime                       = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.releaseSeconds_g);
		trailParm.widthMultiplier = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ignitionScale_g);
		trailParm.widthCurve      = orderCtrl.cache.getOrderParamAsAnimationCurve(ActionCtrlBase.interpolateCurve_g);
		trailParm.color           = orderCtrl.cache.getOrderParamAsColor(ActionCtrlBase.normalColor_g);
		trailParm.colorGradient   = orderCtrl.cache.getOrderParamAsGradient(ActionCtrlBase.normalGradient_g);
		this.WindTrailParamDict[index]        = trailParm;
	}
	
	protected override void orderOperateEffectTrail(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;
		orderUnitCallback(orderCtrl, UniRx.Tuple.Create(this, orderCtrl), setTrailFunc_g_); 
	}

	private static readonly Action<UnitBase, UniRx.Tuple<EnemyActionCtrl, OrderController>> setTrailFunc_g_ = (_unitBase, _prm)=>
	{
		var self = _prm.Item1;
		var orderCtrl = _prm.Item2;
		var anchor       = _unitBase.EnemyBase.getNode(orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g));
		var trailIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.trailIndex_g);
		var param = Battle.Instance.WindTrailDischarger.WorkParam;
		param.copyFrom(self.getWindTrailParam(trailIndex));
		param.duration = orderCtrl.order.ActionTime;
		Battle.Instance.WindTrailDischarger.play(anchor, param)
			.Subscribe()
			.AddTo(anchor);
	};

	// ---------------------------------------------
	// 演出：特殊ロック演出の非表示
	protected override void orderOperateDisableUnlockEffect(OrderController.Operate operate, OrderController orderCtrl)
	{
		switch(operate)
		{
		case OrderController.Operate.Invoke:
			this.orderUnitCallback(orderCtrl, UniRx.Tuple.Create(this, false), setIsEnableUnlockEffectFunc_g_ ); 
			break;
		
		case OrderController.Operate.Finish:
			this.orderUnitCallback(orderCtrl, UniRx.Tuple.Create(this, true), setIsEnableUnlockEffectFunc_g_ ); 
			break;
		
		default:
			break;
		}
	}

	private static readonly Action<UnitBase, UniRx.Tuple<EnemyActionCtrl, bool>> setIsEnableUnlockEffectFunc_g_ = (_unitBase, _prm)=>
	{
		var _self = _prm.Item1;
		var _flg = _prm.Item2;
		_unitBase.EnemyBase.IsEnableUnlockEffectLocal = _flg;
	};

	// ---------------------------------------------
	// 舵：パーツの銃口をターゲットに向ける 撃つ！
	protected override void orderOperatePartShoot(OrderController.Operate operate, OrderController orderCtrl)
	{
		var childIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.childIndex_g);
		if (childIndex < this.enemyBase_.childUnits.Count)
		{
			var childUnit = this.enemyBase_.childUnits[childIndex];
			if (childUnit != null) {
				var childEnemy = childUnit.EnemyBase;
				if (childEnemy != null) {
					var progressTime = this.progressTime_ - orderCtrl.beganTime;
					var nextTime = 0.0f;
					if(orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g) > 0.0f)
					{
						var currTime = progressTime;
						nextTime = Mathf.FloorToInt(currTime / orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.repeatSeconds_g));
					}
					switch(operate)
					{
					case OrderController.Operate.Invoke:
						if( orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.inSightFlag_g) && !childUnit.HasInnerCameraTarget) break;
						childEnemy.RegisterShotEvent(this.unitBase_, 
						                             (UnitActionLockOnOwnerType)orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.lockOnOwnerType_g), 
						                             orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.commandIndex_g), 
						                             orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.shotIndex_g), 
						                             orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.limitAngle_g),
						                             orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.deviationFlag_g),
						                             false );
						orderCtrl.count = 0;
						break;
					case OrderController.Operate.Update:
						if(orderCtrl.count < nextTime )
						{
							orderCtrl.count = (int)nextTime;
							if( orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.inSightFlag_g) && !childUnit.HasInnerCameraTarget) break;
							childEnemy.RegisterShotEvent(this.unitBase_, 
							                             (UnitActionLockOnOwnerType)orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.lockOnOwnerType_g), 
							                             orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.commandIndex_g), 
							                             orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.shotIndex_g), 
							                             orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.limitAngle_g),
							                             orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.deviationFlag_g),
							                             false );
						}
						break;
					}
				}
			}
		}
	}

	// ---------------------------------------------
	// 演出：モーション再生
	protected override void orderOperateMotion(OrderController.Operate operate, OrderController orderCtrl)
	{
		UnitBase unitBase = null;
		IList<UnitBase> unitBaseList = null;
		bool useOrderUnit = this.getOrderUnit( orderCtrl, ref unitBaseList, ref unitBase );
		if (useOrderUnit) {
			if (unitBase != null && unitBase.EnemyBase != null && unitBase.EnemyBase.ActionCtrl != null ) {
				unitBase.EnemyBase.ActionCtrl.playMotion(operate, orderCtrl);
			}
			if (unitBaseList != null) {
				for (var i=0; i<unitBaseList.Count; ++i) {
					var unitBaseItem = unitBaseList[i];
					if (unitBaseItem == null || unitBaseItem.EnemyBase == null || unitBaseItem.EnemyBase.ActionCtrl == null) continue;
					if (unitBaseItem.EnemyBase.isActive == false) continue;
					unitBaseItem.EnemyBase.ActionCtrl.playMotion(operate, orderCtrl);
				}
			}
		} else {
			playMotion(operate, orderCtrl);
		}
	}

	private void playMotion(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Invoke)
		{
			var motionType = (Btl.UnitCtrl.Enemy.MotionCategoryType)orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.motionType_g);
			var motionIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.motionIndex_g);
			var speed = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g);
			if(orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.forcePlayFlag_g))
			{
				this.enemyBase_.ForceRequestMotion(motionType, motionIndex, speed);
			}
			else
			{
				this.enemyBase_.RequestMotion(motionType, motionIndex, speed);
			}
		}
	}

	private bool getOrderUnit( OrderController orderCtrl, ref IList<UnitBase> many, ref UnitBase one )
	{
		var childIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.childIndex_g);
		var childType = orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.childType_g);

		switch(childType)
		{
		case 1:
			if(childIndex<0)
			{
				many = this.enemyBase_.CrueUnits;
			}
			else if( childIndex < enemyBase_.CrueUnits.Count )
			{
				one = this.enemyBase_.getCrue(childIndex);
			}
			else
			{
				return false;
			}
			break;
		case 0:
			if(childIndex<0)
			{
				many = this.enemyBase_.childUnits;
			}
			else if( childIndex < enemyBase_.childUnits.Count )
			{
				one = this.enemyBase_.getChild(childIndex);
			}
			else
			{
				return false;
			}
			break;
		case 2:
			one = this.unitBase_;
			break;				
		}

		return true;
	}

	[System.Obsolete("use orderUnitCallback< T1 >", true)]
	private void orderUnitCallback(OrderController orderCtrl, Action<UnitBase> callback )
	{
		var childIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.childIndex_g);
		var childType = orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.childType_g);

		switch(childType)
		{
		case 1:
			if(childIndex<0)
			{
				foreach(var crue in this.enemyBase_.CrueUnits) {
					if (UnitActionUtility.isValid(crue)) {
						callback(crue);
					}
				}
			}
			else if( childIndex < enemyBase_.CrueUnits.Count )
			{
				var crue = this.enemyBase_.getCrue(childIndex);
				if (UnitActionUtility.isValid(crue)) {
					callback(crue);
				}
			}
			break;
		case 0:
			if(childIndex<0)
			{
				foreach(var child  in this.enemyBase_.childUnits) {
					if (UnitActionUtility.isValid(child)) {
						callback(child);
					}
				}
			}
			else if( childIndex < enemyBase_.childUnits.Count )
			{
				var child = this.enemyBase_.getChild(childIndex);
				if (UnitActionUtility.isValid(child)) {
					callback(child);
				}
			}
			break;
		case 2:
			if (UnitActionUtility.isValid(this.unitBase_)) {
				callback(this.unitBase_);
			}
			break;				
		}
	}

	private void orderUnitCallback<T1>(OrderController orderCtrl, T1 prm, Action<UnitBase, T1> callback )
	{
		var childIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.childIndex_g);
		var childType = (UnitActionPartType)orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.childType_g);
		this.orderUnitCallback(childIndex, childType, prm, callback );
	}
	
	private void orderUnitCallback<T1>(int index, UnitActionPartType type, T1 prm, Action<UnitBase, T1> callback )
	{
		switch(type)
		{
		case UnitActionPartType.Crue:
			if(index<0)
			{
				var crues = this.enemyBase_.CrueUnits;
				for(int i=0, n=crues.Count; i<n; ++i) {
					var crue = (UnitBase)crues[i];
					if (UnitActionUtility.isValid(crue)) {
						callback(crue, prm);
					}
				}
			}
			else if( index < this.enemyBase_.CrueUnits.Count )
			{
				var crue = this.enemyBase_.getCrue(index);
				if (UnitActionUtility.isValid(crue)) {
					callback(crue, prm);
				}
			}
			break;
		case UnitActionPartType.Part:
			if(index<0)
			{
				var childs = this.enemyBase_.childUnits;
				for(int i=0, n=childs.Count; i<n; ++i) {
					var child  = (UnitBase)childs[i];
					if (UnitActionUtility.isValid(child)) {
						callback(child, prm);
					}
				}
			}
			else if( index < enemyBase_.childUnits.Count )
			{
				var child = this.enemyBase_.getChild(index);
				if (UnitActionUtility.isValid(child)) {
					callback(child, prm);
				}
			}
			break;
		case UnitActionPartType.Self:
			if (UnitActionUtility.isValid(this.unitBase_)) {
				callback(this.unitBase_, prm);
			}
			break;				
		}
	}

	// ---------------------------------------------
	// 攻撃：アクション実行カウント開始
	protected override void orderOperateAction(OrderController.Operate operate, OrderController orderCtrl)
	{
		var isForcePlay = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.ForcePlayFlag);

		var childType = (UnitActionPartType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.ChildType);

		switch(childType)
		{
		case UnitActionPartType.Crue:
		{
			bool global = (orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.childIndex_g) < 0);
			int childCount = global ? this.enemyBase_.CrueCountLives : this.enemyBase_.CrueCount;
			this.playAction(operate, orderCtrl, childCount, isForcePlay, global, (_enemyBase, _index, _id, _aliveOnly)=>
			{
				return _enemyBase.getCrue(_index, _id, _aliveOnly);
			} );
			break;
		}
		case UnitActionPartType.Part:
		{
			this.playAction(operate, orderCtrl, this.enemyBase_.ChildCount, isForcePlay, 0, (_enemyBase, _index, _id, _)=>
			{
				return _enemyBase.getChild(_index, _id);
			} );
			break;
		}
		case UnitActionPartType.Self:
		{
			if(operate==OrderController.Operate.Invoke)
			{
				if (this.IsInFinishAction) {
					// 非同期実行の対応で参照リストを差し替えたが、finishに当たってしまいバグるのでスキップ
					break;
				}
				var actionIndex = orderCtrl.cache.getOrderParamAsInt(UnitActionOrderParamKey.ActionIndex);
				var actionName = orderCtrl.cache.getOrderParamAsString(UnitActionOrderParamKey.ActionName);
				var setActionName = getActionName(this.enemyBase_, actionIndex, actionName);
				var excludeSame = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.excludeSameFlag_g);
				this.enemyBase_.SetMainActionByName(setActionName, excludeSame, isForcePlay, 0.0f);
			}
			break;
		}
		}
	}

	protected override void orderOperateActionFinish(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate==OrderController.Operate.Invoke)
		{
			SetAction(null);
		}
	}
	
	private static string getActionName(EnemyBase enemyBase, int actionIndex, string actionName)
	{
		if (!string.IsNullOrEmpty(actionName)) {
			return actionName;
		}
		return enemyBase.getMainActionName(actionIndex);
	}

	private void playAction<T>(OrderController.Operate operate, OrderController orderCtrl, int childCount, bool force, T prm, Func<EnemyBase, int, string, T, UnitBase> get )
	{
		var childIndex = orderCtrl.cache.getOrderParamAsInt(UnitActionOrderParamKey.ChildIndex);
		var actionIndex = orderCtrl.cache.getOrderParamAsInt(UnitActionOrderParamKey.ActionIndex);
		var actionName = orderCtrl.cache.getOrderParamAsString(UnitActionOrderParamKey.ActionName);
		var hitPoint = orderCtrl.cache.getOrderParamAsFloat(UnitActionOrderParamKey.HitPoint);
		var excludeSame = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.ExcludeSameFlag);
		if (childIndex < 0) {
			// global
			if(childCount <= orderCtrl.count) {
				return;
			}

			var progressTM = this.progressTime_ - orderCtrl.beganTime;
			var spnTime = orderCtrl.cache.getOrderParamAsFloat(UnitActionOrderParamKey.DelaySeconds);
			var maxIndex =  (spnTime<=0) ? childCount : Mathf.Min( childCount, Mathf.RoundToInt(progressTM/spnTime) );
			string modelName = null;

			while(orderCtrl.count < maxIndex) {
				string modelNameOrg;
				if(modelName == null) {
					modelNameOrg = orderCtrl.cache.getOrderParamAsString(UnitActionOrderParamKey.ModelName);
					modelName = parseModelName( this.enemyBase_, modelNameOrg );
				}
				var unit = get( this.enemyBase_, orderCtrl.count, modelName, prm );
				if (unit != null) {
					var setActionName = getActionName(unit.EnemyBase, actionIndex, actionName);
					unit.EnemyBase.SetMainActionByName( setActionName, excludeSame, force, hitPoint );
				}
				orderCtrl.count++;
			}
		}else{
			// index
			if (childIndex < childCount) {
				if(operate==OrderController.Operate.Invoke)
				{
					var target = get( this.enemyBase_, childIndex, null, prm );
					if(target != null)
					{
						var setActionName = getActionName(target.EnemyBase, actionIndex, actionName);
						target.EnemyBase.SetMainActionByName( setActionName, excludeSame, force, hitPoint );
					}
				}
			}
		}
	}

	private static string parseModelName(EnemyBase enemyBase, string modelName)
	{
		int index;
		if(string.IsNullOrEmpty(modelName) || !int.TryParse(modelName, out index))
			return modelName;
		return enemyBase.enemyParams.childIds[index];
	}
	
	// ---------------------------------------------
	// ロックオン：常時ロック対象の有無
	protected override void orderOperateEnableLockOn(OrderController.Operate operate, OrderController orderCtrl)
	{
		switch(operate)
		{
		case OrderController.Operate.Invoke:
		{
			var enableFlag = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.enableFlag_g);
			this.orderUnitCallback(orderCtrl, UniRx.Tuple.Create(enableFlag), setEnableLockFunc_g_); 
			break;
		}
		}
	}
	
	// ---------------------------------------------
	// ロックオン：常時ロック対象から除外
	protected override void orderOperateDisableLockOn(OrderController.Operate operate, OrderController orderCtrl)
	{
		switch(operate)
		{
		case OrderController.Operate.Invoke:
		{
			var unlockFlag = false;
			this.orderUnitCallback(orderCtrl, UniRx.Tuple.Create(unlockFlag), setEnableLockFunc_g_); 
			break;
		}
		
		case OrderController.Operate.Finish:
		{
			var lockFlag = true;
			this.orderUnitCallback(orderCtrl, UniRx.Tuple.Create(lockFlag), setEnableLockFunc_g_); 
			break;
		}
		}
	}

	private static readonly Action<UnitBase, UniRx.Tuple<bool>> setEnableLockFunc_g_ = (unitBase, prm)=>
	{
		var flag = prm.Item1;
		unitBase.EnableLock = flag;
	};

	// ---------------------------------------------
	// ロックオン：常時ロック対象の設定
	protected override void orderOperateSetLockAlias(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke)
			return;

		var depth = orderCtrl.cache.getOrderParamAsInt(UnitActionOrderParamKey.ParentDepth);
		var senderUnit = this.unitBase_;
		for(int i=0; i<depth; ++i)
		{
			var senderEnemy = senderUnit.EnemyBase; 
			var nextTarget = (UnitBase)null;
			nextTarget = senderEnemy.parentUnit;
			if(nextTarget == null) nextTarget = senderEnemy.ShipUnit;
			if(nextTarget == null) return;
			senderUnit = nextTarget;
		}
		var index = orderCtrl.cache.getOrderParamAsInt(UnitActionOrderParamKey.TargetIndex);
		var target = (index >= 0) ? senderUnit.getTargetBase()[index] : null;

		setLockAliasFunc_g_(this.unitBase_, UniRx.Tuple.Create(this, orderCtrl, target)); 
	}

	private static readonly Action<UnitBase, UniRx.Tuple<EnemyActionCtrl, OrderController, TargetBase>> setLockAliasFunc_g_ = (_unitBase, _prm)=>
	{
		var orderCtrl = _prm.Item2;
		var target = _prm.Item3;
		var targets = _unitBase.getTargetBase();
		for(int i=0, n=targets.Count; i<n; ++i)
		{
			var t = targets[i];
			t.aliasTarget_ = target;
		}
	};
	
	// ---------------------------------------------
	// 不動点射撃対象の設定
	protected override void orderOperateSetTargetLine(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;
		var type    = (EnemyTargetLine.TargetType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.TargetLineTargetType);
		var oneShot = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.OneShotFlag);
		this.unitBase_.EnemyBase.setTargetLine(type, oneShot);
	}
	
	// ---------------------------------------------
	// 当たり判定：無効有効の設定
	protected override void orderOperateEnableCollider(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Update)
		{
			var nodeId     = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
			var colliderEnabled  = operate==OrderController.Operate.Finish;
			var ignorePush = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.ignorePushColliderFlag_g);
			var ignoreChild = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.IgnoreChildFlag);
			setColliderEnabled(nodeId, this.enemyBase_.transform, colliderEnabled, ignorePush, ignoreChild);
		}
	}
	
	// ---------------------------------------------
	// 当たり判定：兵器に対する無効有効を設定
	protected override void orderOperateToggleCollider(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Invoke)
		{
			this.orderUnitCallback(orderCtrl, UniRx.Tuple.Create(orderCtrl), setColiderEnabledFunc_g_); 
		}
	}

	private static readonly Action<UnitBase, UniRx.Tuple<OrderController>> setColiderEnabledFunc_g_ = (unitBase, prm)=>
	{
		var orderCtrl = prm.Item1;
		var nodeId     = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
		var colliderEnabled  = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.enableFlag_g);
		var ignorePush = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.ignorePushColliderFlag_g);
		var ignoreChild = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.IgnoreChildFlag);
		setColliderEnabled(nodeId, unitBase.transform, colliderEnabled, ignorePush, ignoreChild);
	};

	private static readonly int pushLayer_g_ = LayerMask.NameToLayer("PushBack");

	private static void forEachUnitTransform<T>(Transform tr, T prm, Action<Transform, T> func)
	{
		using(var container = TemporaryListPool.alloc<UnitBase>())
		{
			var unitBaseList = container.List;
			for(int i=0; i<tr.childCount; ++i) {
				var childTr = tr.GetChild(i);
				unitBaseList.Clear();
				childTr.GetComponents(unitBaseList);
				if(0 < unitBaseList.Count) continue;
				{
					func(childTr, prm);
					forEachUnitTransform(childTr, prm, func);
				}
			}
		}
	}
	private static void setColliderEnabled( string nodeId, Transform tr, bool colliderEnabled, bool ignorePush, bool ignoreChild)
	{
		using(var container = TemporaryListPool.alloc<Collider>()) {
			var colliderList = container.List;
			if( string.IsNullOrEmpty( nodeId ) == false ) {
				var obj = Util.FindChildObjectRecursive( tr, nodeId );
				if( obj == null ) {
					return;
				}
				var col = obj.GetComponent<Collider>();
				if( col == null ) {
					return;
				}
				colliderList.Add(col);
			}else{
				if(ignoreChild) {
					forEachUnitTransform(tr, colliderList, (_tr, _list)=> {
						Collider col = _tr.GetComponent<Collider>();
						if (col == null) {
							return;
						}
						_list.Add(col);
					});
				}else{
					tr.GetComponentsInChildren<Collider>(colliderList);
				}
			}
			
			for( var i=0; i<colliderList.Count; ++i ) {
				var col = colliderList[i];
				if( ignorePush && col.gameObject.layer == pushLayer_g_ )
					continue;
				col.enabled = colliderEnabled;
			}
		}

	}

	// ---------------------------------------------
	// ロックオン：再ロック誘導の有効無効
	protected override void orderOperateDisableRelock(OrderController.Operate operate, OrderController orderCtrl)
	{
		switch(operate)
		{
		case OrderController.Operate.Invoke:
		{
			this.orderUnitCallback(orderCtrl, UniRx.Tuple.Create(this, orderCtrl, false), setIsEnableAutoRetagetFunc_g);
			break;
		}
		
		case OrderController.Operate.Finish:
		{
			this.orderUnitCallback(orderCtrl, UniRx.Tuple.Create(this, orderCtrl, true), setIsEnableAutoRetagetFunc_g);
			break;
		}
		}
	}

	private static readonly Action<UnitBase, UniRx.Tuple<EnemyActionCtrl, OrderController, bool>> setIsEnableAutoRetagetFunc_g = (_unitBase, _prm)=>
	{
		var orderCtrl = _prm.Item2;
		var flag = _prm.Item3;
		_unitBase.LockCtrl.IsEnableAutoRetarget = flag;
	};
	
	// ---------------------------------------------
	// 演出：モーションの停止
	protected override void orderOperateDisableMotion(OrderController.Operate operate, OrderController orderCtrl)
	{
		switch(operate)
		{
		case OrderController.Operate.Invoke:
			if(this.enemyBase_.myAnimator != null) {
				this.enemyBase_.myAnimator.enabled = false;
			}
			break;
		
		case OrderController.Operate.Finish:
			if(this.enemyBase_.myAnimator != null) {
				this.enemyBase_.myAnimator.enabled = true;
			}
			break;
		}
	}

	// ---------------------------------------------
	protected override void orderOperateToggleChangeDamagePopup(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke)
			return;
		var enabled = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.EnableFlag);
		this.enemyBase_.isChangeDamagePopup = enabled;
	}
	
	// ---------------------------------------------
	// 効果：撃破、消滅
	protected override void orderOperateExtermination(OrderController.Operate operate, OrderController orderCtrl)
	{
		if (editMode_) {
			editKill = true;
			return;
		}
		
		if(operate != OrderController.Operate.Invoke)
			return;
		
		var prmIncludeSelf = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.includeSelfFlag_g);
		var prmChildIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.childIndex_g);
		var um = UnitManager.Instance;
		var list = um.TemporaryUnitBaseList;
		list.Clear();
		
		var extType = orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.exterminationType_g);
		switch(extType)
		{
		case 0:
			list.Add(this.unitBase_);
			prmIncludeSelf = true;
			break;
		case 1:
			//本体
			list = um.getEnemyLegion(this.enemyBase_.GetLegionId(), list);
			break;
		case 2:
			//敵グループ
			list = um.getEnemyGroup(this.enemyBase_.GetGroupId(), list);
			break;
		case 3:
			//子
			for( var i=0; i<this.enemyBase_.childUnits.Count; ++i ) {
				if (prmChildIndex < 0 || prmChildIndex == i) {
					var unitBase = this.enemyBase_.childUnits[i];
					if (unitBase != null) {
						if (unitBase.isAlive) {
							list.Add(unitBase);
						}
					}
				}
			}
			break;
		case 4:
			//子供の兵士
			list.AddRange(this.enemyBase_.CrueUnits);
			break;
		case 5:
			//生成中の敵全員
			list = UnitManager.Instance.getEnemyList();
			break;
		}
		
		// prmIncludeSelfチェック
		if(list.Contains(this.unitBase_) != prmIncludeSelf)
		{
			if(prmIncludeSelf)
			{
				list.Add(this.unitBase_);
			}
			else
			{
				list.Remove(this.unitBase_);
				foreach(var childUnit in this.enemyBase_.childUnits)
				{
					list.Remove(childUnit);

				}
			}
		}
		
		foreach(var unitBase in list) {
			if (unitBase != null) {
				if (unitBase.gameObject != null && unitBase.isAlive && unitBase.getHitPoint() > 0) {
					var isOneshot = !orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.playEffectFlag_g) && (this.unitBase_ != unitBase);
					unitBase.EnemyBase.RequestDestroy((EnemyBase.DestroyMode)orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.enemyDestroyType_g), isOneshot);
				}
			}
		}
	}
	

	// ---------------------------------------------
	// 11.効果：デモの再生
	protected override void orderOperateDemo(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;

		this.enemyBase_.isDemoFinish = false;
		var type = (UnitActionDemoType)orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.demoType_g);
		switch(type)
		{
		case UnitActionDemoType.BossAppearInfoBegin:
			this.sendActionEvent( BattleScriptActionEventType.EnemyAppearDemoStart );
			Battle.Instance.CutMan.play(CutDemoManager.CutType.BossWarning, false, this.unitBase_, true, ()=>
			{
				this.sendActionEvent( BattleScriptActionEventType.EnemyAppearDemoEnd );
				this.enemyBase_.isDemoFinish = true;
				this.enemyBase_.setEnableGame(true);
			} );
			break;
		
		case UnitActionDemoType.BossDefeatInfoBegin:
			this.sendActionEvent( BattleScriptActionEventType.EnemyDefeatDemoStart );
			Battle.Instance.CutMan.play(CutDemoManager.CutType.BossDefeated, false, this.unitBase_, true, ()=>
			{
				this.sendActionEvent( BattleScriptActionEventType.EnemyDefeatDemoEnd );
				this.enemyBase_.isDemoFinish = true; 
			} );
			break;
		
		case UnitActionDemoType.BossEscapeInfoBegin:
			this.sendActionEvent( BattleScriptActionEventType.EnemyDefeatDemoStart );
			Battle.Instance.CutMan.play(CutDemoManager.CutType.BossEscaped, false, this.unitBase_, true, ()=>
			{
				this.sendActionEvent( BattleScriptActionEventType.EnemyDefeatDemoEnd );
				this.enemyBase_.isDemoFinish = true; 
			} );
			break;
		
		case UnitActionDemoType.TutorialSuccess:
			break;
		
		case UnitActionDemoType.SlowMotionStart:
			Battle.Instance.AreaMan.StartSlowMotion();
			break;
		
		case UnitActionDemoType.SlowMotionEnd:
			Battle.Instance.AreaMan.EndSlowMotion();
			break;
		}
	}
	// ---------------------------------------------
	// 12.効果：ディゾルブ表示消滅
	protected override void orderOperateDissolve(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;
		var time = orderCtrl.order.ActionTime;
		this.enemyBase_.SetActiveDissolve(time, orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.finishScale_g));
	}
	
	// ---------------------------------------------
	// 13.効果：ディゾルブ表示出現
	protected override void orderOperateAppear(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;
		
		var ratio = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ratio_g);
		var time = orderCtrl.order.ActionTime;
		var delay = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.delaySeconds_g);
		var effect = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.playEffectFlag_g);
		var recursive = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.recursiveFlag_g);
		var effectName = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.effectName_g);
		this.enemyBase_.Spawn(ratio, time, delay, effect, recursive, effectName);
	}

	// ---------------------------------------------
	// 効果：ブレークダウン演出で沈む
	protected override void orderOperateBreakdown(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;

		var hpr = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ratio_g);
		this.enemyBase_.Brakedown(hpr, 2f);
	}
	
	protected override void orderOperateBreakdownDefense(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;

		// 防衛拠点のみ動作
		if (this.enemyBase_.isDefenseUnit() == false) {
			return;
		}
		
		var breakdown = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.enableFlag_g);
		if (breakdown) {
			this.enemyBase_.Brakedown(0.5f, 2f);
			var area = Battle.Instance.AreaMan;
			area.FinishCondition.countDestroyTarget(this.enemyBase_.GetEnemyId());
		} else {
			this.enemyBase_.Brakedown(1.0f, 2f);
		}
	}

	// ---------------------------------------------
	// 効果：ダメージ・射撃・密着判定をしない
	protected override void orderOperateInvisibleFlash(OrderController.Operate operate, OrderController orderCtrl)
	{
		switch(operate)
		{
		case OrderController.Operate.Invoke:
		{
			var time = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.delaySeconds_g);
			var hpr  = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.ratio_g);
			this.enemyBase_.SetInvincible( time, hpr);
			break;
		}
		
		case OrderController.Operate.Finish:
		{
			var time = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.releaseSeconds_g);
			var hpr = 0.0f;
			this.enemyBase_.SetInvincible( time, hpr);
			break;
		}
		}
	}
	
	// ---------------------------------------------
	// 効果：弾痕を消す
	protected override void orderOperateEraseBullets(OrderController.Operate operate, OrderController orderCtrl)
	{
		switch(operate)
		{
		case OrderController.Operate.Invoke:
			this.unitBase_.isVanishBullet  = true;
			this.unitBase_.isForceVanishBullet = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.forceVanishFlag_g);
			if(this.enemyBase_ != null) this.enemyBase_.stopShot(false);
			break;
		case OrderController.Operate.Finish:
			this.unitBase_.isVanishBullet  = false;
			this.unitBase_.isForceVanishBullet = false;
			break;
		}
	}
	// ---------------------------------------------
	// 効果：指定部位を弱点としてマーク
	protected override void orderOperateWeakTarget(OrderController.Operate operate, OrderController orderCtrl)
	{
		switch(operate)
		{
		case OrderController.Operate.Invoke:
		{
			var lockCtrl = BattleUI.BattleUICtrl.Instance.LockCtrl;
			var isEnable = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.enableFlag_g);
			var partsIdx = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.partsIndex_g);
			var targets = this.unitBase_.getTargetBase();
			if(partsIdx < 0)
			{
				for(int i=0; i<targets.Count; ++i)
				{
					if(isEnable) {
						lockCtrl.createWeakLockCursor(targets[i]);
					}else{
						lockCtrl.stopWeakLockCursor(targets[i]);
					}
				}
			}
			else
			{
				if(targets.Count <= partsIdx)
					break;
				
				var target = targets[partsIdx];
				if(isEnable) {
					lockCtrl.createWeakLockCursor(target);
				}else{
					lockCtrl.stopWeakLockCursor(target);
				}
			}
			break;
		}
		case OrderController.Operate.Finish:
		{
			var residue = orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.residueFlag_g);
			if(residue) {
				break;
			}
			var lockCtrl = BattleUI.BattleUICtrl.Instance.LockCtrl;
			var targets = this.unitBase_.getTargetBase();
			var partsIdx = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.partsIndex_g);
			if(partsIdx < 0)
			{
				for(int i=0; i<targets.Count; ++i)
				{
					lockCtrl.stopWeakLockCursor(targets[i]);
				}
			}
			else
			{
				if(targets.Count <= partsIdx)
					break;
				lockCtrl.stopWeakLockCursor(targets[partsIdx]);
			}
			break;
		}
		}
	}
	// ---------------------------------------------
	// 効果：ロックに対して、チャンスゲージを表示
	protected override void orderOperateChanceGauge(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Invoke) // updateは継続される&目標指定時は0秒
		{
			this.sendActionEvent( BattleScriptActionEventType.EnemyChanceTimeStart );
			var lockCtrl = BattleUI.BattleUICtrl.Instance.LockCtrl;
			var targetIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.targetIndex_g);
			var time = orderCtrl.order.ActionTime;
			if(time <= 0.0f)
			{
				time = this.Action.FinishTime - orderCtrl.beganTime;
			}
		
			var targets = this.unitBase_.getTargetBase();
			var targetAll = (targetIndex < 0);
			for(int i=0; i<targets.Count; ++i)
			{
				if(targetAll || targetIndex == i)
				{
					lockCtrl.createChanceGauge(targets[i], time);
				}
			}
			
			BattleNavigator.NavigatorManager.Instance.chanceTimingBoss();
		}
	}
	// ---------------------------------------------
	// 効果：ロックに対して、ゲージを表示し、満たすと指定部位撃破
	protected override void orderOperateLimitGauge(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Invoke) // updateは継続される&目標指定時は0秒
		{
			this.sendActionEvent( BattleScriptActionEventType.EnemyChargeAttackChargeStart );
			this.enemyBase_.IsStopedLimit = false;
			var lockCtrl = BattleUI.BattleUICtrl.Instance.LockCtrl;
			var targetIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.targetIndex_g);
			var targets = this.unitBase_.getTargetBase();
			if (targets != null && targetIndex < targets.Count) {
				var time = orderCtrl.order.ActionTime;
				if(time <= 0.0f)
				{
					time = this.Action.FinishTime - orderCtrl.beganTime;
				}
				lockCtrl.createLimitGauge(targets[targetIndex], time, this.unitBase_.getChargeHitPoint(), false, (_isBreaked)=>
				{
					if(_isBreaked) {
						this.sendActionEvent( BattleScriptActionEventType.EnemyChargeAttackChargeBreak );
					}else{
						this.sendActionEvent( BattleScriptActionEventType.EnemyChargeAttackAttackStart );
					}
				} );
			}
		}
		else if (operate == OrderController.Operate.Finish) {
			this.enemyBase_.IsStopedLimit = false;
		}
	}
	// ---------------------------------------------
	// 効果：上下方向の向きをリセット
	protected override void orderOperateLevelOff(OrderController.Operate operate, OrderController ctrl)
	{
		if(operate == OrderController.Operate.Finish)
			return;
		
		float progressTM;
		float interpolation;
		float inplRate;

		this.inplRateCalc(ctrl, out progressTM, out interpolation, out inplRate, true);
		
		// 指定軸を中心に回転
		var transInfo = this.getTransformInfo(false);
		var pole = Quaternion.Euler(transInfo.Turn) * transInfo.Rotation;
		var poleForward = pole * Vector3.forward;
		if (poleForward.x == 0 && poleForward.z == 0) {
			// 子は親に向き合う
			var lockTarget = lockCtrl_.getLockTarget();
			if (lockTarget != null) {
				poleForward  = lockTarget.transform.position - basePosition_;
			} else {
				poleForward  = (- basePosition_);
			}
			poleForward.y = 0;
			poleForward = poleForward.sqrMagnitude != 0 ? poleForward.normalized : Vector3.forward;
		} else if (poleForward.y != 0) {
				poleForward.y = 0;
				poleForward = poleForward.normalized;
		}
		var targetAngle = Quaternion.LookRotation(poleForward).eulerAngles;
		var nextValue = UnitActionUtility.clampAngles(targetAngle - pole.eulerAngles);

		var interpolateType = (UnitActionInterpolateType)ctrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
		switch(interpolateType)
		{
		case UnitActionInterpolateType.Speed:
			var magnitude = nextValue.magnitude;
			if( magnitude > float.Epsilon ) {
				transInfo.Turn += nextValue * Mathf.Min(1.0f, ctrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g)*inplRate*Common.AppTime.DeltaTime/magnitude);
			}
			break;
		case UnitActionInterpolateType.Coeff:
			transInfo.Turn += nextValue * interpolation;
			break;
		default:
			if( getNextInplRate(interpolateType, ctrl, ref inplRate) == false ) break;
			transInfo.Turn += nextValue * advanceRate(ctrl.f, inplRate);
			ctrl.f = inplRate;
			break;
		}
	}
	
	// ---------------------------------------------
	// 効果：攻撃のデフォルト種別を切り替え
	protected override void orderOperateSetDefaultShot(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Invoke)
		{
			this.enemyBase_.defaultShotIndex = orderCtrl.cache.getOrderParamAsInt(ActionCtrlBase.shotIndex_g);
		}
	}
	
	// ---------------------------------------------
	// 効果：攻撃が撃てないときにフォールバックを許可
	protected override void orderOperateSetShotIndexFallback(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Invoke)
		{
			this.enemyBase_.isEnableShotIndexFallback = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.EnableFlag);
		}
	}
	
	// ---------------------------------------------
	// 狙い：ロックオンの部位を切り替え（追加）
	protected override void orderOperateSetAttachNodeType(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Invoke)
		{
			this.enemyBase_.SetReferenceNode((EnemyBase.NodeType)orderCtrl.cache.getOrderParamAsEnum(ActionCtrlBase.nodeType_g), orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.interpolation_g));
		}
	}
	
	private void updateTargetTraceNode(TargetTraceNode ttn)
	{
		var transInfo = this.getNodeTransformInfo(ttn.nodeName, isLocal: false);
		var nextLookTargetPosition = this.unitBase_.LockCtrl.getLastTargetPosition();
		var currentRotation = transInfo.GlobalRotation;
		var direction = nextLookTargetPosition - transInfo.GlobalPosition;
		var targetRotation = Quaternion.LookRotation( direction, Vector3.up );
		var rotateSpeed = ttn.speed * Common.AppTime.DeltaTime;
		var nextRotation = Quaternion.RotateTowards( currentRotation, targetRotation, rotateSpeed );
		var euler = nextRotation.eulerAngles;
		var current = transInfo.Angles;
		var nextEuler = new Vector3(
			Mathf.DeltaAngle(current.x, euler.x),
			Mathf.DeltaAngle(current.y, euler.y),
			Mathf.DeltaAngle(current.z, euler.z)
			);
		transInfo.Turn += nextEuler;
	}
	
	private class TargetTraceNode
	{
		public string nodeName;
		public float speed;
	}

	private readonly Dictionary<uint, TargetTraceNode> targetTraceNodes_ = new Dictionary<uint, TargetTraceNode>(4);
	
	protected override void orderOperateSetTargetTraceNode(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke)
		{
			return;
		}
		
		var nodeName = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
		var speed    = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g);
		var isEnabled= orderCtrl.cache.getOrderParamAsBool(ActionCtrlBase.enableFlag_g);
		
		var transInfo = this.getNodeTransformInfo(nodeName, isLocal: false);
		if( transInfo == null ) {
			return;
		}
		var key = PMath.CRC32.compute(nodeName, uint.MaxValue);
		if(!isEnabled)
		{
			this.targetTraceNodes_.Remove(key);
			return;
		}
		
		TargetTraceNode ttn;
		if(!this.targetTraceNodes_.TryGetValue(key, out ttn))
		{
			ttn = new TargetTraceNode();
			this.targetTraceNodes_[key] = ttn;
		}
		ttn.nodeName = nodeName;
		ttn.speed    = speed;
	}
	// ---------------------------------------------
	// 効果：角度制限を設定
	protected override void orderOperateSetLimitAngle(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke)
		{
			return;
		}
		var nodeName   = orderCtrl.cache.getOrderParamAsString(ActionCtrlBase.nodeName_g);
		var speed      = orderCtrl.cache.getOrderParamAsFloat(ActionCtrlBase.speed_g);
		var limitAngle = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.limitAngles_g);
		var offset     = orderCtrl.cache.getOrderParamAsVector3(ActionCtrlBase.angles_g);
		
		var transInfo = this.getNodeTransformInfo(nodeName, isLocal: false);
		if( transInfo == null ) {
			return;
		}
		transInfo.limitAngles       = (limitAngle == Vector3.zero) ? new Vector3?() : limitAngle;
		transInfo.limitOffsetAngles = (offset     == Vector3.zero) ? new Vector3?() : offset;
	}
	
	// ---------------------------------------------
	protected override void orderOperateScaleChange(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate == OrderController.Operate.Finish) /* 終了というなの何もしない「DELETE」 */ {
			return;
		}

		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, false);
		
		var node = orderCtrl.cache.getOrderParamAsString(UnitActionOrderParamKey.NodeName);
		var isLocal = true;
		
		var transInfo = !string.IsNullOrEmpty(node) ? this.getNodeTransformInfo(node, isLocal) : this.getTransformInfo(isLocal);
		if( transInfo == null ) {
			return;
		}
		var curScale = transInfo.Transform.localScale;
		var endScale = orderCtrl.cache.getOrderParamAsVector3(UnitActionOrderParamKey.Scale);
		var nextValue = endScale - curScale;
		if(UnitActionUtility.isEnable(ref nextValue))
		{
			var interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
			switch(interpolateType)
			{
			case UnitActionInterpolateType.Speed:
				curScale += nextValue * Mathf.Min(1.0f, orderCtrl.cache.getOrderParamAsFloat(UnitActionOrderParamKey.Speed) * inplRate * Common.AppTime.DeltaTime / nextValue.magnitude);
				break;
			case UnitActionInterpolateType.Coeff:
				curScale += nextValue * interpolation;
				break;
			default:
				if( getNextInplRate(interpolateType, orderCtrl, ref inplRate) == false ) break;
				curScale += nextValue * advanceRate( orderCtrl.f, inplRate );
				break;
			}
			transInfo.Transform.localScale = curScale;
		}
		orderCtrl.f = inplRate;
	}
	// ---------------------------------------------
	protected override void orderOperateSetCameraDistanceScale(OrderController.Operate operate, OrderController orderCtrl)
	{
		if(operate != OrderController.Operate.Invoke) return;
		
		float progressTime, interpolation, inplRate;
		this.inplRateCalc(orderCtrl, out progressTime, out interpolation, out inplRate, false);

		var node = orderCtrl.cache.getOrderParamAsString(UnitActionOrderParamKey.NodeName);
		var isLocal = true;
		
		var transInfo = !string.IsNullOrEmpty(node) ? this.getNodeTransformInfo(node, isLocal) : this.getTransformInfo(isLocal);
		if( transInfo == null ) {
			return;
		}
		var ctrl = this.unitBase_.CameraDistanceScaleCtrl;
		ctrl.centerTrInfo = getTransformInfo(false);
		ctrl.scaleTrInfo = transInfo;
		ctrl.scaleDistanceRange = orderCtrl.cache.getOrderParamAsFloat(UnitActionOrderParamKey.Distance);
		ctrl.scaleStartDistance = orderCtrl.cache.getOrderParamAsFloat(UnitActionOrderParamKey.BeginDistance);
		ctrl.beginScale = orderCtrl.cache.getOrderParamAsVector3(UnitActionOrderParamKey.BeginScale);
		ctrl.endScale = orderCtrl.cache.getOrderParamAsVector3(UnitActionOrderParamKey.FinishScale);
		ctrl.interpolateType = (UnitActionInterpolateType)orderCtrl.cache.getOrderParamAsEnum(UnitActionOrderParamKey.InterpolateType);
	}

	// ---------------------------------------------
	// 効果：アクションイベントを送る
	protected override void orderOperateSendActionEvent(OrderController.Operate operate, OrderController ctrl)
	{
		if(operate != OrderController.Operate.Invoke)
			return;
		
		var type = ctrl.cache.getOrderParamAsString(ActionCtrlBase.actionEventName_g);
		this.sendActionEvent(type);
	}
	
	// ---------------------------------------------
	// 効果：特殊シグナルの通知
	protected override void orderOperateAnySignal(OrderController.Operate operate, OrderController ctrl)
	{
		if(operate != OrderController.Operate.Invoke)
			return;
		
		var type = OrderParamCacheHelper.getAnySignalType(ctrl.cache);
		switch(type)
		{
		case UnitActionAnySignalType.SetVcolonyBossAppear: {
			WaveManager.Instance.setVMediumBossAppear();
			break;
		}
		}
	}
	
	// ---------------------------------------------
	// 効果：エフェクト生成
	private EffectHolder createEffect(string effectId, Transform node, Vector3 ofsPos, Vector3 ofsAng, float scale, bool attach, bool sound3D, bool oneshot )
	{
		EffectHolder holder = null;
		EnemyEffect enemyEffect = EffectManager.Instance.getEnemyEffect(effectId);

		if(enemyEffect == null)
		{
			return null;
		}
		
		if (!unitBase_.isAlive) {
			return null;
		}

		if (!oneshot) {
			holder = new EffectHolder();
		}
		var pos = node.position + node.rotation * ofsPos;
		var rot = node.transform.eulerAngles + ofsAng;
		for(int index=0; index<enemyEffect.modelIds.Count; ++index) {
			string modelId = enemyEffect.modelIds[index];
			var elmScale = EnemyEffect.getScaleSafe(enemyEffect, index);
			var effect = attach ? EffectManager.Instance.create(modelId, node, ofsPos, Quaternion.Euler(ofsAng), elmScale * scale) : EffectManager.Instance.create(modelId, null, pos, Quaternion.Euler(rot), elmScale * scale);
			if(effect != null)
			{
				if(this.enemyBase_.isPlayingDemo) {
					Battle.Instance.CutMan.addExcludeEffectInDemo(this.enemyBase_, effect);
				}
				if (oneshot) {
					effect.playOneShot();
				} else if (holder != null) {
					if (enemyEffect.delays[index] > 0) {
						holder.delayFlags |= (1<<index);
					} else {
						effect.play();
					}
					holder.models.Add(effect);
				}
			}
		}
		for(int index=0; index<enemyEffect.soundIds.Count; ++index) {
			string soundId = enemyEffect.soundIds[index];
			var playingSoundId = Sound.Player.playSE(soundId);
			if (0 <= playingSoundId) {
				if (holder != null) {
					holder.seIds.Add(playingSoundId);
				}
			}
		}
		return holder;
	}

	// ---------------------------------------------
	public static float advanceRate(float prevProgress, float nextProgress)
	{
		return (prevProgress < 1.0f) ? (nextProgress - prevProgress) / (1.0f - prevProgress) : 1.0f;
	} 

	private static float rateToSine90(float rate, bool reverse)
	{
		if(reverse)
		{
			rate = 1.0f - ((float)Mathf.Sin(Mathf.PI * (0.5f + (0.5f*rate))));
		}
		else
		{
			rate = ((float)Mathf.Sin((Mathf.PI*0.5f) * rate));
		}
		return rate;
	} 

	private static float rateToSine180(float rate, bool reverse)
	{
		if(reverse)
		{
			var tmpRate = Mathf.Abs((float)Mathf.Sin(Mathf.PI * (0.5f + rate)));
			
			if( (rate % 2.0f) < 1.0f )
			{
				rate = 1.0f - tmpRate;
			}
			else
			{
				rate = tmpRate - 1.0f;
			}

		}
		else
		{
			rate = ((float)Mathf.Sin(Mathf.PI * rate));
		}
		return rate;
	} 
	

	private static float smoothStep(float rate)
	{
		return Mathf.SmoothStep(0.0f, 1.0f, rate);
	}
	
	private Vector3 rotateToYaw(float yaw, Vector3 turnAngles, float offset_z = 0.0f, float rate = 1.0f)
	{
		if(yaw != 0.0f)
		{
			var rolled = Mathf.Clamp(turnAngles.y * yaw, -90.0f, 90.0f) + offset_z;
			var current = baseAngles_.z;
			var shift = UnitActionUtility.clampAngle(rolled - current);
			turnAngles.z  += shift * rate;
		}
		else if(offset_z != 0.0f)
		{
			turnAngles.z = UnitActionUtility.clampAngle(turnAngles.z + offset_z - baseAngles_.z);
		}
		
		return turnAngles;
	}

	private bool hasLockCtrlChangePermission()
	{
		if(Battle.Instance.IsOnlineMode)
		{
			if(!Battle.Instance.IsHost)
			{
				// ホストでない場合は、同期敵のロック操作を行わない
				if(this.enemyBase_.enemyParams.isSynchroBoss ||
				  this.enemyBase_.enemyParams.isSynchroZako)
				  {
				  	return false;
				  }
			}
		}
		
		return true;
	}
	private void sendActionEvent(string type)
	{
		Battle.Instance.AreaMan.pushActionEvent(this.unitBase_, type);
	}
	
	private void sendActionEvent(BattleScriptActionEventType type)
	{
		Battle.Instance.AreaMan.pushActionEvent(this.unitBase_, type);
	}
	
	private static bool getNextInplRate(UnitActionInterpolateType type, OrderController orderCtrl, ref float inplRate)
	{
		if (!type.isLerp()) {
			return false;
		}
		var reverse = orderCtrl.cache.getOrderParamAsBool(UnitActionOrderParamKey.ReverceSineFlag);
		inplRate = EnemyActionCtrl.getNextInplRate(type, reverse, inplRate);
		return true;
	}

	public static float getNextInplRate(UnitActionInterpolateType interpolateType, bool isReverse, float inplRate)
	{
		switch(interpolateType)
		{
		case UnitActionInterpolateType.Liner: {
			return Mathf.Min(inplRate, 1.0f);
		}
		case UnitActionInterpolateType.Lerp: {
			return EnemyActionCtrl.rateToSine90(Mathf.Min(inplRate, 1.0f), isReverse);
		}
		case UnitActionInterpolateType.Round: {
			return Mathf.Abs(EnemyActionCtrl.rateToSine180(inplRate, isReverse));
		}
		case UnitActionInterpolateType.Loop: {
			return EnemyActionCtrl.rateToSine180(inplRate, isReverse);
		}
		case UnitActionInterpolateType.LoopSin: {
			return EnemyActionCtrl.rateToSine180(inplRate*2, isReverse);
		}
		case UnitActionInterpolateType.Smooth: {
			return EnemyActionCtrl.smoothStep(inplRate);
		}
		}

		inplRate = UnityEngine.Mathf.Clamp01(inplRate);
		Func<float, float> func;
		if (UnitActionInterpolateTypeHelper.easingFuncDict_g.TryGetValue((int)interpolateType, out func)) {
			return func(inplRate);
		}
		return 0f;
	}
}
