/*
 * Knocks a unit back, then waits for it to get up. Setup stops movement, actions, charge and, when
 * enabled, cancellable skills, sets the move direction and registers a collision-angle check.
 * Update runs Exec, then Recover, then Finish. In Exec it moves the unit along blowVector_ each
 * frame while the force decays, and counts down time_, with taps cutting the time. Recover waits
 * for the get-up animation to end. The status stays active until Finish, whatever time_ holds.
 */
using BattleUI;
using Common;
using UnitCtrl.Skill;
using UnityEngine;

public sealed partial class UnitBadStatusCtrl : MonoBehaviour
{
	private sealed class BlowOut : BadStatusBase
	{
		/// <summary>
		/// Exec is the default value, so a new instance starts in the knockback phase.
		/// </summary>
		private enum State
		{
			Exec,
			Recover,

			Finish
		}

		/// <summary>
		/// Distance moved per frame in Exec; it shrinks toward 0 as update runs.
		/// </summary>
		private float blowForce_ = 0.5f;
		/// <summary>
		/// Rate used by the Lerp that slows the force over time.
		/// </summary>
		private float blowDecelRatio_ = 0.5f;
		/// <summary>
		/// Direction of the knockback, taken from ExParam.
		/// </summary>
		private Vector3 blowVector_ = Vector3.zero;

		private bool enableTapRecover_;
		private float tapRecoverTime_;

		/// <summary>
		/// Kept so reset can unregister the same collision-angle check registered in setup.
		/// </summary>
		private CollidedAngleCheck.CheckData ignoreCollisionData_;

		/// <summary>
		/// Only Finish ends the status; see isActive.
		/// </summary>
		private State state_;

		/// <summary>
		/// An overload, not an override, so the controller must call it with the ExParam carrying
		/// the blow values captured from the hit or packet.
		/// </summary>
		public void setup( UnitBase parentUnit, BadStatusParam param, ref ExParam exParam, UIStatusIconCtrl iconCtrl )
		{
			// 親クラスの実行
			base.setup( parentUnit, param, iconCtrl );

			// パラメータ設定
			this.time_ = exParam.blowTime;
			// time_ set by base.setup from the table is replaced by the blow time.
			this.blowForce_ = exParam.blowForce;
			this.blowVector_ = exParam.blowVector;

			// UI表示切り替え
			this.enableTapRecover_ = param.tapRecover;
			// Unlike ActionRestrict, taps are honoured for any unit, not only the current player.
			this.tapRecoverTime_ = param.recoverTime;

			// モーション移動は停止させる.
			if( null != parentUnit.MoveCtrl )
			{
				// Both finishMove and resetMove are called so no earlier movement mixes with the
				// knockback.
				parentUnit.MoveCtrl.finishMove();
				parentUnit.MoveCtrl.resetMove();
			}

			// 戦闘アクションの停止
			if( null != parentUnit.ActionCtrl )
			{
				parentUnit.ActionCtrl.reset( false );
			}

			// 戦闘アクションの停止(停止系ステータス異常.)
			if( null != parentUnit.ChargeCtrl )
			{
				parentUnit.ChargeCtrl.setChargeState( UnitChargeCtrl.ChargeState.Reset );
			}

			// ステータス異常スキルリセットオンオフ.
			if( parentUnit.BadStatusCtrl.BadStatusSkillReset )
			{
				// アクション系スキルを停止させる
				if( null != parentUnit.SkillCtrl && null != parentUnit.SkillCtrl.ActiveSkills )
				{
					UnitSkillCtrl skillCtrl = parentUnit.SkillCtrl;

					// Same skill-cancel rule as ActionRestrict: special buttons, non-executing and
					// non-cancellable skills are left running.
					foreach( var x in skillCtrl.ActiveSkills )
					{
						if( ActiveSkill.Type.Special == x.ButtonType )
						{
							continue;
						}

						if( x.getState() != ActiveSkill.State.Execute )
						{
							continue;
						}

						if( !x.IsCancellationPermitted )
						{
							continue;
						}

						x.immediateTermination();
					}
				}

				// For player units MoveCtrl and MainCtrl are used without a null check here.
				if( parentUnit.isPlayerUnit() )
				{
					parentUnit.MoveCtrl.resetEventMove();
					parentUnit.MainCtrl.requestFreezeOw( 0.0f );
					parentUnit.MainCtrl.requestActionFreezeOw( 0.0f );
				}
			}

			if( null != parentUnit.MoveCtrl )
			{
				// Points the unit along the knockback direction.
				parentUnit.MoveCtrl.requestMoveDirection( blowVector_ );
			}

			// The 180 and the BadStatus_Blow origin type define the check registered on the unit
			// for the whole knockback.
			ignoreCollisionData_ = new CollidedAngleCheck.CheckData(
				180,
				CollidedCheckOriginType.BadStatus_Blow,
				null,
				true );
			parentUnit.addCollidedAngleCheckTarget( ignoreCollisionData_ );

			this.playSe( parentUnit );
		}

