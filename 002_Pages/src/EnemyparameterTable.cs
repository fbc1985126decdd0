/*
 * Holds a table of enemy parameter rows and answers lookups for single columns, keyed by a 32-bit
 * hash of each row's id. Each row's string columns hold only an offset and a length into the
 * shared strBuffer_, so getters cut each string out at call time. When Unity enables the asset,
 * OnEnable hashes every row id with CRC32 and stores the hash and row index in keySlot_. Every
 * getter relies on that map: it looks up the hash, reads one column of the matching row, and
 * returns null, zero or false when the hash is not present. The getters keep no state of their
 * own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ParameterTable;

public class EnemyparameterTable : ScriptableTableBase
{

	/// <summary>
	/// One serialized row. StringType columns are offset/len slices of strBuffer_, and StringArray
	/// columns hold a list of such slices. The new modifier hides a Data member inherited from
	/// ScriptableTableBase.
	/// </summary>
	[Serializable]
	private new struct Data
	{
		/// <summary>
		/// The row key. OnEnable hashes this text, and every getter takes that hash rather than the
		/// id text itself.
		/// </summary>
		public StringType id;
		public StringType baseId;
		public StringType model;
		public StringType icon;
		public StringType udIcon;
		public StringType name;
		public StringType desc;
		public StringType limitAttackName;
		/// <summary>
		/// category and type are stored as float in this table, so their getters return 0f on a
		/// miss.
		/// </summary>
		public float category;
		public float type;
		public byte involveAttribute;
		public float mass;
		public int smashScore;
		public float scoreTime;
		public float hp;
		public float risingHp;
		public float chargeHp;
		public float risingChargeHp;
		public float skillPointRatio;
		public float attack;
		public float risingAttack;
		public byte attribute1st;
		public byte attribute2nd;
		public float attrAttack;
		public float risingAttrAttack;
		public float correct;
		public StringArray shot;
		public float defence;
		public float risingDefence;
		public uint overrideMaskId;
		public FloatArray registAry;
		public byte weakAttr;
		public StringArray registIcons;
		public byte longWepResistType;
		public float longWepResist;
		public byte shortWepResistType;
		public float shortWepResist;
		public StringType badStatusResist;
		public StringArray actionSpawn;
		public StringArray actionLeave;
		public StringArray actionMain;
		public StringArray actionPath;
		public StringArray logic;
		public StringArray targetNode;
		public FloatArray targetRadius;
		public StringArray childIds;
		public StringArray childNodes;
		public float link;
		public float childChain;
		public float spawnLimit;
		public StringType effectNode;
		public float shieldType;
		public float shieldAngle;
		public float cameraDist;
		public float cameraStart;
		public float cameraFix;
		public StringArray demoCameras;
		public uint bonusBuffId;
	}

	/// <summary>
	/// Row storage. A row's position in this array is the value keySlot_ maps its id hash to, so
	/// reordering rows changes only the stored indices, not the keys.
	/// </summary>
	[SerializeField]
	Data[] data_;
	#region implementation
	public override string[] Keys
	{
		get
		{
			// Builds a new array on every read, one id per row in data_ order. For example, an id
			// stored at offset 10 with len 5 yields characters 10 through 14 of strBuffer_.
			var ary = new string[this.Count];
			for( int i = 0; i < this.data_.Length; ++i ) ary[ i ] = this.strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len );

			return ary;
		}
	}

	/// <summary>
	/// Equals the number of serialized rows. Keys uses it to size its array.
	/// </summary>
	public override int Count
	{
		get { return this.data_.Length; }
	}

	void OnEnable()
	{
		// For a null or empty table this returns before keySlot_ is assigned and before hideFlags
		// is set, so lookups then use whatever keySlot_ already holds.
		if( this.data_ == null || this.data_.Length == 0 ) return;
		keySlot_ = new Dictionary<uint,int>( );
		for( int i = 0; i < this.data_.Length; ++i )
		{
			// Hashes the exact id slice. Callers must hash the same text with the same CRC32
			// routine to get a match.
			var key = PMath.CRC32.compute( this.strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ) );
			// Dictionary.Add throws ArgumentException when two ids produce the same hash, whether
			// the ids are equal or only collide. The throw ends the loop, so later rows are left
			// out of the map.
			keySlot_.Add( key, i );
		}
		// Marks the asset as not editable in the Unity Inspector once the lookup has been built.
		hideFlags = HideFlags.NotEditable;
	}

	//method
	public string getId( uint key )
	{
		// Every getter follows this pattern: find the row index for the hash, read one column, and
		// fall back to a default when the key is missing. String getters cut a fresh substring on
		// each call.
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].id;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getBaseId( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].baseId;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getModel( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].model;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getIcon( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].icon;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getUdIcon( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].udIcon;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getName( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].name;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getDesc( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].desc;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getLimitAttackName( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].limitAttackName;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	/// <summary>
	/// A missing key returns 0f, the same value as a stored 0, so callers cannot use the result
	/// alone to tell whether a row exists.
	/// </summary>
	public float getCategory( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].category;
		}

		return 0f;
	}

	public float getType( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].type;
		}

		return 0f;
	}

	/// <summary>
	/// Byte and int getters return 0 on a miss. Like the float getters, this can't be told apart
	/// from a real 0.
	/// </summary>
	public byte getInvolveAttribute( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].involveAttribute;
		}

		return 0;
	}

	public float getMass( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].mass;
		}

		return 0f;
	}

	public int getSmashScore( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].smashScore;
		}

		return 0;
	}

	public float getScoreTime( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].scoreTime;
		}

		return 0f;
	}

	public float getHp( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].hp;
		}

		return 0f;
	}

	public float getRisingHp( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].risingHp;
		}

		return 0f;
	}

	public float getChargeHp( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].chargeHp;
		}

		return 0f;
	}

	public float getRisingChargeHp( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].risingChargeHp;
		}

		return 0f;
	}

	public float getSkillPointRatio( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].skillPointRatio;
		}

		return 0f;
	}

	public float getAttack( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].attack;
		}

		return 0f;
	}

	public float getRisingAttack( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].risingAttack;
		}

		return 0f;
	}

	public byte getAttribute1st( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].attribute1st;
		}

		return 0;
	}

	public byte getAttribute2nd( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].attribute2nd;
		}

		return 0;
	}

	public float getAttrAttack( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].attrAttack;
		}

		return 0f;
	}

	public float getRisingAttrAttack( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].risingAttrAttack;
		}

		return 0f;
	}

	public float getCorrect( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].correct;
		}

		return 0f;
	}

	/// <summary>
	/// Builds a new string array on every call by slicing each stored offset/len pair out of
	/// strBuffer_. Null means only that the key is missing. A row with no shots gives an empty
	/// array.
	/// </summary>
	public IArray<string> getShot( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].shot.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	public float getDefence( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].defence;
		}

		return 0f;
	}

	public float getRisingDefence( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].risingDefence;
		}

		return 0f;
	}

	public uint getOverrideMaskId( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].overrideMaskId;
		}

		return 0;
	}

	/// <summary>
	/// Returns the stored FloatArray field directly as IArray&lt;float&gt;, with no per-element
	/// slicing, unlike the string-array getters.
	/// </summary>
	public IArray<float> getRegistAry( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].registAry;
		}

		return null;
	}

	public byte getWeakAttr( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].weakAttr;
		}

		return 0;
	}

	public IArray<string> getRegistIcons( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].registIcons.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	public byte getLongWepResistType( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].longWepResistType;
		}

		return 0;
	}

	public float getLongWepResist( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].longWepResist;
		}

		return 0f;
	}

	public byte getShortWepResistType( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].shortWepResistType;
		}

		return 0;
	}

	public float getShortWepResist( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].shortWepResist;
		}

		return 0f;
	}

	/// <summary>
	/// Returns a single string column, even though other resist data in the row is held as arrays.
	/// </summary>
	public string getBadStatusResist( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].badStatusResist;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public IArray<string> getActionSpawn( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].actionSpawn.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	public IArray<string> getActionLeave( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].actionLeave.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	public IArray<string> getActionMain( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].actionMain.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	public IArray<string> getActionPath( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].actionPath.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	public IArray<string> getLogic( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].logic.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	public IArray<string> getTargetNode( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].targetNode.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	/// <summary>
	/// Returns the stored float list as is. This getter does not check its length against
	/// targetNode.
	/// </summary>
	public IArray<float> getTargetRadius( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].targetRadius;
		}

		return null;
	}

	/// <summary>
	/// Child ids come back as text. To read a child's own row, hash the text with the same CRC32
	/// routine used in OnEnable.
	/// </summary>
	public IArray<string> getChildIds( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].childIds.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	public IArray<string> getChildNodes( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].childNodes.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	public float getLink( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].link;
		}

		return 0f;
	}

	public float getChildChain( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].childChain;
		}

		return 0f;
	}

	public float getSpawnLimit( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].spawnLimit;
		}

		return 0f;
	}

	public string getEffectNode( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].effectNode;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public float getShieldType( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].shieldType;
		}

		return 0f;
	}

	public float getShieldAngle( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].shieldAngle;
		}

		return 0f;
	}

	public float getCameraDist( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].cameraDist;
		}

		return 0f;
	}

	public float getCameraStart( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].cameraStart;
		}

		return 0f;
	}

	public float getCameraFix( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].cameraFix;
		}

		return 0f;
	}

	/// <summary>
	/// Like the other StringArray getters, this allocates a new array and new substrings on each
	/// call.
	/// </summary>
	public IArray<string> getDemoCameras( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].demoCameras.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	/// <summary>
	/// The last column of the row. A uint 0 is returned when the key is missing.
	/// </summary>
	public uint getBonusBuffId( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].bonusBuffId;
		}

		return 0;
	}

	#endregion implementation
}
