/*
 * Static predicates for unit action logic, evaluated against a unit's precomputed hostile
 * relations, its aimed bullets, the arena limits and the boss demo flags. The distance and angle
 * checks return true as soon as any hostile relation matches, so an empty relation list gives
 * false. The Defense variants consider only hostiles whose lock target belongs to this unit.
 */
using UnityEngine;

namespace Btl.UnitCtrl.UnitAction {
	public static class ActionCtrlJudgeFuncs {

		#region distance

		/// <summary>
		/// Whether the range bounds are inclusive depends on PMath.Statics.isIn.
		/// </summary>
		public static bool isMatchAnybodyDist( UnitBase unitBase, float min, float max ) {
			foreach( var touch in unitBase.JudgeWorkData.hostileUnitRelationList ) {
				if( PMath.Statics.isIn( touch.distance, min, max ) ) return true;
			}
			return false;
		}
		public static bool isMatchAnybodyDist( UnitBase unitBase, LogicJudgeOperant type, float range ) {
			foreach( var touch in unitBase.JudgeWorkData.hostileUnitRelationList ) {
				if( LogicJudgeOperantHelper.compareByOperant( type, touch.distance, range ) ) return true;
			}
			return false;
		}

		public static bool isMatchDefenseDist( UnitBase unitBase, float min, float max ) {
			foreach( var touch in unitBase.JudgeWorkData.hostileUnitRelationList ) {
				if( !unitBase.containsTargetBase( touch.otherUnitBase.LockCtrl.getLockTarget() ) ) {
					continue;
				}
				if( PMath.Statics.isIn( touch.distance, min, max ) ) return true;
			}
			return false;
		}
		public static bool isMatchDefenseDist( UnitBase unitBase, LogicJudgeOperant type, float range ) {
			foreach( var touch in unitBase.JudgeWorkData.hostileUnitRelationList ) {
				if( !unitBase.containsTargetBase( touch.otherUnitBase.LockCtrl.getLockTarget() ) ) {
					continue;
				}
				if( LogicJudgeOperantHelper.compareByOperant( type, touch.distance, range ) ) return true;
			}
			return false;
		}

		#endregion


		#region angle

		public static bool isMatchAnybodyAngle( UnitBase unitBase, LogicJudgeOperant type, float angle ) {
			foreach( var touch in unitBase.JudgeWorkData.hostileUnitRelationList ) {
				if( LogicJudgeOperantHelper.compareByOperant( type, touch.dotAngle, angle ) ) return true;
			}
			return false;
		}

		public static bool isMatchDefenseAngle( UnitBase unitBase, LogicJudgeOperant type, float angle ) {
			foreach( var touch in unitBase.JudgeWorkData.hostileUnitRelationList ) {
				if( !unitBase.containsTargetBase( touch.otherUnitBase.LockCtrl.getLockTarget() ) ) {
					continue;
				}
				if( LogicJudgeOperantHelper.compareByOperant( type, touch.dotAngle, angle ) ) return true;
			}
			return false;
		}

		#endregion


		/// <summary>
		/// Returns true for the first aimed bullet that passes the filters. Defense requires a lock
		/// target and a bullet whose owner is that target's unit; any type other than Defense or
		/// Anybody gives false. Distances are compared squared, and a zero bound is disabled. With
		/// min 2 and max 10, an owner 1 away is skipped (1 &lt; 4), one 10 away is skipped (100
		/// &lt;= 100), and one 5 away passes.
		/// </summary>
		public static bool isMatchOnShot( UnitBase unitBase, LogicJudgeConscious type, float distanceMin, float distanceMax ) {

			float distanceMinSqr = distanceMin * distanceMin;
			float distanceMaxSqr = distanceMax * distanceMax;
			bool checkDist = ( 0 < distanceMinSqr || 0 < distanceMaxSqr );


			bool enableLockOnTarget = false;
			Vector3 myPos = unitBase.transform.position;


			switch( type ) {
			case LogicJudgeConscious.Defense: enableLockOnTarget = true; break;
			case LogicJudgeConscious.Anybody: break;
			default: return false;
			}
			TargetBase target = unitBase.LockCtrl.getLockTarget();
			if( enableLockOnTarget ) {
				if( target == null ) return false;
			}


			foreach( var bullet in unitBase.AimBullets ) {
				if( bullet == null ) continue;
				if( bullet.gameObject == null ) continue;

				if( enableLockOnTarget ) {
					if( target.getUnitBase() != bullet.getOwnerUnit() ) continue;
				}


				if( checkDist ) {
					var toUnitDist = bullet.getOwnerUnit().transform.position - myPos;
					float distSqr = Vector3.SqrMagnitude( toUnitDist );

					if( 0 < distanceMinSqr && distSqr < distanceMinSqr ) continue;
					if( 0 < distanceMaxSqr && distanceMaxSqr <= distSqr ) continue;
				}

				return true;
			}
			return false;
		}


