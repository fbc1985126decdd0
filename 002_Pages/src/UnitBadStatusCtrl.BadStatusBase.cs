/*
 * Holds the shared state and behaviour of one active status: its table values, a countdown, status
 * icons, a looping SE and a looping effect. The controller calls setup once, update every frame
 * while the status is in its list, and reset followed by remove when it ends; remove calls
 * onDestroy, which drops every reference. Subclasses override update, reset or isActive to add
 * their own rules. Icon handles are kept in a list so every icon shown for this status can be
 * stopped together.
 */
using BattleUI;
using Common;
using System.Collections.Generic;
using UnityEngine;

public sealed partial class UnitBadStatusCtrl : MonoBehaviour
{
	/// <summary>
	/// Non-sealed so that each status kind can override the virtual hooks.
	/// </summary>
	private class BadStatusBase
	{
		/// <summary>
		/// category_ and type_ together identify the kind of status when matching for priority and
		/// time extension.
		/// </summary>
		protected int category_;
		protected int type_;

		/// <summary>
		/// Compared with a newcomer's priority; a strictly higher newcomer replaces this status.
		/// </summary>
		protected int priority_;

		// 状態異常固有の情報
		protected float time_;
		/// <summary>
		/// Strings start empty rather than null so the checks below are safe before setup;
		/// onDestroy later sets them to null.
		/// </summary>
		protected string effectId_ = string.Empty;
		protected string motionId_ = string.Empty;
		protected uint[] iconIds_;
		protected string seId_ = string.Empty;

		/// <summary>
		/// Starts at 0; stopSe treats -1 as no sound and updateLoopSeSetting treats 0 or below as
		/// not playing.
		/// </summary>
		protected int seHandle_;
		/// <summary>
		/// Null whenever no looping effect exists; loopEffectActive uses this to avoid creating a
		/// second one.
		/// </summary>
		protected Common.EffectBody loopEffectObj_;

		private UIStatusIconCtrl iconCtrl_;
		/// <summary>
		/// Handles from both the unit's icon controller and the battle UI, so removeIcon can stop
		/// them all at once.
		/// </summary>
		private List<UIStatusIconCtrl.Handle> iconHandleList_;

		public string EffectId{ get { return this.effectId_; } }

		/// <summary>
		/// Copies the table values, creates the handle list before activeIcon fills it, then resets
		/// the animation speed.
		/// </summary>
		public virtual void setup( UnitBase parentUnit, BadStatusParam param, UIStatusIconCtrl iconCtrl )
		{
			// 状態異常基本情報
			this.category_ = param.category;
			this.type_ = param.type;
			this.priority_ = param.priority;

			// 状態異常固有の情報
			this.time_ = param.time;
			this.effectId_ = param.effectId;
			this.motionId_ = param.motionId;
			this.iconIds_ = param.iconIds;
			this.seId_ = param.seId;

			this.iconHandleList_ = new List<UIStatusIconCtrl.Handle>();

			this.setIconCtrl( iconCtrl );
			this.activeIcon( parentUnit );
			this.resetAnimationSpeed( parentUnit );
		}

		/// <summary>
		/// Drops references only; it does not stop icons, SE or effects, so remove stops them
		/// before calling it.
		/// </summary>
		public virtual void onDestroy()
		{
			this.effectId_ = null;
			this.motionId_ = null;
			this.iconIds_ = null;
			this.seId_ = null;
			this.loopEffectObj_ = null;
			this.iconCtrl_ = null;

			if( null != this.iconHandleList_ )
			{
				this.iconHandleList_.Clear();
            }

			this.iconHandleList_ = null;
		}

		public void setIconCtrl( UIStatusIconCtrl iconCtrl )
		{
			iconCtrl_ = iconCtrl;
		}

		/// <summary>
		/// time_ only falls while positive, so a status never gets an extra frame taken off once it
		/// has expired.
		/// </summary>
		public virtual void update( UnitBase parentUnit )
		{
			if( isActive() )
			{
				time_ -= AppTime.DeltaTime;
			}

			// エフェクト表示生成の場合.
			updateLoopEffectPosition( parentUnit );

		}

		/// <summary>
		/// Stops only the effect and SE; icons and time_ are left for remove.
		/// </summary>
		public virtual void reset( UnitBase parentUnit )
		{
			// エフェクト表示中の場合は削除する.
			loopEffectActive( false );

			// SE.
			stopSe( parentUnit );
		}

		/// <summary>
		/// Zeroing time_ makes isActive false even if a subclass still holds a timer, then the
		/// icons, SE and effect go and every reference is dropped.
		/// </summary>
		public virtual void remove( UnitBase parentUnit )
		{
			time_ = 0.0f;
			this.removeIcon( parentUnit );

			// SE.
			stopSe( parentUnit );

			// エフェクト表示中の場合は削除する.
			loopEffectActive( false );

			this.onDestroy();
		}

