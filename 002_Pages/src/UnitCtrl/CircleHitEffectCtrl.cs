using System.Collections.Generic;
using Common;
using UnityEngine;

namespace UnitCtrl
{
	/// <summary>
	/// Barrier hits of a unit with its own set of effects: once they are loaded each gets a copy at
	/// the unit's centre, and each hit plays the next copy of the set at the hit point, going round
	/// the set.
	/// </summary>
	public sealed class CircleHitEffectCtrl : System.IDisposable
	{
		private string[] effectIds_ = new string[ 0 ];
		private readonly List<EffectBody> bodies_ = new List<EffectBody>();
		private int next_;

		public void setup( string[] effectIds )
		{
			effectIds_ = effectIds ?? new string[ 0 ];
		}

		public void effectLoadedSetup( UnitBase unit )
		{
			Dispose();
			foreach( var id in effectIds_ )
			{
				var body = EffectManager.Instance.create( id, unit.getCenterTransform(), Vector3.zero, Quaternion.identity, Vector3.one );
				if( null == body ) { continue; }
				bodies_.Add( body.cloneInstantiate() );
				body.release();
			}
		}

		public void update()
		{
			float dt = AppTime.DeltaTime;
			foreach( var body in bodies_ ) { body.update( dt ); }
		}

		/// <summary>Without a hit point the effect plays at the unit's centre.</summary>
		public void playEffect( Vector3? hitPos )
		{
			if( 0 == bodies_.Count ) { return; }
			var body	= bodies_[ next_ ];
			next_		= ( next_ + 1 ) % bodies_.Count;
			body.reset();
			if( hitPos.HasValue ) { body.transform.position = hitPos.Value; }
			body.playOneShot();
		}

		public void Dispose()
		{
			foreach( var body in bodies_ ) { if( null != body ) { Object.Destroy( body.gameObject ); } }
			bodies_.Clear();
			next_ = 0;
		}
	}
}
