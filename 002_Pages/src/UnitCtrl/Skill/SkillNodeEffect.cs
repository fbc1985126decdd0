/*
 * Attaches a unit's in, loop and out effects to one named node on that unit. setup stores the
 * effect names, registers and caches the node through the unit, and can ask EffectManager to
 * preload the prefabs. play first stops any loop already running, fires the in effect once, then
 * creates and plays the loop effect and keeps its body. update re-aims that loop body's rotation
 * each frame. stopWithPlayOutEffect stops the loop and fires the out effect once.
 */
using UnityEngine;

namespace UnitCtrl.Skill
{
	using Common;

	//=========================================================================
	public sealed class SkillNodeEffect
	{
		//-------------------------------------------------------------------------
		#region public属性.
		public bool IsValid { get { return null != parentUnit_ && !string.IsNullOrEmpty( nodeName_ ); } }

		public bool ActiveHierarchy { get { return null != targetObject_ && targetObject_.activeInHierarchy; } }

		public bool IsLoopEffPlaying { get { return null != loopEffBody_; } }
		#endregion

		//-------------------------------------------------------------------------
		#region public関数.
		public SkillNodeEffect()
		{

		}

		public void setup( UnitBase unit, string nodeName, bool isNodeBase, float scale
						, string inEff, string loopEff, string outEff
						, bool withEffLoadRequest = true, int pool = 8
						, bool canOwner = false
			)
		{
			parentUnit_ = unit;

			canOwner_ = canOwner;

			nodeName_ = nodeName;
			isNodeBaseRotation_ = isNodeBase;

			scale_ = scale;
			inEffectName_ = inEff;
			loopEffectName_ = loopEff;
			outEffectName_ = outEff;

			// The names are still stored when this returns early, but IsValid stays false, so
			// every play and stop call returns right away.
			if( !IsValid ) return;

			parentUnit_.registryNode( nodeName_ );
			// registryNode runs before getCacheNode so that the node can be found in the unit's
			// cache; targetNode_ may still be null, and then no effect is ever created.
			targetNode_ = parentUnit_.getCacheNode( nodeName_ );
			targetObject_ = ( null != targetNode_ ) ? targetNode_.gameObject : null;

			if( withEffLoadRequest )
			{
				// All three names use the same pool count, and loadRequest skips any empty name.
				loadRequest( inEffectName_, pool );
				loadRequest( loopEffectName_, pool );
				loadRequest( outEffectName_, pool );
			}
		}

		public void update()
		{
			updateEffectBody( loopEffBody_ );
		}

		public void play()
		{
			//二重呼び出し対策.
			stopLoopEffect( );

			playInEffect();
			playLoopEffect();
		}

		public void stopWithPlayOutEffect()
		{
			stop( );
			playOutEffect();
		}

		public void stop()
		{
			// ループエフェクトを停止.
			stopLoopEffect();
		}

		public void playLoopEffect()
		{
			if( !IsValid ) return;
			// This guard stops a second call from making another body; play calls stopLoopEffect
			// first so that a restart can get past it.
			if( null != loopEffBody_ ) return;
			loopEffBody_ = loopEffPlay( loopEffectName_, loopEffBody_ );
		}

		public void stopLoopEffect()
		{
			if( !IsValid ) return;
			// loopEffBody_ is cleared only if a body existed and was stopped.
			if( loopEffStop( loopEffBody_ ) )
			{
				loopEffBody_ = null;
			}
		}

		/// <summary>
		/// This only clears references; after it, IsValid is false and every other method returns
		/// early until setup runs again.
		/// </summary>
		public void onDestroy()
		{
			parentUnit_ = null;
			nodeName_ = null;
			targetNode_ = null;
			targetObject_ = null;
			inEffectName_ = null;
			loopEffectName_ = null;
			outEffectName_ = null;

			inEffBody_ = null;
			loopEffBody_ = null;
			outEffBody_ = null;
		}
		#endregion// public関数.


		//-------------------------------------------------------------------------
		#region private関数.
		private void loadRequest( string effName, int pool = 8 )
		{
			if( !IsValid ) return;
			if( string.IsNullOrEmpty( effName ) ) return;
			EffectManager.Instance.requestCreateEffectPrefab( effName, pool, null );
		}

		private void playInEffect()
		{
			if( !IsValid ) return;
			onshotEffPlay( inEffectName_ );
		}
		private void playOutEffect()
		{
			if( !IsValid ) return;
			onshotEffPlay( outEffectName_ );
		}
		private void onshotEffPlay( string effName )
		{
			if( string.IsNullOrEmpty( effName ) ) return;
			//OwnerならreturnでOK.
			if( null == targetNode_ ) return;
			// Unless canOwner is set, the unit's own root transform is refused as an attach point,
			// so a node name that resolves to the owner gives no effect.
			if( !canOwner_ && targetNode_ == parentUnit_.transform ) return;
			Quaternion rotation = !isNodeBaseRotation_ ? Quaternion.Inverse( targetNode_.rotation ) : Quaternion.identity;
			// The final scale is the global UnitSkillCtrl.EffectScale_g times this instance's
			// scale; for example, 2 × 0.5 gives 1.
			EffectManager.Instance.playOneShot( effName, targetNode_, Vector3.zero, rotation, UnitSkillCtrl.EffectScale_g* scale_ );
		}
		private EffectBody loopEffPlay( string effName, EffectBody body )
		{
			if( string.IsNullOrEmpty( effName ) ) return null;
			//OwnerならreturnでOK.
			if( null == targetNode_ ) return null;
			if( !canOwner_ && targetNode_ == parentUnit_.transform ) return null;
			//エフェクトの再生/生成.
			if( null == body )
			{
				Quaternion rotation = !isNodeBaseRotation_ ? Quaternion.Inverse( targetNode_.rotation ) : Quaternion.identity;
				// A body that is passed in is replayed, not rebuilt; from playLoopEffect it is
				// always null here because of that method's guard.
				body = EffectManager.Instance.create( effName, targetNode_, Vector3.zero, rotation, UnitSkillCtrl.EffectScale_g * scale_ );
			}

			if( null != body )
			{
				body.play();
			}
			// This returns null when the name is empty, the node is missing or the owner is
			// refused, so IsLoopEffPlaying stays false.
			return body;
		}

		private bool loopEffStop( EffectBody body )
		{
			if( null == body ) return false;
			body.stop();
			body = null;
			return true;
		}

		private void updateEffectBody( EffectBody body )
		{
			if( null == body ) return;

			//ノード基準ロテーションなら早期return.
			if( isNodeBaseRotation_ ) return;
			// The world rotation is the parent's rotation times the local one, so setting the
			// local rotation to the parent's inverse keeps the effect at identity rotation while
			// the node turns.
			body.LocalRotation = Quaternion.Inverse( body.Parent.rotation );
		}
		#endregion

		//-------------------------------------------------------------------------
		#region メンバ変数.
		private bool canOwner_;

		private UnitBase parentUnit_ = null;
		private string nodeName_ = null;
		private Transform targetNode_ = null;
		private GameObject targetObject_ = null;
		private bool isNodeBaseRotation_ = false;

		private float scale_ = 1.0f;

		private string inEffectName_;
		private string loopEffectName_;
		private string outEffectName_;

		private EffectBody inEffBody_  = null;
		private EffectBody loopEffBody_ = null;
		private EffectBody outEffBody_ = null;
		#endregion
	}// class SkillNodeEffect
}
