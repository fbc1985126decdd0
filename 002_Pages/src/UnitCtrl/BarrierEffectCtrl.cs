using Common;
using UnityEngine;

namespace UnitCtrl
{
	/// <summary>
	/// The barrier a unit shows when hit: the hit effect, sized from maxScale at full hit points
	/// down to minScale near none and shown for showSec; at no hit points the break effect plays
	/// instead. Both effects are the unit's own copies, updated here.
	/// </summary>
	public sealed class BarrierEffectCtrl : System.IDisposable
	{
		private EffectBody hit_;
		private EffectBody break_;
		private float maxScale_;
		private float minScale_;
		private float showSec_;
		private float showRest_;

		public void setup( EffectBody hit, EffectBody breakEffect, float maxScale, float minScale, float showSec )
		{
			hit_		= hit;
			break_		= breakEffect;
			maxScale_	= maxScale;
			minScale_	= minScale;
			showSec_	= showSec;
		}

		public void update()
		{
			float dt = AppTime.DeltaTime;
			if( null != hit_ ) { hit_.update( dt ); }
			if( null != break_ ) { break_.update( dt ); }
			if( 0f < showRest_ )
			{
				showRest_ -= dt;
				if( showRest_ <= 0f && null != hit_ ) { hit_.stop(); }
			}
		}

		public void onBarrier( float scaleRatio )
		{
			if( scaleRatio <= 0f )
			{
				if( null != break_ ) { break_.playOneShot(); }
				return;
			}
			if( null == hit_ ) { return; }
			hit_.LocalScale = hit_.InitLocalScale * Mathf.Lerp( minScale_, maxScale_, scaleRatio );
			hit_.play();
			showRest_ = showSec_;
		}

		public void Dispose()
		{
			if( null != hit_ ) { Object.Destroy( hit_.gameObject ); }
			if( null != break_ ) { Object.Destroy( break_.gameObject ); }
			hit_ = break_ = null;
		}
	}
}