		/// <summary>
		/// Each icon id is added to the unit's own icon controller when one is set, and again to
		/// the battle UI when force is true or the unit is the current player; one status may
		/// therefore hold two handles per id.
		/// </summary>
		public void activeIcon( UnitBase parentUnit, bool force = false )
		{
			// Returns with nothing shown when the table row has no icon ids.
			if( null == this.iconIds_ || 0 >= this.iconIds_.Length )
			{
				return;
			}

			// バトルUI上からで処理.
			if( null != this.iconCtrl_ )
			{
				// Assumes iconHandleList_ exists, so this must not run after onDestroy.
				for( int i = 0; i < this.iconIds_.Length; ++i )
				{
					this.iconHandleList_.Add( this.iconCtrl_.add( iconIds_[ i ] ) );
				}
			}

			// 表示対象のPtでの処理.
			if( force || UnitManager.Instance.isCurrentPlayer( parentUnit ) )
			{
				// BattleUICtrl can be missing, in which case only the unit's own icons are added.
				BattleUICtrl ctrl = BattleUICtrl.Instance;
				if( null != ctrl )
				{
					for( int i = 0; i < this.iconIds_.Length; ++i )
					{
						this.iconHandleList_.Add( ctrl.StatusCtrl.add( iconIds_[ i ] ) );
					}
				}
			}
		}

		/// <summary>
		/// The parameters are not used; every handle held is stopped and the list emptied, so a
		/// later activeIcon starts from nothing.
		/// </summary>
		public void removeIcon( UnitBase parentUnit, bool force = false )
		{
			if( null == this.iconHandleList_ || 0 == this.iconHandleList_.Count )
			{
				return;
			}

			for( int i = 0; i < this.iconHandleList_.Count; ++i )
			{
				this.iconHandleList_[ i ].stop();
			}

			this.iconHandleList_.Clear();
		}

		/// <summary>
		/// Only player units with an avatar are set back to speed 1.0.
		/// </summary>
		public void resetAnimationSpeed( UnitBase parentUnit )
		{
			if( !parentUnit.isPlayerUnit() || null == parentUnit.AvatarCtrl )
			{
				return;
			}

			parentUnit.AvatarCtrl.requestAnimSpeed( 1.0f );
		}

		/// <summary>
		/// Subclasses with their own end condition override this; the controller removes a status
		/// once it reports false.
		/// </summary>
		public virtual bool isActive()
		{ 
			return ( time_ > 0.0f );
		}

		public float Time
		{
			get { return this.time_; }
		}

		/// <summary>
		/// A negative addTime shortens the status.
		/// </summary>
		public void setAdditionalTime( float addTime )
		{
			time_ += addTime;
		}

		/// <summary>
		/// Matches only when both category and type are equal.
		/// </summary>
		public bool checkCategory( BadStatusParam param )
		{
			return this.checkCategoryAndType( param.category, param.type );
		}

