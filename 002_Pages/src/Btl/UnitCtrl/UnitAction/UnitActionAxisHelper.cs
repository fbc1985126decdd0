/*
 * Resolves an unset axis choice to a default for each kind of action, zeroes the vector components
 * outside a chosen axis set, and merges a turn offset into a per-axis angle difference. Both
 * dictionaries are keyed by the enum's integer value, and any type with no entry leaves its input
 * unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using PMath;

public static class UnitActionAxisTypeHelper
{
	/// <summary>
	/// None turns into Y for a horizontal turn and XY otherwise; every other value is returned as
	/// given.
	/// </summary>
	public static UnitActionAxisType convertForTurnTarget( UnitActionAxisType self, bool horizontalFlag )
	{
		if ( self != UnitActionAxisType.None ) return self;

		if ( horizontalFlag ) return UnitActionAxisType.Y;
		else return UnitActionAxisType.XY;
	}
	/// <summary>
	/// The defaults here are reversed from the turn case: a horizontal move gets XYZ and a
	/// non-horizontal one gets only Y.
	/// </summary>
	public static UnitActionAxisType convertForMoveRelative( UnitActionAxisType self, bool horizontalFlag )
	{
		if ( self != UnitActionAxisType.None ) return self;

		if ( horizontalFlag ) return UnitActionAxisType.XYZ;
		else return UnitActionAxisType.Y;
	}
	public static UnitActionAxisType convertForMovePosition( UnitActionAxisType self )
	{
		if ( self != UnitActionAxisType.None ) return self;
		return UnitActionAxisType.XYZ;
	}



	//--------------------------------------
	private delegate void ApplyFunc( ref Vector3 v );
	private static readonly Dictionary<int,ApplyFunc> applyFuncDict_g = new Dictionary<int,ApplyFunc>
		{
			{(int)UnitActionAxisType.XYZ,	(ref Vector3 _v0)=>{ }},
			{(int)UnitActionAxisType.XY,	(ref Vector3 _v0)=>{ _v0.z=0f; }},
			{(int)UnitActionAxisType.XZ,	(ref Vector3 _v0)=>{ _v0.y=0f; }},
			{(int)UnitActionAxisType.X,		(ref Vector3 _v0)=>{ _v0.y=_v0.z=0f; }},
			{(int)UnitActionAxisType.Y,		(ref Vector3 _v0)=>{ _v0.x=_v0.z=0f; }},
			{(int)UnitActionAxisType.Z,		(ref Vector3 _v0)=>{ _v0.x=_v0.y=0f; }},
		};
	/// <summary>
	/// None has no entry, so it leaves v untouched, the same as XYZ does. For example, XZ applied
	/// to (1,2,3) gives (1,0,3).
	/// </summary>
	public static void apply( this UnitActionAxisType self, ref Vector3 v )
	{
		ApplyFunc func;
		if ( ! applyFuncDict_g.TryGetValue( (int)self, out func ) ) return;

		func( ref v );
	}



	//--------------------------------------
	private delegate void GetNextTurnTargetDiffAngleFunc( ref Vector3 before, ref Vector3 offset, ref Vector3 v );
	private static readonly Dictionary<int,GetNextTurnTargetDiffAngleFunc> getNextTurnTargetDiffAngleFunc_g = new Dictionary<int,GetNextTurnTargetDiffAngleFunc>
		{
			{ (int)UnitActionAxisType.XY,	(ref Vector3 _v, ref Vector3 _o, ref Vector3 _d)=>
				{
					_d.x = _d.x + _o.x;
					_d.y = _d.y + _o.y;
				} },
			{ (int)UnitActionAxisType.X,	(ref Vector3 _v, ref Vector3 _o, ref Vector3 _d)=>
				{
					_d.x = _d.x + _o.x;
					_d.y = ( _o.y == 0f ) ? ( 0f ) : ( Mathf.DeltaAngle( _v.y, _o.y ) );
				} },
			{ (int)UnitActionAxisType.Y,	(ref Vector3 _v, ref Vector3 _o, ref Vector3 _d)=>
				{
					_d.x = ( _o.x == 0f ) ? ( 0f ) : ( Mathf.DeltaAngle( _v.x, _o.x ) );
					_d.y = _d.y + _o.y;
				} },
		};
	/// <summary>
	/// The vectors are passed by value, so the lambdas change only local copies, and z is never
	/// touched. With X, before.y=350 and offset.y=10, y becomes Mathf.DeltaAngle(350,10)=20, the
	/// shortest signed turn. An offset.y of 0 gives 0, and x gets offset.x added to it.
	/// </summary>
	public static Vector3 getNextTurnTargetDiffAngles( this UnitActionAxisType self, Vector3 before, Vector3 offset, Vector3 baseDiff )
	{
		GetNextTurnTargetDiffAngleFunc func;
		if ( ! getNextTurnTargetDiffAngleFunc_g.TryGetValue( (int)self, out func ) ) return baseDiff;

		func( ref before, ref offset, ref baseDiff );
		return baseDiff;
	}
}
namespace Btl.UnitCtrl.UnitAction
{
	public static class UnitActionAxisXYTypeHelper
	{
		public static bool hasX( this UnitActionAxisXYType self ) { return ( self & UnitActionAxisXYType.X ) != 0; }
		public static bool hasY( this UnitActionAxisXYType self ) { return ( self & UnitActionAxisXYType.Y ) != 0; }
	}
}
