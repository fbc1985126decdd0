/*
 * Maps a tension value to the row with the smallest max that is not below it, using keys sorted by
 * max at construction. getIcon and getBuffs return null when no row fits.
 */
using UnityEngine;
using System.Collections.Generic;

public class March_Tension_DetailTableAccessor : MsgPackTable.March_Tension_DetailTableAccessorBase
{
	private uint[] sortKeys_;
	//--------------------------------------
	public March_Tension_DetailTableAccessor() : base( "march_tension_detail", false )
	{
		// ソートデータ作成
		List<uint> allIds = new List<uint>();
		allIds.AddRange( this.HashKeys );
		allIds.Sort( delegate(uint a, uint b) {	return this.getMax( a ) - this.getMax( b ); } );
		this.sortKeys_ = allIds.ToArray();
	}

	/// <summary>
	/// Example: with maxes 10 and 30, tension 15 picks the second row. Negative tension, or tension
	/// above every max, returns 0.
	/// </summary>
	public uint calcId( int tension )
	{
		if( tension < 0 )	{ return 0; }
		for( int loop=0; loop<this.sortKeys_.Length; ++loop ){
			if( tension <= this.getMax( this.sortKeys_[loop] ) ){
				return this.sortKeys_[loop];
			}
		}
		return 0;
	}
	public string getIcon( int tension )
	{
		uint key = this.calcId( tension );
		if( key == 0 )		{ return null; }
		return base.getIcon( key );
	}
	public ParameterTable.IArray<string> getBuffs( int tension )
	{
		uint key = this.calcId( tension );
		if( key == 0 )		{ return null; }
		return base.getBuffs( key );
	}
}
