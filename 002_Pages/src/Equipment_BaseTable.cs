/*
 * Holds a table of equipment base parameter rows and serves single-column lookups keyed by a CRC32
 * hash of each row's id. Rows are stored in data_, and their text columns are offset/len slices of
 * the shared strBuffer_. OnEnable must run before any getter, because it fills keySlot_ with
 * hash-to-row-index pairs. Each getter looks up its hash, reads one field, and returns a default
 * (null, 0, 0f or false) when the hash is absent. Min/max stat pairs and per-attribute arrays are
 * returned raw, with nothing computed between them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ParameterTable;

public class Equipment_BaseTable : ScriptableTableBase
{

	/// <summary>
	/// One serialized row. The new modifier hides the base class's Data member. String fields hold
	/// positions in strBuffer_ rather than the text itself.
	/// </summary>
	[Serializable]
	private new struct Data
	{
		/// <summary>
		/// Hashed in OnEnable to form the lookup key that every getter takes.
		/// </summary>
		public StringType id;
		public StringType name;
		public StringType desc;
		public StringType reading;
		public StringType shortDesc;
		/// <summary>
		/// Numeric identifiers and codes are returned exactly as stored, and a lookup miss returns
		/// 0.
		/// </summary>
		public uint armaSeriesId;
		public byte category;
		public byte type;
		public StringType activeSkill;
		public StringType exAttackId;
		public StringType exComboId;
		public StringType exShotId;
		public byte attribute2nd;
		public StringArray passiveSkills;
		/// <summary>
		/// Returned directly as IArray&lt;ushort&gt; by getPassiveSkillsOpenLevel. The code does
		/// not check its length against passiveSkills.
		/// </summary>
		public UShortArray passiveSkillsOpenLevel;
		public int hpMin;
		public int hpMax;
		public int atkMin;
		public int atkMax;
		public int defMin;
		public int defMax;
		public int spdMin;
		public int spdMax;
		public int longAtkMin;
		public int longAtkMax;
		public IntArray longAttrMin;
		public IntArray longAttrMax;
		public int shortAtkMin;
		public int shortAtkMax;
		public IntArray shortAttrMin;
		public IntArray shortAttrMax;
		public uint gradeupType;
		public uint gradeupItem;
		public int cost;
		public byte memocaSlotCount;
		public bool isDefault;
		public uint actressId;
		public uint qualityType;
		public ushort maxLv;
		public ushort materialExp;
		public float enhanceCostScale;
		public StringType evoType;
		public StringType evoDesc;
		public byte uniqueMotionMask;
		public uint company;
	}

	/// <summary>
	/// A row's index in this array is the value stored in keySlot_ for its id hash.
	/// </summary>
	[SerializeField]
	Data[] data_;
	#region implementation
	public override string[] Keys
	{
		get
		{
			var ary = new string[this.Count];
			// Rebuilt on every access, with one id per row in data_ order. For example, offset 0
			// with len 3 gives the first three characters of strBuffer_.
			for( int i = 0; i < this.data_.Length; ++i ) ary[ i ] = this.strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len );

			return ary;
		}
	}

	/// <summary>
	/// Equals the row count used to size Keys.
	/// </summary>
	public override int Count
	{
		get { return this.data_.Length; }
	}

	void OnEnable()
	{
		// With no rows, this returns before keySlot_ is built or hideFlags is changed.
		if( this.data_ == null || this.data_.Length == 0 ) return;
		keySlot_ = new Dictionary<uint,int>( );
		for( int i = 0; i < this.data_.Length; ++i )
		{
			// The key is the CRC32 of the exact id slice. Callers must hash identical text to find
			// the row.
			var key = PMath.CRC32.compute( this.strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ) );
			// Dictionary.Add throws on a repeated hash, which stops indexing of the remaining
			// rows.
			keySlot_.Add( key, i );
		}
		// Prevents editing of the asset in the Unity Inspector.
		hideFlags = HideFlags.NotEditable;
	}

	//method
	public string getId( uint key )
	{
		// Looks up the row index for the hash and cuts the id back out of strBuffer_. An unknown
		// hash gives null.
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].id;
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

	public string getReading( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].reading;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getShortDesc( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].shortDesc;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public uint getArmaSeriesId( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].armaSeriesId;
		}

		return 0;
	}

	/// <summary>
	/// Category and type are bytes in this table. An unknown key returns 0, which matches a stored
	/// 0.
	/// </summary>
	public byte getCategory( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].category;
		}

		return 0;
	}

	public byte getType( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].type;
		}

		return 0;
	}

	public string getActiveSkill( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].activeSkill;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getExAttackId( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].exAttackId;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getExComboId( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].exComboId;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getExShotId( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].exShotId;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public byte getAttribute2nd( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].attribute2nd;
		}

		return 0;
	}

	/// <summary>
	/// Allocates a new array and new substrings on every call. Null is returned only for an unknown
	/// key.
	/// </summary>
	public IArray<string> getPassiveSkills( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return new CSharpArray<string>( data_[ index ].passiveSkills.Select( i => this.strBuffer_.Substring( i.offset, i.len ) ).ToArray() );
		}

		return null;
	}

	/// <summary>
	/// Returns the stored ushort list directly, with no per-call conversion.
	/// </summary>
	public IArray<ushort> getPassiveSkillsOpenLevel( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].passiveSkillsOpenLevel;
		}

		return null;
	}

	/// <summary>
	/// Each bound of a stat range has its own getter. No interpolation or clamping between min and
	/// max happens here.
	/// </summary>
	public int getHpMin( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].hpMin;
		}

		return 0;
	}

	public int getHpMax( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].hpMax;
		}

		return 0;
	}

	public int getAtkMin( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].atkMin;
		}

		return 0;
	}

	public int getAtkMax( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].atkMax;
		}

		return 0;
	}

	public int getDefMin( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].defMin;
		}

		return 0;
	}

	public int getDefMax( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].defMax;
		}

		return 0;
	}

	public int getSpdMin( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].spdMin;
		}

		return 0;
	}

	public int getSpdMax( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].spdMax;
		}

		return 0;
	}

	public int getLongAtkMin( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].longAtkMin;
		}

		return 0;
	}

	public int getLongAtkMax( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].longAtkMax;
		}

		return 0;
	}

	/// <summary>
	/// Returns the stored int list directly as IArray&lt;int&gt;. Null means the key was not found.
	/// </summary>
	public IArray<int> getLongAttrMin( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].longAttrMin;
		}

		return null;
	}

	public IArray<int> getLongAttrMax( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].longAttrMax;
		}

		return null;
	}

	public int getShortAtkMin( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].shortAtkMin;
		}

		return 0;
	}

	public int getShortAtkMax( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].shortAtkMax;
		}

		return 0;
	}

	public IArray<int> getShortAttrMin( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].shortAttrMin;
		}

		return null;
	}

	public IArray<int> getShortAttrMax( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].shortAttrMax;
		}

		return null;
	}

	public uint getGradeupType( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].gradeupType;
		}

		return 0;
	}

	public uint getGradeupItem( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].gradeupItem;
		}

		return 0;
	}

	public int getCost( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].cost;
		}

		return 0;
	}

	public byte getMemocaSlotCount( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].memocaSlotCount;
		}

		return 0;
	}

	/// <summary>
	/// Returns false both for an unknown key and for a row stored as false.
	/// </summary>
	public bool getIsDefault( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].isDefault;
		}

		return false;
	}

	public uint getActressId( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].actressId;
		}

		return 0;
	}

	public uint getQualityType( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].qualityType;
		}

		return 0;
	}

	public ushort getMaxLv( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].maxLv;
		}

		return 0;
	}

	public ushort getMaterialExp( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].materialExp;
		}

		return 0;
	}

	/// <summary>
	/// The only float column in this table, so a miss returns 0f.
	/// </summary>
	public float getEnhanceCostScale( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].enhanceCostScale;
		}

		return 0f;
	}

	public string getEvoType( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].evoType;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public string getEvoDesc( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			var t = data_[ index ].evoDesc;
			return this.strBuffer_.Substring( t.offset, t.len );
		}

		return null;
	}

	public byte getUniqueMotionMask( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].uniqueMotionMask;
		}

		return 0;
	}

	/// <summary>
	/// The last column of the row. An unknown key returns 0.
	/// </summary>
	public uint getCompany( uint key )
	{
		int index = -1;
		if( this.keySlot_.TryGetValue( key, out index ) ){
			return data_[ index ].company;
		}

		return 0;
	}

	#endregion implementation
}
