/*
 * Turns a unit's action-restricting status on and keeps it running each frame. On setup it stops
 * the unit's movement, actions and charge, and when the controller's skill-reset flag is set it
 * also ends skills that can be cancelled. Only non-enemy units get a looping effect. Each frame it
 * counts down time_. For the current player, when tap recovery is allowed, every tap cuts the time
 * left and briefly speeds up the animation and widens the effect until animSpeedCount_ runs out.
 */
using BattleUI;
using Common;
using UnitCtrl.Skill;
using UnityEngine;

public sealed partial class UnitBadStatusCtrl : MonoBehaviour
{
	private sealed class ActionRestrict : BadStatusBase
	{
		/// <summary>
		/// True only when the table allows tap recovery and the unit is the current player; other
		/// units never react to taps.
		/// </summary>
		private bool enableTapRecover_;
		/// <summary>
		/// Seconds taken off time_ for each finished tap.
		/// </summary>
		private float tapRecoverTime_;
		/// <summary>
		/// Seconds left in the fast-animation window opened by the last tap; 0 means normal speed.
		/// </summary>
		private float animSpeedCount_;
		/// <summary>
		/// Multiplier on the frame's delta time that sets the fast-animation window length on a
		/// tap.
		/// </summary>
		private float changeAnimFrame_ = 8;
		/// <summary>
		/// Animation speed used while the fast-animation window is open.
		/// </summary>
		private float changeAnimSpeed_ = 5.0f;
		private float defaultAnimSpeed_ = 1.0f;

		private const string TAP_RECOVER_SE = "se_state_paralysis_reduce_01";

		private static readonly Vector3 loopEffectScale_ = new Vector3( 1.3f, 1.0f, 1.3f );

		/// <summary>
		/// Runs the base setup first so time_, effectId_, seId_ and the icons exist before the unit
		/// is stopped and the effect and SE start.
		/// </summary>
		public override void setup( UnitBase parentUnit, BadStatusParam param, UIStatusIconCtrl iconCtrl )
		{
			// 親クラスの実行
			base.setup( parentUnit, param, iconCtrl );

			// UI表示切り替え
			this.enableTapRecover_ = param.tapRecover & UnitManager.Instance.isCurrentPlayer( parentUnit );
			this.tapRecoverTime_ = param.recoverTime;

			// モーション移動は停止させる.
			if( null != parentUnit.MoveCtrl )
			{
				// Each controller is null-checked on its own, so a unit without one of them still
				// gets the others stopped.
				parentUnit.MoveCtrl.finishMove();
			}

			// 戦闘アクションの停止
			if( null != parentUnit.ActionCtrl )
			{
				parentUnit.ActionCtrl.reset(false);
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

					// Special-button skills, skills not in Execute state and skills that refuse
					// cancellation are skipped; only the rest are ended at once.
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

				// For player units, MoveCtrl and MainCtrl are used here with no null check, so a
				// player unit is expected to have both.
				if( parentUnit.isPlayerUnit() )
				{
					parentUnit.MoveCtrl.resetEventMove();
					parentUnit.MainCtrl.requestFreezeOw( 0.0f );
					parentUnit.MainCtrl.requestActionFreezeOw( 0.0f );
				}
			}

			// Clears any fast-animation window left from earlier use of this instance.
			this.animSpeedCount_ = 0.0f;

			this.defaultAnimSpeed_ = 1.0f;

			// Enemy units get no looping effect from setup; updateLoopEffectVisible in the
			// controller can still create one later from the avatar's visibility.
			if( null == parentUnit.EnemyBase )
			{
				this.loopEffectActive( true, parentUnit, effectId_ );
			}

			setLoopEffectScale( Vector3.one );

			this.playSe( parentUnit );
		}

		public override void update( UnitBase parentUnit )
		{
			// エフェクト位置の更新
			this.updateLoopEffectPosition( parentUnit );

			// Does not call base.update, so this override must both move the effect and count down
			// time_ itself.
			if( isActive() )
			{
				float dt = AppTime.DeltaTime;

				this.time_ -= dt;

				// リカバリー可能ならタップ状況を取得してタップされたら短縮、アニメ制御
				if( this.enableTapRecover_ )
				{
					// A tap that ends this frame takes tapRecoverTime_ off at once; several taps
					// can push time_ below zero, and isActive then reports false.
					if( parentUnit.getActiveMouseCtrl().Tap == MouseCtrl.State.End )
					{
						this.time_ -= this.tapRecoverTime_;

						// Sets the window before the decrement below, so with a steady frame time
						// of 0.016 the window is 0.128 and lasts about seven frames after the tap
						// frame.
						this.animSpeedCount_ = dt * changeAnimFrame_;

						parentUnit.playSE( TAP_RECOVER_SE, false );
					}

					// Clamped at zero so the window never goes negative and the else branch
					// restores the normal speed and scale.
					this.animSpeedCount_ = Mathf.Max( 0.0f, this.animSpeedCount_ - dt );

					if( 0 < this.animSpeedCount_)
					{
						this.updateAnimationSpeed( parentUnit, this.changeAnimSpeed_ );
						this.setLoopEffectScale( loopEffectScale_ );
					}
					else
					{
						this.updateAnimationSpeed( parentUnit, this.defaultAnimSpeed_ );
						this.setLoopEffectScale( Vector3.one );
					}
				}
			}
		}

		/// <summary>
		/// Base reset must run first; it stops the loop effect and SE before the animation speed is
		/// restored.
		/// </summary>
		public override void reset( UnitBase parentUnit )
		{
			// 基底処理でenable解除していいないと、正常に動作しない
			base.reset( parentUnit );
			// アニメショーンスピードを戻す.
			if( null != parentUnit.AvatarCtrl )
			{
				parentUnit.AvatarCtrl.requestAnimSpeed( this.defaultAnimSpeed_ );
			}
		}

		/// <summary>
		/// Skips the request when the avatar already plays at this speed, so calling it every frame
		/// sends a request only when the speed changes.
		/// </summary>
		protected void updateAnimationSpeed( UnitBase parentUnit, float speed )
		{
			if( null == parentUnit || null == parentUnit.AvatarCtrl )
			{
				return;
			}

			if( parentUnit.AvatarCtrl.CurrentAnimSpeed == speed )
			{
				return;
			}

			parentUnit.AvatarCtrl.requestAnimSpeed( speed );
		}
	}
}