		/// <summary>
		/// Base onDestroy first, then the reference to the collision data.
		/// </summary>
		public override void onDestroy()
		{
			base.onDestroy();

			this.ignoreCollisionData_ = null;
		}

		/// <summary>
		/// No call to base.update; this override owns both the timer and the effect-free movement.
		/// </summary>
		public override void update( UnitBase parentUnit )
		{
			if( State.Exec == this.state_ )
			{
				// While time is paused, the unit neither moves nor counts down.
				if( AppTime.TimeScale != 0.0f )
				{
					// Not scaled by delta time, so the distance per frame is blowForce_ whatever
					// the frame rate.
					parentUnit.transform.position = parentUnit.transform.position + ( blowVector_ * blowForce_ );

					// 吹き飛び力を減衰させる.
					blowForce_ = Mathf.Lerp( blowForce_, 0.0f, blowDecelRatio_ * AppTime.DeltaTime );

					// 終了判定
					this.time_ -= AppTime.DeltaTime;

					// リカバリー可能ならタップ状況を取得してタップされたら短縮
					if( this.enableTapRecover_ )
					{
						// A tap that ends this frame takes tapRecoverTime_ off time_.
						if( parentUnit.getActiveMouseCtrl().Tap == MouseCtrl.State.End )
						{
							// The expiry check below runs in the same frame, so a tap can end the
							// Exec phase at once.
							this.time_ -= this.tapRecoverTime_;
						}
					}

					// 時間切れ、起き上がりステートに移行
					if( this.time_ <= 0.0f )
					{
						// On expiry the state turns to Recover with the get-up animation, or
						// straight to Finish without an avatar, and the remaining force and
						// direction go to setKnockBackParams.
						this.state_ = State.Recover;

						// 起き上がりモーションあり
						if( null != parentUnit.AvatarCtrl )
						{
							// 起き上がるモーション用意ないので、CE_AVERK忍の吹き飛ばされモーションを代用
							parentUnit.AvatarCtrl.requestAnim( "b16", true, false, 0.2f, false );
						}
						else
						{
							// 起き上がりモーションもない
							this.state_ = State.Finish;
						}

						// ノックバックパラメータ設定
						parentUnit.setKnockBackParams( blowForce_, blowVector_, true );
					}
				}
			}
			else if( this.state_ == State.Recover )
			{
				// 起き上がりモーション再生中のみ処理
				// モーションを使用するか否かは、上位で決めているので処理が分かれている
				if( null != parentUnit.AvatarCtrl )
				{
					// モーションが終了したら終了ステートへ
					if( parentUnit.AvatarCtrl.isAnimEnd() )
					{
						// Finish makes isActive false and the controller removes the status on its
						// next pass.
						this.state_ = State.Finish;
					}
				}
				else
				{
					// 起き上がりモーションもない
					this.state_ = State.Finish;
				}
			}
		}

		/// <summary>
		/// Only unregisters the collision-angle check; no base reset runs here.
		/// </summary>
		public override void reset( UnitBase parentUnit )
		{
			parentUnit.removeCollidedAngleCheckTarget( ignoreCollisionData_ );
		}

		/// <summary>
		/// Ends on the state machine, not on time_, so extending time_ only lengthens the Exec
		/// phase.
		/// </summary>
		public override bool isActive()
		{
			return ( State.Finish != this.state_ );
		}
	}
}
