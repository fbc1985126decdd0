/*
 * Turns directional input into combo command requests and runs the dash, attack and finish phases
 * of a melee combo. request finds the next command for the input direction and may swap it for an
 * extended command when a trigger set passes. It then either starts a step move or queues the
 * command. onChangeState sets up each phase as it is entered. updateDash and updateAttack run each
 * frame and share movedDistance_, the target data captured on entering Dash and calcTargetDist to
 * decide when chasing stops and when the attack hands over to Finish.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using ParameterTable;

public sealed class AttackStandard : AttackBase
{
	public AttackStandard()
	{
	}

	public override bool request(Vector3 dir, bool isCancelAttack)
	{
		// The direction is reduced to an InputDir, the same enum that indexes a pattern's
		// enableInput.
		AttackDefine.InputDir inputDir = AttackDefine.getInputDir(dir);
		ComboPatterns.ComboPattern comboPattern = getComboPattern(currentCommandId);
		if (comboPattern != null)
		{
			bool doJustAttack = checkJustAttack();
			bool useStandbyFlag = false;
			int commandId = getCurrentDirCommand(inputDir, isCancelAttack, doJustAttack, out useStandbyFlag);
			// A just attack found by timing is kept only when getCurrentDirCommand reports it
			// through useStandbyFlag.
			if (doJustAttack && !useStandbyFlag)
			{
				doJustAttack = false;
			}
			
			// Zero means no command for this input, so nothing is requested and false is returned.
			if (0 < commandId)
			{
				ComboPatterns.ComboPattern nextPattern = getComboPattern(commandId);
				if (nextPattern != null)
				{
					if (commandId != 0)
					{
						// When the pattern's trigger set passes for the unit, the command becomes
						// its extendCommandId, and the step check below uses that extended
						// pattern.
						if (checkExtendCommandTrigger(nextPattern))
						{
							commandId = nextPattern.extendCommandId;
							nextPattern = getComboPattern(commandId);
						}
					}
					
					// A step pattern moves the unit in the camera-relative direction with the
					// pattern's extraValues and returns false, so no combo command is queued.
					if (nextPattern.step)
					{
						Vector3 resultDir = BattleCameraCtrl.Instance.convertDirection(dir, parentUnit_.transform.up);
						parentUnit_.MoveCtrl.requestStepMove(resultDir, nextPattern.extraValues);
					}
					else
					{
						requestNextCommandId(commandId, isCancelAttack, doJustAttack);
						
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Queues a command from flags, for example the value built by getAttackFlag; a CounterAttack
	/// flag resets the combo with reset(false) first.
	/// </summary>
	public override bool receiveRequest(int commandId, ushort flag = 0)
	{
		if (comboPatterns.isExistCommand(commandId))
		{
			if (AttackFlag.check(flag, AttackFlag.CounterAttack))
			{
				reset(false);
			}
			requestNextCommandId(commandId, AttackFlag.check(flag, AttackFlag.CancelAttack), AttackFlag.check(flag, AttackFlag.JustAttack));
			return true;
		}
		return false;
	}

	public override ushort getAttackFlag()
	{
		ushort attackFlag = 0;
		if (requestCancelAttack_)
		{
			attackFlag |= AttackFlag.CancelAttack;
		}
		if (justAttackRequest_)
		{
			attackFlag |= AttackFlag.JustAttack;
		}

		return attackFlag;
	}

	/// <summary>
	/// With a cancel attack, the chain starts at pattern 0 and follows enableInput[0]
	/// cancelAttackCount_ + 1 more times. For example, with count 1, 0→A, then A→B, then B→C, and C
	/// is returned.
	/// </summary>
	private int getNextCancelCommandId(AttackDefine.InputDir inputDir, bool isCancelAttack)
	{
		if (isCancelAttack)
		{
			var comboPattern = getComboPattern(0);
			int commandId = comboPattern.enableInput[0];
			
			for (int i = 0; i < cancelAttackCount_ + 1; i++)
			{
				comboPattern = getComboPattern(commandId);
				commandId = comboPattern.enableInput[0];
			}
			
			return commandId;
		}
		
		return getCurrentDirCommand(inputDir);
	}

	public bool checkExtendCommandTrigger(ComboPatterns.ComboPattern comboPattern)
	{
		UnitTriggerSet triggerSet = parentUnit_.ActionCtrl.getTriggerSet();
		return triggerSet.check(parentUnit_, comboPattern.triggerSetId);
	}

	public override void onChangeState(State next, State prev)
	{
		switch (next)
		{
		case State.Dash:	changeDash(next, prev);		break;
		case State.Attack:	changeAttack(next, prev);	break;
		case State.Finish:	changeFinish(next, prev);	break;
		}
	}

	/// <summary>
	/// Records the dash start, the last locked target position and radius, and a unit direction
	/// toward the target.
	/// </summary>
	private void changeDash(State next, State prev)
	{
		UnitAvatarCtrl avatarCtrl = parentUnit_.AvatarCtrl;
		UnitLockCtrl lockCtrl = parentUnit_.LockCtrl;
		UnitMoveCtrl moveCtrl = parentUnit_.MoveCtrl;

		movedDistance_ = 0.0f;
		dashStartPosition_ = parentUnit_.transform.position;
		targetPosition_ = lockCtrl.getLastTargetPosition();
		targetRadius_ = lockCtrl.getLastTargetRadius();
		moveDirection_ = (targetPosition_ - dashStartPosition_).normalized;

		avatarCtrl.weaponOpenRequest();

		//チェイズアニメを再生しない距離まで近付いていれば、ダッシュモーションを再生できない
		if (checkNotApproachRange(calcTargetDist())
			|| isSkipDashState())
		{
			changeState(State.Attack);
		}
		else
		{
			changeMotion(true);
		}

		moveCtrl.finishMove();
	}

	private void changeAttack(State next, State prev)
	{
		changeMotion(false);
	}

	private void changeFinish(State next, State prev)
	{
		UnitAvatarCtrl avatarCtrl = parentUnit_.AvatarCtrl;
		avatarCtrl.weaponCloseRequest();
	}

	/// <summary>
	/// Each frame, the unit leaves the dash for Attack once within attackRange, past the stop or
	/// dash limits, aborted by knockback or over the time limit, or when executeDash returns false.
	/// </summary>
	public override void updateDash()
	{
		base.updateDash();
		
		parentUnit_.MoveCtrl.resetMove();
		
		//ダッシュパラメータ
		float attackRange = comboPatterns.patternList[currentCommandId].attackRange;

		float targetDist_ = calcTargetDist();
		if (targetDist_ <= attackRange
			|| checkStopRange(targetDist_)
			|| checkDashRange(movedDistance_)
			|| isKnockBackAbortDash()
			|| parentUnit_.MoveCtrl.checkSecondLimit()
		)
		{
			changeState(State.Attack);
		}
		else if (!base.executeDash())
		{
			changeState(State.Attack);
		}
	}

	public override void updateAttack()
	{
		base.updateAttack();

		parentUnit_.MoveCtrl.resetMove();
		
		//ダッシュ
		float targetDist_ = calcTargetDist();
		if (
			checkStopRange(targetDist_) || checkDashRange(movedDistance_) || isKnockBackAbortDash() || parentUnit_.MoveCtrl.checkSecondLimit()
		)
		{
			//Do nothing.
		}
		else if (checkStartChaseAnimRatio())
		{
			// During the attack, the chase continues only after the pattern's chase start ratio
			// and while no stop condition holds.
			base.executeDash();
		}

		//カメラ回転の遅延をスキップする
		BattleCameraCtrl.Instance.skipDelayTarget();

		UnitAvatarCtrl avatarCtrl = parentUnit_.AvatarCtrl;
		if (null != avatarCtrl)
		{
			//アタック更新＆終了判定
			ComboPatterns.ComboPattern comboPattern = getComboPattern(currentCommandId);
			int comboDirCommandId = getNextCommandId();
			
			bool isAutoCommand = false;
			
			if (comboDirCommandId == 0) // ID==0：入力なし
			{
				// With no queued input, the pattern's Auto entry can supply a follow-up command.
				comboDirCommandId = comboPattern.getEnableInput(AttackDefine.InputDir.Auto);
				
				if (comboDirCommandId != 0)
				{
					isAutoCommand = true;
				}
			}
			
			// With a follow-up, the motion is checked against the pattern's exitTimeRatio so it
			// can end early. Without one, 1.0 is passed.
			float exitTimeRatio = (comboDirCommandId == 0) ? 1.0f : comboPattern.exitTimeRatio;
			if (avatarCtrl.isAnimEnd(getCurrentCommandMotion(), exitTimeRatio))
			{
				if (isAutoCommand)
				{
					// The auto command is stored before Finish so it is chained like a player
					// input.
					requestCommandId = comboDirCommandId;
				}
				changeState(State.Finish);
			}
		}
	}
}
