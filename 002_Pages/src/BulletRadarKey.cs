/*
 * Identifies a radar by its owning unit's instance id plus its detection distance, so one unit can
 * hold several radars of different radii. Equality and ordering both use these two fields, which
 * lets the manager keep radars in a SortedList and find an existing one.
 */
using System;


/// <summary>
/// uidと距離が合わさった構造体
/// Radarのdistanceが必要なのでuidをkeyにしない
/// カプセル化したかったので構造体にする
/// </summary>
public struct BulletRadarKey : IEquatable<BulletRadarKey>, IComparable<BulletRadarKey>
{
	public int OwnerInstanceId
	{
		get;
		private set;
	}


	public float Distance
	{
		get;
		private set;
	}


	//=========================================================================
	public static BulletRadarKey create( UnitBase unitBase, float distance )
	{
		var key = new BulletRadarKey
		{
			OwnerInstanceId = unitBase.GetInstanceID(),
			Distance = distance,
		};

		return key;
	}


	//=========================================================================
	public bool Equals( BulletRadarKey other )
	{
		return ( this.OwnerInstanceId == other.OwnerInstanceId && this.Distance == other.Distance );
	}


	//=========================================================================
	public override bool Equals( object obj )
	{
		if ( ( obj is BulletRadarKey ) == false ) {
			return false;
		}

		return Equals( (BulletRadarKey)obj );
	}


	//=========================================================================
	public override int GetHashCode()
	{
		// Distance is truncated, e.g. 2.7 becomes 2, so equal keys always hash alike, while Equals
		// still separates near radii.
		return ( OwnerInstanceId ^ (int)Distance );
	}


	//=========================================================================
	public int CompareTo( BulletRadarKey other )
	{
		// Orders by owner first, then by distance, consistent with Equals.
		var outv = this.OwnerInstanceId.CompareTo( other.OwnerInstanceId );

		if ( outv != 0 ) {
			return outv;
		}

		return this.Distance.CompareTo( other.Distance );
	}
}
