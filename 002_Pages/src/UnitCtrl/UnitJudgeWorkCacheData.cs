using System.Collections.Generic;
using UnityEngine;

namespace UnitCtrl
{
	/// <summary>
	/// What a unit's action judges read about the hostile units, worked out on first use in a frame
	/// and dropped by clearForFrame.
	/// </summary>
	public sealed class UnitJudgeWorkCacheData
	{
		public sealed class UnitRelation
		{
			public UnitBase otherUnitBase;
			/// <summary>Distance between the two units.</summary>
			public float distance;
			/// <summary>Degrees between the other unit's facing and the way to this unit; 0 is facing it.</summary>
			public float dotAngle;
		}

		private readonly UnitBase unitBase_;
		private readonly List<UnitRelation> hostile_ = new List<UnitRelation>();
		private bool isValid_;

		public UnitJudgeWorkCacheData( UnitBase unitBase )
		{
			unitBase_ = unitBase;
		}

		/// <summary>Enemies for a player's unit, players for the others.</summary>
		public List<UnitRelation> hostileUnitRelationList
		{
			get
			{
				if( !isValid_ ) { build(); }
				return hostile_;
			}
		}

		public void clearForFrame()
		{
			isValid_ = false;
		}

		private void build()
		{
			isValid_ = true;
			hostile_.Clear();
			var others = unitBase_.isPlayerActress() ?
				UnitManager.Instance.getEnemyList() : UnitManager.Instance.getList( UnitManager.Type.Player );
			Vector3 myPos = unitBase_.transform.position;
			foreach( var other in others )
			{
				if( null == other || other == unitBase_ || !other.isAlive ) { continue; }
				Vector3 toMe = myPos - other.transform.position;
				hostile_.Add( new UnitRelation {
					otherUnitBase	= other,
					distance		= toMe.magnitude,
					dotAngle		= Vector3.Angle( other.transform.forward, toMe ),
				} );
			}
		}
	}
}
