/*
 * Exposes two rows of the resist icon table, weak and resist, as Line objects. Each Line holds
 * attribute strings and per-weapon strings, and each row is built on first access, then cached.
 */
using System;
using UnityEngine;
using MsgPackTable;

public class Battle_Resist_IconsTableAccessor : Battle_Resist_IconsTableAccessorBase
{
	public Battle_Resist_IconsTableAccessor()
		: base("battle_resist_icons", false)
	{
	}

	private Line weak_;
	public Line Weak
	{
		get {
			if (weak_ == null) {
				// The row is looked up by the hash of "weak", and that same hash is used for every
				// column.
				weak_ = create( StrId.cnv("weak") );
			}
			return weak_;
		}
	}

	private Line resist_;
	public Line Resist
	{
		get {
			if (resist_ == null) {
				resist_ = create( StrId.cnv("resist") );
			}
			return resist_;
		}
	}


	private Line create( UInt32 hash )
	{
		// Columns are passed in the order the Line constructor expects; the constructor splits the
		// eight weapon columns into two lists.
		return new Line(
			getShortAttr(hash),
			getLongAttr( hash ) ,
			getAttrList( hash ).toArray() ,
			getLifle( hash ) ,
			getBazo( hash ) ,
			getHandgun( hash ) ,
			getSniper( hash ) ,
			getHammer( hash ) ,
			getSword( hash ) ,
			getLance( hash ) ,
			getSwordShield( hash ) 
		);
	}

	public class Line
	{
		public readonly string shortAttr; 
		public readonly string longAttr; 
		public readonly string[] attrList;

		public readonly string[] wepSList; 
		public readonly string[] wepLList; 

		public Line(
			string shortAttr,
			string longAttr,
			string[] attrList ,
			string lifle ,
			string bazo ,
			string handgun ,
			string sniper ,
			string hammer ,
			string sword ,
			string lance ,
			string swordSield 
		)
		{
			this.shortAttr = shortAttr;
			this.longAttr = longAttr;
			this.attrList = attrList;

			// This order fixes the 1-based type numbers: 1 sword, 2 hammer, 3 lance, 4 swordSield.
			wepSList = new string[]{
				sword , hammer , lance , swordSield
			};

			// Likewise: 1 lifle, 2 bazo, 3 handgun, 4 sniper.
			wepLList = new string[]{
				lifle , bazo , handgun , sniper
			};

		}

		public string getAttr( byte attr )
		{
			if( attrList == null )
			{
				return null;
			}
			// attr is a 0-based index; with three entries, 2 returns the last one and 3 returns
			// null.
			if (attrList.Length <= attr) {
				return null;
			}
			return attrList [attr];
		}

		//点火ははいらない
		public string getWepS( byte wepSType )
		{
			// Type 0 returns null, because types start at 1.
			if( wepSType <= 0 )
			{
				return null;
			}
			// Type 5 exceeds the four entries and returns null; type 4 returns wepSList[3].
			if (wepSList.Length < wepSType) {
				return null;
			}
			return wepSList [wepSType - 1];
		}
		public string getWepL( byte wepLType )
		{
			if( wepLType <= 0 )
			{
				return null;
			}
			// Same rules as getWepS: 0 and values above 4 return null.
			if (wepLList.Length < wepLType) {
				return null;
			}
			return wepLList [wepLType - 1];
		}
	}
}
