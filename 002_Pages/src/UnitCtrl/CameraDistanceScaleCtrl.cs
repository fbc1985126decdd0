/*
 * Sets a transform's local scale from how far the current battle camera is from another transform,
 * blending between a begin and an end scale across a distance band. Callers fill the public fields
 * and then call update. A non-positive range turns it off.
 */
using UnityEngine;


namespace UnitCtrl
{
	public sealed class CameraDistanceScaleCtrl
	{
		public CameraDistanceScaleCtrl( UnitBase unitBase )
		{
			unitBase_ = unitBase;
		}

		public bool isEnable
		{
			get { return ( 0.0f < scaleDistanceRange ); }
		}

		public void update()
		{
			if ( !isEnable ) { return; }

			var trPos = centerTrInfo.Position;
			
			var distPow	= 0.0f;

			var cam = BattleCameraSwitcher.Instance.CurrentCamera;
			if ( cam != null )
			{
				// With no camera the distance stays 0, so it clamps to the start of the band.
				distPow = ( cam.transform.position - trPos ).magnitude;
			}

			// The distance past the start, clamped into the band and divided by its width, gives 0
			// to 1. For example, start 10, range 20 and distance 25 give 15 / 20 = 0.75.
			var work =
				Mathf.Clamp( distPow - scaleStartDistance, 0.0f, scaleDistanceRange );
			work	= PMath.Statics.divSafe( work, scaleDistanceRange, 0.0f );

			var inplRate	=
				EnemyActionCtrl.getNextInplRate( interpolateType, false, work );

			var updateScale	=
				Vector3.Lerp( beginScale, endScale, inplRate );

			scaleTrInfo.Transform.localScale	= updateScale;
		}

		UnitBase unitBase_;

		public ActionCtrlBase.TransformInfo
													centerTrInfo;
		public ActionCtrlBase.TransformInfo
													scaleTrInfo;
		public Vector3			beginScale;
		public Vector3			endScale;
		public float			scaleStartDistance;
		public float			scaleDistanceRange;
		public UnitActionInterpolateType
								interpolateType;
	}
}