		/// <summary>
		/// Enemies use EnemyMovableRadius. Each limit is clamped at zero after adding the offset.
		/// With radius 10 and offset.x of -2, the limit is 8, so position (6, y, 6) gives 72 &gt;
		/// 64 and counts as ring out. The height check compares |y| with MovableHeight plus
		/// offset.y.
		/// </summary>
		public static bool isRingOut( UnitBase unitBase, UnitActionAxisXYType axisType, Vector2 offset ) {
			float radius = UnitManager.Instance.MovableRadius;
			if( unitBase.EnemyBase ) radius = UnitManager.Instance.EnemyMovableRadius;


			Vector3 pos = unitBase.transform.position;
			if( UnitActionAxisXYTypeHelper.hasX( axisType ) ) {
				float limitRadius = Mathf.Max( 0.0f, radius + offset.x );
				if( limitRadius * limitRadius < ( new Vector2( pos.x, pos.z ) ).sqrMagnitude ) return true;
			}
			if( UnitActionAxisXYTypeHelper.hasY( axisType ) ) {
				float limitHeight = Mathf.Max( 0.0f, UnitManager.Instance.MovableHeight + offset.y );
				if( limitHeight < Mathf.Abs( pos.y ) ) return true;
			}
			return false;
		}

		/// <summary>
		/// lockPos is moved into the unit's local frame; the left and back bounds are inclusive,
		/// the right and front bounds exclusive.
		/// </summary>
		public static bool isInLockXZRect( UnitBase unitBase, Vector3 lockPos, float leftX, float rightX, float backZ, float frontZ ) {
			Vector3 pos = unitBase.transform.position;
			Quaternion rot = unitBase.transform.rotation;

			Vector3 lockVec = lockPos - pos;
			Vector3 localPos = Quaternion.Inverse( rot ) * lockVec;
			bool res = ( leftX <= localPos.x && localPos.x < rightX && backZ <= localPos.z && localPos.z < frontZ );

			return res;
		}



		/// <summary>
		/// Marks the cut manager as playing a demo, but only when pass is true and WaveMan exists.
		/// </summary>
		private static void checkPlayDemoStatus( bool pass ) {
			if( pass ) {
				if ( null != Battle.Instance?.WaveMan ) {
					Battle.Instance.CutMan.setPlayDemoStatus( true );
				}
			}
		}



		/// <summary>
		/// Units without an EnemyBase always give false. The three Enable cases also mark demo play
		/// through checkPlayDemoStatus when their flag is true, while Continued and Restarted
		/// always give false.
		/// </summary>
		public static bool isDemoState( UnitBase unitBase, LogicJudgeDemo type ) {
			var enemyBase = unitBase.EnemyBase;
			if( enemyBase == null ) return false;

			switch( type ) {
			case LogicJudgeDemo.EnableBossDemo: { bool v = enemyBase.isPlayDemo; checkPlayDemoStatus( v ); return v; }
			case LogicJudgeDemo.EnableBossDemoAppear: { bool v = enemyBase.isPlayDemoAppear; checkPlayDemoStatus( v ); return v; }
			case LogicJudgeDemo.EnableBossDemoDefeat: { bool v = enemyBase.isPlayDemoDefeat; checkPlayDemoStatus( v ); return v; }
			case LogicJudgeDemo.FinishBossDemo: return enemyBase.isDemoFinish;
			case LogicJudgeDemo.Continued: return false;
			case LogicJudgeDemo.Restarted: return false;
			}

			return false;
		}


	}
}
