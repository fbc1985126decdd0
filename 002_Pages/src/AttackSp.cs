/*
 * Runs a special-skill attack on top of AttackBase through dash, attack and finish states. request
 * acts only while the parent's skill control reports an SP skill running, and it picks the next
 * combo command from the input direction. onChangeState prepares each state. Dash records the
 * start and target and can go straight to Attack. Attack ends the SP skill on the avatar provider.
 * Finish removes the camera lerp scale that Dash set under "spSkill". updateDash and updateAttack
 * run each frame, closing in on the target and advancing to Attack and then to Finish.
 */
using UnityEngine;
using Btl;

public sealed class AttackSp : AttackBase {
	public AttackSp()
		:base()
	{
	}
	
	// 攻撃の要求
	public override bool request(Vector3 dir, bool isCancelAttack)
	{

		var parentSkillCtrl = this.parentUnit_.SkillCtrl;
		if( false == parentSkillCtrl.IsExecSpSkill )
		{
			return false;
		}

		var inputDir = AttackDefine.getInputDir(dir);

		var comboPattern = getComboPattern(this.currentCommandId);
		if (comboPattern != null) {
			int nextCommandId = getCurrentDirCommand(inputDir);
			// A command id of 0 or less means the direction selects no follow-up command.
			if( 0 < nextCommandId ) {	// 攻撃が選択された
				var np = getComboPattern( nextCommandId );
				if( null != np )
				{
					// A step pattern only requests a step move and still returns false. Any other
					// pattern queues the next command and returns true.
					if (np.step) {
						parentUnit_.MoveCtrl.requestStepMove(BattleCameraCtrl.Instance.convertDirection(dir, parentUnit_.transform.up), null);
					}else{
						this.requestNextCommandId(nextCommandId, false, false, false);
						return true;
					}
				}
			}
		}

		return false;
	}

	public override bool receiveRequest(int commandId, ushort flag = 0)
	{
		// こっちが決まってたら先方が有効でもキャンセルしてあげる。
		if (AttackFlag.check (flag, AttackFlag.CounterAttack)) {
			// A counter-attack flag resets this attack before the base class handles the received
			// command.
			reset (false);
		}
		return base.receiveRequest (commandId, flag);
	}

	// アタックフラグを取得
	public override ushort getAttackFlag()
	{
		return base.getAttackFlag ();
	}


	// 状態遷移通知
	public override void onChangeState(State next, State prev)
	{
		switch (next) {
		case State.Dash:
			this.changeDash( next, prev );
			break;
		case State.Attack:
			this.changeAttack( next, prev );
			break;
		case State.Finish:
			this.changeFinish( next, prev );
			break;
		}
	}

	// ダッシュ初期化
	private void changeDash(State next, State prev)
	{
		var mdlCtrl = this.parentUnit_.AvatarCtrl;
		var lockCtrl = parentUnit_.LockCtrl;
		var moveCtrl = this.parentUnit_.MoveCtrl;


		// 移動距離初期化
		this.movedDistance_ = 0.0f;
		
		// 移動開始位置
		this.dashStartPosition_ = parentUnit_.transform.position;
		
		// 目標位置
		// 攻撃距離を残したポジション
		this.targetPosition_ = lockCtrl.getLastTargetPosition();
		this.targetRadius_ = lockCtrl.getLastTargetRadius();
		// If the target is already within approach range, or the dash is to be skipped, this
		// handler changes straight to Attack. finishMove still runs after that in either case.
		this.moveDirection_ = ( this.targetPosition_ - this.dashStartPosition_ ).normalized;
		// ユーザー自身“現在”ならカメラを専用に
		if (UnitManager.Instance.isCurrentPlayer(parentUnit_)) {
			// The "spSkill" camera scale set here for the current player is removed again in
			// changeFinish.
			BattleCameraCtrl.Instance.setTempLerpScale( "spSkill", new Vector3( 0.5f, 0.5f, 0.33f ) );
		}



		// すでに必要距離にいる場合はスキップ
		// または SPのみ即時ダッシュが入った場合はスキップ
		if (this.checkNotApproachRange( this.calcTargetDist() )
			|| this.isSkipDashState())
		{
			// ダッシュしない
			this.changeState(State.Attack);
		}

		// NOTE : 必要なさそう、ダッシュの直前に移動コマンドが発火する可能性考慮
		// 固定化
		moveCtrl.finishMove();
	}