		public bool checkCategoryAndType( int cate, int typ )
		{ 
			if( cate != category_ || typ != type_ )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Strict comparison: an equal priority does not replace the active status.
		/// </summary>
		public bool checkPriority( BadStatusParam param )
		{ 
			return ( priority_ < param.priority );
		}

		public int getCategory()
		{ 
			return category_;
		}

		public string getMotionId()
		{ 
			return motionId_;
		}

		/// <summary>
		/// Starts the looping SE and stores its handle; an empty seId_ leaves the handle unchanged.
		/// </summary>
		protected void playSe( UnitBase parentUnit )
		{
			if( string.IsNullOrEmpty(seId_) )
			{
				return;
			}

			seHandle_ = parentUnit.playSE( seId_, true );
		}

		/// <summary>
		/// Relies on stopSE to update seHandle_ through ref.
		/// </summary>
		protected void stopSe( UnitBase parentUnit )
		{
			if( -1 == seHandle_ )
			{
				return;
			}

			parentUnit.stopSE( ref seHandle_ ); 
		}

		/// <summary>
		/// Plays the SE when the avatar is visible and no handle is held, and stops it otherwise.
		/// </summary>
		protected void updateLoopSeSetting( UnitBase parentUnit )
		{
			if( null == parentUnit || null == parentUnit.AvatarCtrl )
			{
				return;
			}

			if( parentUnit.AvatarCtrl.getAvatarObj().activeSelf && 0 >= seHandle_ )
			{
				playSe( parentUnit );
			}
			else
			{
				stopSe( parentUnit );
			}
		}

		/// <summary>
		/// With isActive true it creates the effect once and reuses it afterwards; with false it
		/// stops it and clears the field so a later call can create it again.
		/// </summary>
		public void loopEffectActive( bool isActive, UnitBase parentUnit = null, string effId = null )
		{
			if( isActive )
			{
				// 生成中の場合は元々生成してるのを使いまわす
				if( null != loopEffectObj_ )
				{
					// Already running, so repeated calls, such as the per-frame visibility sync,
					// create nothing new.
					return;
				}

				if( null == parentUnit )
				{
					return;
				}

				if( string.IsNullOrEmpty( effId ) )
				{
					return;
				}

				// Created as a child of the unit at the unit's centre in local space, unrotated
				// and at scale one.
				loopEffectObj_ = EffectManager.Instance.create(
						effId,
						parentUnit.transform,
						getEffectOffsetPosition( parentUnit ),
						Quaternion.identity,
                        Vector3.one
					);

				// 生成前にステータス異常リセットが呼ばれた時はnull対策.
				if( null == loopEffectObj_ ) { return; }

				// Skipped when create returned null.
				loopEffectObj_.play();
			}
			else
			{
				// エフェクト表示中で無い場合は開放する
				if( null == loopEffectObj_ )
				{
					return; 
				}

				// Clearing the field after stop lets the next activation create a new effect.
				loopEffectObj_.stop();
				loopEffectObj_ = null;
			}
		}

		/// <summary>
		/// Called every frame so the effect follows the unit's centre as the centre moves relative
		/// to the transform.
		/// </summary>
		protected void updateLoopEffectPosition( UnitBase parentUnit )
		{
			if( null == loopEffectObj_ )
			{ 
				return;
			}

			loopEffectObj_.LocalPosition = getEffectOffsetPosition( parentUnit );
		}

		/// <summary>
		/// Ties the effect to the avatar's visibility: shown when the avatar object is active,
		/// stopped when it is not.
		/// </summary>
		public void updateLoopEffectVisible( UnitBase parentUnit )
		{
			if( null == parentUnit || null == parentUnit.AvatarCtrl )
			{
				return;
			}

			loopEffectActive( parentUnit.AvatarCtrl.getAvatarObj().activeSelf, parentUnit, effectId_ );
		}

		/// <summary>
		/// Plays effectId_ once at the unit's centre; for enemies it is pushed offset units toward
		/// the current camera.
		/// </summary>
		protected void playOneshotEffect( UnitBase parentUnit, float offset )
		{
			// Falls back to the unit's own transform when there is no centre transform.
			Transform parentTransform = parentUnit.getCenterTransform();
			if( null == parentTransform )
			{
				parentTransform = parentUnit.transform;
			}

			Vector3 centerOffset = Vector3.zero;
			// Inverse of the parent's rotation, so an effect parented at spawn starts aligned with
			// the world.
			Quaternion correction = Quaternion.Inverse( parentTransform.rotation );

			if( null != parentUnit.EnemyBase )
			{
				Camera camera = BattleCameraSwitcher.Instance.CurrentCamera;

				// 敵の場合はカメラの方向に合わせてオフセットする.
				centerOffset = ( camera.transform.position - parentTransform.position ).normalized * offset;
				// The world offset is turned into the parent's local space, since playOneShot
				// takes a local offset.
				centerOffset = parentTransform.InverseTransformPoint( parentTransform.position + centerOffset );
			}

			EffectManager.Instance.playOneShot(
				effectId_,
				parentUnit.getCenterTransform(),
				centerOffset,
				correction,	//即時生成のみ、作った瞬間から回転したエフェクトになるので、補正してあげる必要がある
				Vector3.one
				);
		}

		/// <summary>
		/// The unit's centre in its own local space, as used for the looping effect's local
		/// position.
		/// </summary>
		protected Vector3 getEffectOffsetPosition( UnitBase parentUnit )
		{
			return parentUnit.transform.InverseTransformPoint( parentUnit.getCenter() );
		}

		protected void setLoopEffectScale( Vector3 scale )
		{
			if( null == loopEffectObj_ )
			{
				return;
			}

			loopEffectObj_.LocalScale = scale;
		}

		/// <summary>
		/// Smallest collider radius of an enemy, capped at 5, used to push effects out of its body.
		/// </summary>
		protected float getEnemyCollisionRadius( UnitBase enemyUnit )
		{
			float offset = 0.0f;

			// Non-enemies and enemies with no collider list get 0.
			if( null == enemyUnit || null == enemyUnit.EnemyBase )
			{
				return offset;
			}

			List<TargetBase> enemyColliders = enemyUnit.getTargetBase();

			if( null == enemyColliders )
			{
				return offset;
			}

			// Start value and upper limit; radii 3 and 7 give 3, only radii above 5 give 5, and an
			// empty list also gives 5.
			offset = 5.0f;

			// 最も小さい判定を基準にオフセットを設定する.
			// TargetBaseの中にradiusが存在するので下記符号を使用しています.
			for( int i = 0; i < enemyColliders.Count; ++i )
			{
				// Any radius at or below the current value replaces it, so the loop keeps the
				// minimum.
				if( offset < enemyColliders[ i ].radius )
				{
					continue;
				}

				offset = enemyColliders[ i ].radius;
			}

			return offset;
		}
	}
}
