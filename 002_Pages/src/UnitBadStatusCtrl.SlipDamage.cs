/*
 * Deals damage to the unit at a fixed interval while the status lasts. Setup stores the flat
 * damage, the share of max HP and the interval, and caches the effect offset. Update counts down
 * the status time and the interval separately. At each tick it applies the ceiled damage, then
 * either shows the hit (number, SE, effect, shake, death check) or, for a unit in reserve, ends
 * the status when HP has reached exactly 1.
 */
using BattleUI;
using Common;
using UnityEngine;

public sealed partial class UnitBadStatusCtrl : MonoBehaviour
{
	private sealed class SlipDamage : BadStatusBase
	{
		/// <summary>
		/// Status type that also triggers the small-damage cue from WaveManager.VMedium.
		/// </summary>
		private const int EROSION_TYPE = 910;

		private float damage_;
		private float damageRatio_;
		private float interval_;
		/// <summary>
		/// Starts at 0, so the first tick lands on the first update after setup.
		/// </summary>
		private float intervalRest_;
		/// <summary>
		/// Computed once at setup from the enemy's smallest collider; it does not follow later
		/// collider changes.
		/// </summary>
		private float effectOffset_;

		/// <summary>
		/// Runs the base setup first so time_, seId_, effectId_ and the icons are set.
		/// </summary>
		public override void setup( UnitBase parentUnit, BadStatusParam param, UIStatusIconCtrl iconCtrl )
		{
			// 親クラスの実行.
			base.setup( parentUnit, param, iconCtrl );

			// 固有の情報.
			this.damage_ = param.damage;
			this.damageRatio_ = param.damageRatio;
			this.interval_ = param.damageInterval;
			this.intervalRest_ = 0.0f;

			// Non-enemy units get 0, so their effect plays at the centre.
			this.effectOffset_ = this.getEnemyCollisionRadius( parentUnit );
		}

		/// <summary>
		/// Flat damage plus damageRatio_ of max HP; damage 5 and ratio 0.02 on 1000 max HP give 25.
		/// </summary>
		private float calcDamage( UnitBase parentUnit )
		{
			float damage = this.damage_;

			// A zero or negative ratio adds nothing.
			if( 0.0f < this.damageRatio_ )
			{
				damage += parentUnit.getMaxHitPoint() * this.damageRatio_;
			}

			return damage;
		}

		/// <summary>
		/// No call to base.update, so the loop effect position is not updated here; the timer is
		/// counted down below instead.
		/// </summary>
		public override void update( UnitBase parentUnit )
		{
			if( isActive() )
			{
				// The ticking below still runs in the frame that time_ goes to zero or below.
				this.time_ -= AppTime.DeltaTime;

				this.intervalRest_ -= AppTime.DeltaTime;
				// One tick at most per frame; if the interval is shorter than a frame, ticks are
				// lost, not made up.
				if( this.intervalRest_ <= 0.0f )
				{
					// Reloaded before the damage so a failing tick still waits a full interval.
					this.intervalRest_ = this.interval_;

					float damage = calcDamage( parentUnit );

					// Rounded up, so 24.2 deals 25 and any positive fraction deals at least 1.
					damage = UnityEngine.Mathf.Ceil( damage );

					// HPダメージを与える
					bool success = parentUnit.basicAddDamage( damage );

					// 表示対象のPtでの処理.
					if( null == parentUnit.MainCtrl || !parentUnit.MainCtrl.Reserve )
					{
						// ダメージ表示
						parentUnit.showDamage( parentUnit.getCenter(), damage, null, BattleUI.Resist.Type.Normal );

						// エフェクトと効果音
						if( success )
						{
							// SE and effect play only when basicAddDamage reports success; the
							// number is shown either way.
							this.playSe( parentUnit );
							this.playOneshotEffect( parentUnit, effectOffset_ );
						}

						// The death check runs after the shake and erosion cue, so those play on
						// the killing tick too.
						this.onSlipDamageCurrentPlayer( parentUnit );

						// HPチェック
						if( 0.0f >= parentUnit.getHitPoint() )
						{
							// Called whenever HP is 0 or less after a tick, with no attacker.
							parentUnit.onDeadUnit( null, parentUnit.getCenter() );
						}
					}
					else
					{
						// HPダメージが小数点以下のため死なないはずのダメージを受けていたとき、即座にHPは減算し表示は行わず、ステータス異常を終了させる
						if( parentUnit.getHitPoint() == 1.0f)
						{
							// remove sets time_ to 0, so the controller's next pass sees the
							// status inactive and takes it out of the list.
							this.remove( parentUnit );
						}
					}
				}
			}
		}

		/// <summary>
		/// Shakes the avatar, and for the erosion type also plays the small-damage cue.
		/// </summary>
		private void onSlipDamageCurrentPlayer( UnitBase parentUnit )
		{
			if( null == parentUnit )
			{
				return;
			}

			// 仕様通りに動作させる.
			if( null != parentUnit.AvatarCtrl )
			{
				parentUnit.AvatarCtrl.activeShake();
			}

			// エロージョンの場合は小ダメージ演出を行う.
			if( type_ == EROSION_TYPE )
			{
				// The cue is skipped when WaveManager has no VMedium.
				VMediumCtrl vMediumCtrl = WaveManager.Instance.VMedium;
				if( null != vMediumCtrl )
				{
					vMediumCtrl.setSmallDamage();
				}
			}
		}
	}
}