	// 攻撃初期化
	private void changeAttack(State next, State prev)
	{
		if (null != parentUnit_.AvatarCtrl) {
			// Entering Attack ends the SP skill on the avatar's provider.
			parentUnit_.AvatarCtrl.getProvider().endSpSkill();

			if (UnitManager.Instance.isCurrentPlayer(parentUnit_)) {
			}
		}
	}

	private void changeFinish(State next, State prev)
	{
		// もしも居たら告知の外法を解く
		// 一応。
		if (UnitManager.Instance.isCurrentPlayer(parentUnit_)) {
			BattleCameraCtrl.Instance.resetTempLerpScale("spSkill");
		}
	}

	// ダッシュ更新
	public override void updateDash()
	{
        base.updateDash();
		// Dash中は必ず止める
		var moveCtrl = this.parentUnit_.MoveCtrl;
		// Ordinary movement is reset every dash frame, and the unit moves only through
		// executeDash.
		moveCtrl.resetMove();

		// Move
		var targetDist = this.calcTargetDist();
		// The dash ends once the target is within the current command's attack range. For example,
		// with an attackRange of 2.0, a distance of 1.5 switches to Attack. It also ends at stop
		// range, on exceeding the dash distance, or when executeDash returns false.
		var endDist = comboPatterns.patternList [currentCommandId].attackRange;

		// 距離が近い時も、止まった時も終了
		// 移動が長すぎる場合もダッシュ終了
		if (targetDist <= endDist || this.checkStopRange(targetDist) || this.checkDashRange( this.movedDistance_ ))
		{
			this.changeState( State.Attack );
			return;
		}
		
		if ( false == this.executeDash() ) {
			// 終了
			this.changeState( State.Attack );
		}
	}

	// 攻撃中
	public override void updateAttack()
	{
		base.updateAttack();

		// MovePotisonKeepingはFinishでの実行になっているが
		// ここで動いても(比較的)許容できそうなのでスキルの場合は自由に動けてしまう。
		// 専用の処理用クラスを作って分けるべきかも。
		var moveCtrl = parentUnit_.MoveCtrl;
		moveCtrl.resetMove();

		// 距離系
		var distance = calcTargetDist();

		// 止まってね
		// 中間点まで最大距離オーバー
		if( checkStopRange(distance) || this.checkDashRange( this.movedDistance_ ))
		{
		}
		// 入力を受け取ったのでここから追跡を開始
		// まだ急加速しとき
		else if( this.checkStartChaseAnimRatio()) {
			// During the chase window the unit keeps dashing unless a knockback aborts it. Past
			// stop range or the dash distance limit, it does not chase at all.
			if( this.isKnockBackAbortDash() ) {
				// ぶっ飛ばされたので追跡行動を終了
			} else {
				this.executeDash();
			}
		}

		BattleCameraCtrl.Instance.skipDelayTarget();

		// 攻撃終了時
		var mdlCtrl = this.parentUnit_.AvatarCtrl;
		if ( null != mdlCtrl ) {
			var base_normalized_time = 1.0f;
			// A normalized time of 1.0 means the current animation state has played to its end,
			// which moves the attack to Finish.
			if( mdlCtrl.isAnimEndCurrentState( base_normalized_time ) ) {
				//これも向こうに投げても良いが、今は面倒なのでここで処理
				changeState(State.Finish);
			}
		}
	}
}
