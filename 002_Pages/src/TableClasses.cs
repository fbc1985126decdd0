/*
 * Read-only lookup tables built from serialized rows; each class is a ScriptableTableBase holding
 * a private data_ array of row structs. When Unity enables the asset, OnEnable hashes each row's
 * id text with PMath.CRC32 (seed uint.MaxValue) into the inherited keySlot_ map, which maps a hash
 * to a row index. Every getter takes such a hash, finds the row, and returns one field, or 0 or
 * null when the hash is unknown. Text fields are not stored as strings but as offset and length
 * into the inherited shared strBuffer_, and are sliced out with Substring on each read. Keys lists
 * the id texts in row order, so a caller builds a lookup key by hashing one of them the same way.
 */
using BlowFishCS;

using System;
using System.Linq;
using System.Collections.Generic;

using Ionic.Zlib;

using UnityEngine;



/// <summary>
/// Maps a float equipment id to a cost. The lookup key is the CRC32 of the float's ToString text,
/// so a row with id 3f is found by hashing "3".
/// </summary>
public class Equipment_Cost_Rarity_1Table : ScriptableTableBase
{
	/// <summary>
	/// Filled by Unity serialization; the position of a row in this array is the index stored in
	/// keySlot_.
	/// </summary>
	[SerializeField]
	private Data[] data_;
	



	/// <summary>
	/// Builds a new array on every call, sized by Count. Entry i is row i's id text, the same text
	/// OnEnable hashes, so hashing an entry yields a valid key for the getters.
	/// </summary>
	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				retVal[ i ] = data_[ i ].id.ToString();
			}
			return retVal;
		}
	}
	/// <summary>
	/// Reads data_.Length directly, so data_ must be assigned before Count or Keys is used.
	/// </summary>
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	/// <summary>
	/// Runs when Unity loads or enables the asset, and must finish before any getter is called,
	/// because the getters read keySlot_.
	/// </summary>
	private void OnEnable()
	{
		// A missing or empty table skips index building and leaves keySlot_ as it was.
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		// A fresh dictionary on each enable means a reload replaces the old index; reusing it
		// would make Add throw on keys that are already present.
		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			// Callers must hash with the same function and the same uint.MaxValue seed, or lookups
			// miss.
			uint keyHash = PMath.CRC32.compute(data_[i].id.ToString( ), uint.MaxValue);
			// Add throws ArgumentException when two rows produce the same hash, as duplicate ids
			// do, so ids must be unique.
			keySlot_.Add( keyHash, i );
		}

		// Prevents the loaded asset from being edited in the inspector.
		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// レアリティアップ装備ID
	/// </summary>
	public float getId( uint key )
	{
		// The -1 is only an initial value; TryGetValue always overwrites idx.
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].id;
		}
		// An unknown key returns 0, the same value a row with id 0 would give, so 0 does not prove
		// the row exists.
		return (float)0;

	}

	/// <summary>
	/// 消費コスト
	/// </summary>
	public int getCost( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].cost;
		}
		// An unknown key returns cost 0, which is indistinguishable from a row whose cost really
		// is 0.
		return (int)0;

	}


	/// <summary>
	/// Must stay [Serializable] for Unity to store data_; adding or reordering fields changes what
	/// serialized assets contain.
	/// </summary>
	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// レアリティアップ装備ID
		/// </summary>
		public float id;
		/// <summary>
		/// 消費コスト
		/// </summary>
		public int cost;
	}
}


/// <summary>
/// Same layout and lookup as Equipment_Cost_Rarity_1Table, over its own rows: a float id mapped to
/// an int cost.
/// </summary>
public class Equipment_Cost_Rarity_2Table : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				retVal[ i ] = data_[ i ].id.ToString();
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			// Key text is the float's ToString output, so a caller must format the id the same way
			// before hashing it.
			uint keyHash = PMath.CRC32.compute(data_[i].id.ToString( ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// レアリティアップ装備ID
	/// </summary>
	public float getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].id;
		}
		// A miss returns 0f.
		return (float)0;

	}

	/// <summary>
	/// 消費コスト
	/// </summary>
	public int getCost( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].cost;
		}
		return (int)0;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// レアリティアップ装備ID
		/// </summary>
		public float id;
		/// <summary>
		/// 消費コスト
		/// </summary>
		public int cost;
	}
}


/// <summary>
/// Same float id to cost table shape as the previous two, with independent data and index.
/// </summary>
public class Equipment_Cost_Rarity_3Table : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				retVal[ i ] = data_[ i ].id.ToString();
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			uint keyHash = PMath.CRC32.compute(data_[i].id.ToString( ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// レアリティアップ装備ID
	/// </summary>
	public float getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// Returns the float stored in the row, not the key text; for a row with id 7f the
			// caller passes CRC32("7") and gets 7 back.
			return data_[idx].id;
		}
		return (float)0;

	}

	/// <summary>
	/// 消費コスト
	/// </summary>
	public int getCost( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].cost;
		}
		return (int)0;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// レアリティアップ装備ID
		/// </summary>
		public float id;
		/// <summary>
		/// 消費コスト
		/// </summary>
		public int cost;
	}
}


/// <summary>
/// Another float id to cost table with the same lookup rules; its keySlot_ is built only from its
/// own data_.
/// </summary>
public class Equipment_Cost_Rarity_4Table : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				retVal[ i ] = data_[ i ].id.ToString();
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			uint keyHash = PMath.CRC32.compute(data_[i].id.ToString( ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// レアリティアップ装備ID
	/// </summary>
	public float getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].id;
		}
		return (float)0;

	}

	/// <summary>
	/// 消費コスト
	/// </summary>
	public int getCost( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].cost;
		}
		// A miss returns 0, the same as a zero cost.
		return (int)0;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// レアリティアップ装備ID
		/// </summary>
		public float id;
		/// <summary>
		/// 消費コスト
		/// </summary>
		public int cost;
	}
}


/// <summary>
/// Rows keyed by a string id held in strBuffer_, each with a byte phase in the range 0 to 255.
/// </summary>
public class Equipment_Evo_PhaseTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				// offset and len must lie inside strBuffer_, otherwise Substring throws
				// ArgumentOutOfRangeException.
				retVal[ i ] = strBuffer_.Substring( data_[i].id.offset, data_[i].id.len );
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			// Hashes the sliced id text; a row whose id text is "abc" is looked up with
			// CRC32("abc", uint.MaxValue).
			uint keyHash = PMath.CRC32.compute(strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// 階段進化情報カタログID
	/// </summary>
	public string getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].id;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		// Null on an unknown key, unlike numeric getters, which return 0.
		return null;

	}
	/// <summary>
	/// 登場するフェーズ（0は無条件）
	/// </summary>
	public byte getPhase( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].phase;
		}
		// A miss returns 0, which the field comment defines as no condition, so an unknown id
		// behaves like an unconditional row.
		return (byte)0;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// 階段進化情報カタログID
		/// </summary>
		public StringType id;
		/// <summary>
		/// 登場するフェーズ（0は無条件）
		/// </summary>
		public byte phase;
	}
}


/// <summary>
/// Grade-up rows keyed by string id. Each row holds a target type and rarity, byte stat increases,
/// and long- and short-range attack values with attribute arrays.
/// </summary>
public class Equipment_GradeupTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				// Key texts come from strBuffer_ slices; the same slices are hashed in OnEnable.
				retVal[ i ] = strBuffer_.Substring( data_[i].id.offset, data_[i].id.len );
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			uint keyHash = PMath.CRC32.compute(strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// グレードアップ情報カタログID
	/// </summary>
	public string getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].id;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// グレードアップ後の種別
	/// </summary>
	public uint getTargetGradeupType( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// Returns 0 for an unknown key, so type 0 cannot be told apart from a miss.
			return data_[idx].targetGradeupType;
		}
		return (uint)0;

	}
	/// <summary>
	/// グレードアップ後のレアリティ
	/// </summary>
	public byte getTargetRarity( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].targetRarity;
		}
		return (byte)0;

	}
	/// <summary>
	/// グレードアップ時に上昇するHPのパラメータ
	/// </summary>
	public byte getGradeupHp( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// The stat increases are bytes, so each value lies between 0 and 255.
			return data_[idx].gradeupHp;
		}
		return (byte)0;

	}
	/// <summary>
	/// グレードアップ時に上昇する攻撃力のパラメータ
	/// </summary>
	public byte getGradeupAtk( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].gradeupAtk;
		}
		return (byte)0;

	}
	/// <summary>
	/// グレードアップ時に上昇する防御力のパラメータ
	/// </summary>
	public byte getGradeupDef( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].gradeupDef;
		}
		return (byte)0;

	}
	/// <summary>
	/// グレードアップ時に上昇する速さのパラメータ
	/// </summary>
	public byte getGradeupSpd( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].gradeupSpd;
		}
		return (byte)0;

	}
	/// <summary>
	/// グレードアップ後の長距離攻撃値
	/// </summary>
	public int getGradeupLongAtk( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// int attack value; a miss returns 0.
			return data_[idx].gradeupLongAtk;
		}
		return (int)0;

	}
	/// <summary>
	/// グレードアップ後の長距離属性
	/// </summary>
	public ParameterTable.IArray<int> getGradeupLongAttr( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].gradeupLongAttr;
		}
		// Array getters return null on a miss rather than an empty array, so callers must check
		// for null before indexing.
		return null;

	}
	/// <summary>
	/// グレードアップ後の近距離攻撃値
	/// </summary>
	public int getGradeupShortAtk( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].gradeupShortAtk;
		}
		return (int)0;

	}
	/// <summary>
	/// グレードアップ後の近距離属性
	/// </summary>
	public ParameterTable.IArray<int> getGradeupShortAttr( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].gradeupShortAttr;
		}
		// Null on a miss, as with the long-range attribute array.
		return null;

	}


	/// <summary>
	/// Field order here is the order used by the serialized asset.
	/// </summary>
	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// グレードアップ情報カタログID
		/// </summary>
		public StringType id;
		/// <summary>
		/// グレードアップ後の種別
		/// </summary>
		public uint targetGradeupType;
		/// <summary>
		/// グレードアップ後のレアリティ
		/// </summary>
		public byte targetRarity;
		/// <summary>
		/// グレードアップ時に上昇するHPのパラメータ
		/// </summary>
		public byte gradeupHp;
		/// <summary>
		/// グレードアップ時に上昇する攻撃力のパラメータ
		/// </summary>
		public byte gradeupAtk;
		/// <summary>
		/// グレードアップ時に上昇する防御力のパラメータ
		/// </summary>
		public byte gradeupDef;
		/// <summary>
		/// グレードアップ時に上昇する速さのパラメータ
		/// </summary>
		public byte gradeupSpd;
		/// <summary>
		/// グレードアップ後の長距離攻撃値
		/// </summary>
		public int gradeupLongAtk;
		/// <summary>
		/// グレードアップ後の長距離属性
		/// </summary>
		public IntArray gradeupLongAttr;
		/// <summary>
		/// グレードアップ後の近距離攻撃値
		/// </summary>
		public int gradeupShortAtk;
		/// <summary>
		/// グレードアップ後の近距離属性
		/// </summary>
		public IntArray gradeupShortAttr;
	}
}


/// <summary>
/// Grade-up item rows keyed by string id, each naming a target parts id and a rarity.
/// </summary>
public class Equipment_Gradeup_ItemTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				retVal[ i ] = strBuffer_.Substring( data_[i].id.offset, data_[i].id.len );
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			uint keyHash = PMath.CRC32.compute(strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// グレードアップアイテムID
	/// </summary>
	public string getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].id;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		// Null means the key hash was not found.
		return null;

	}
	/// <summary>
	/// 付与されるパーツID
	/// </summary>
	public uint getTargetPartsId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].targetPartsId;
		}
		// A miss returns parts id 0.
		return (uint)0;

	}
	/// <summary>
	/// 付与されるレアリティ
	/// </summary>
	public byte getTargetRarity( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].targetRarity;
		}
		// A miss returns rarity 0.
		return (byte)0;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// グレードアップアイテムID
		/// </summary>
		public StringType id;
		/// <summary>
		/// 付与されるパーツID
		/// </summary>
		public uint targetPartsId;
		/// <summary>
		/// 付与されるレアリティ
		/// </summary>
		public byte targetRarity;
	}
}


/// <summary>
/// Float-keyed rows holding four short amounts, one per rarity step; each amount lies in the short
/// range of -32768 to 32767.
/// </summary>
public class Equipment_RarityTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				// Float id formatted by ToString, as in the cost tables.
				retVal[ i ] = data_[ i ].id.ToString();
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			uint keyHash = PMath.CRC32.compute(data_[i].id.ToString( ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// レアリティアップ装備ID
	/// </summary>
	public float getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].id;
		}
		return (float)0;

	}

	/// <summary>
	/// レアリティ1→2に必要なレアメタル
	/// </summary>
	public short getRarity1Amount( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// Amount for the first rarity step; 0 on a miss.
			return data_[idx].rarity1Amount;
		}
		return (short)0;

	}

	/// <summary>
	/// レアリティ2→3に必要なレアメタル
	/// </summary>
	public short getRarity2Amount( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].rarity2Amount;
		}
		return (short)0;

	}

	/// <summary>
	/// レアリティ3→4に必要なレアメタル
	/// </summary>
	public short getRarity3Amount( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].rarity3Amount;
		}
		return (short)0;

	}
	/// <summary>
	/// Same lookup as the three getters above, for the fourth amount field; 0 on a miss.
	/// </summary>
	public short getRarity4Amount( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].rarity4Amount;
		}
		return (short)0;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// レアリティアップ装備ID
		/// </summary>
		public float id;
		/// <summary>
		/// レアリティ1→2に必要なレアメタル
		/// </summary>
		public short rarity1Amount;
		/// <summary>
		/// レアリティ2→3に必要なレアメタル
		/// </summary>
		public short rarity2Amount;
		/// <summary>
		/// レアリティ3→4に必要なレアメタル
		/// </summary>
		public short rarity3Amount;
		/// <summary>
		/// Fourth per-step amount, read by getRarity4Amount.
		/// </summary>
		public short rarity4Amount;
	}
}


/// <summary>
/// Recipe rows keyed by string id. Each links a source equipment id to a result id, with material
/// id and amount arrays, a start text, a level carry-over flag, a type and a description.
/// </summary>
public class Equipment_RecipeTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				retVal[ i ] = strBuffer_.Substring( data_[i].id.offset, data_[i].id.len );
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			uint keyHash = PMath.CRC32.compute(strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// グレードアップレシピカタログID
	/// </summary>
	public string getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].id;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// グレードアップ対象の装備ID
	/// </summary>
	public uint getCatalogId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// Returns 0 on a miss, so equipment id 0 also means not found.
			return data_[idx].catalogId;
		}
		return (uint)0;

	}
	/// <summary>
	/// グレードアップ後の装備ID
	/// </summary>
	public uint getRemodelId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].remodelId;
		}
		return (uint)0;

	}
	/// <summary>
	/// グレードアップ素材ID
	/// </summary>
	public ParameterTable.IArray<uint> getMaterialIds( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// Null on a miss.
			return data_[idx].materialIds;
		}
		return null;

	}
	/// <summary>
	/// 必要素材数量
	/// </summary>
	public ParameterTable.IArray<float> getMaterialAmounts( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// Amounts are floats; a miss returns null.
			return data_[idx].materialAmounts;
		}
		return null;

	}
	/// <summary>
	/// グレードアップ開始日時
	/// </summary>
	public string getStartAt( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// Returns the raw start text with no parsing; interpreting it is left to callers.
			var strType = data_[idx].startAt;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// レベル引継ぎ判定(0 = レベル引継ぎ無し 1 = レベル引継ぎ有り)
	/// </summary>
	public uint getIsTakeOverLevel( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// Stored as uint; the field comment defines 0 and 1, and a miss also returns 0,
			// meaning no carry-over.
			return data_[idx].isTakeOverLevel;
		}
		return (uint)0;

	}
	/// <summary>
	/// グレードアップタイプ(どの装備をグレードアップに必要か)
	/// </summary>
	public uint getRemodelType( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].remodelType;
		}
		return (uint)0;

	}
	/// <summary>
	/// 素材詳細説明
	/// </summary>
	public string getEvoDesc( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].evoDesc;
			// Text sliced from strBuffer_; null on a miss.
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// グレードアップレシピカタログID
		/// </summary>
		public StringType id;
		/// <summary>
		/// グレードアップ対象の装備ID
		/// </summary>
		public uint catalogId;
		/// <summary>
		/// グレードアップ後の装備ID
		/// </summary>
		public uint remodelId;
		/// <summary>
		/// グレードアップ素材ID
		/// </summary>
		public UIntArray materialIds;
		/// <summary>
		/// 必要素材数量
		/// </summary>
		public FloatArray materialAmounts;
		/// <summary>
		/// グレードアップ開始日時
		/// </summary>
		public StringType startAt;
		/// <summary>
		/// レベル引継ぎ判定(0 = レベル引継ぎ無し 1 = レベル引継ぎ有り)
		/// </summary>
		public uint isTakeOverLevel;
		/// <summary>
		/// グレードアップタイプ(どの装備をグレードアップに必要か)
		/// </summary>
		public uint remodelType;
		/// <summary>
		/// 素材詳細説明
		/// </summary>
		public StringType evoDesc;
	}
}


/// <summary>
/// Skill rows keyed by string id, each with a list of further ids stored as string slices.
/// </summary>
public class Equipment_SkillsTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				retVal[ i ] = strBuffer_.Substring( data_[i].id.offset, data_[i].id.len );
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			uint keyHash = PMath.CRC32.compute(strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// スキルカタログID
	/// </summary>
	public string getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].id;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// スキルJSONAPIで返されるID
	/// </summary>
	public ParameterTable.IArray<string> getCatalogIds( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			// Builds a new string array on each call by slicing every offset and length pair in
			// catalogIds, then wraps it in CSharpArray; a row with two entries yields a
			// two-element array, and the cost grows with entry count on every call.
			return new ParameterTable.CSharpArray<string>(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(data_[idx].catalogIds, i => strBuffer_.Substring( i.offset, i.len ) )));
		}
		// Null on a miss, so a caller can tell a missing row from a row with no ids.
		return null;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// スキルカタログID
		/// </summary>
		public StringType id;
		/// <summary>
		/// スキルJSONAPIで返されるID
		/// </summary>
		public StringArray catalogIds;
	}
}


/// <summary>
/// Error rows keyed by string id, each holding one Japanese message text.
/// </summary>
public class Error_MessageTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				retVal[ i ] = strBuffer_.Substring( data_[i].id.offset, data_[i].id.len );
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			uint keyHash = PMath.CRC32.compute(strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// エラーカタログID
	/// </summary>
	public string getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].id;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// 日本語エラーメッセージ
	/// </summary>
	public string getJp( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].jp;
			// The message is sliced from strBuffer_ on each call.
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// エラーカタログID
		/// </summary>
		public StringType id;
		/// <summary>
		/// 日本語エラーメッセージ
		/// </summary>
		public StringType jp;
	}
}


/// <summary>
/// Event rows keyed by a uint id; the key text is the decimal form, so id 12 is found by hashing
/// "12".
/// </summary>
public class EventTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				retVal[ i ] = data_[ i ].id.ToString();
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			// uint.ToString gives plain digits without separators, so the key text is the decimal
			// number.
			uint keyHash = PMath.CRC32.compute(data_[i].id.ToString( ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// イベントID
	/// </summary>
	public uint getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].id;
		}
		// A miss returns 0, the same as event id 0.
		return (uint)0;

	}
	/// <summary>
	/// イベント名
	/// </summary>
	public string getName( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].name;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// イベント説明
	/// </summary>
	public string getDesc( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].desc;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// イベント短い説明
	/// </summary>
	public string getShortDesc( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].shortDesc;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// イベントID
		/// </summary>
		public uint id;
		/// <summary>
		/// イベント名
		/// </summary>
		public StringType name;
		/// <summary>
		/// イベント説明
		/// </summary>
		public StringType desc;
		/// <summary>
		/// イベント短い説明
		/// </summary>
		public StringType shortDesc;
	}
}


/// <summary>
/// Login-event rows keyed by string id, holding texts for title, message, prize, banner and prefab,
/// plus a bonus type and a sort priority.
/// </summary>
public class Event_LoginTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				// Same slicing as in getId, so each Keys entry equals the getId result for its
				// row.
				retVal[ i ] = strBuffer_.Substring( data_[i].id.offset, data_[i].id.len );
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			uint keyHash = PMath.CRC32.compute(strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// イベントID
	/// </summary>
	public string getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].id;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// タイトル
	/// </summary>
	public string getTitle( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].title;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// 説明
	/// </summary>
	public string getMessage( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].message;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// 報酬
	/// </summary>
	public string getPrize( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].prize;
			// Prize is returned as raw text; no parsing happens here.
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// バナー画像ID
	/// </summary>
	public string getBanner( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].banner;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// ボーナス種別(0=なし 1~=ボーナス)
	/// </summary>
	public int getBonusType( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].bonusType;
		}
		// A miss returns 0, which the field comment defines as no bonus.
		return (int)0;

	}
	/// <summary>
	/// ソート優先度(値が大きいほど優先度高い、0=表示しない)
	/// </summary>
	public float getSortPriority( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].sortPriority;
		}
		// A miss returns 0, which the field comment defines as not shown, so an unknown id is
		// treated as hidden.
		return (float)0;

	}
	/// <summary>
	/// パーツの名称
	/// </summary>
	public string getPrefabName( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].prefabName;
			// Sliced from strBuffer_; null on a miss.
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// イベントID
		/// </summary>
		public StringType id;
		/// <summary>
		/// タイトル
		/// </summary>
		public StringType title;
		/// <summary>
		/// 説明
		/// </summary>
		public StringType message;
		/// <summary>
		/// 報酬
		/// </summary>
		public StringType prize;
		/// <summary>
		/// バナー画像ID
		/// </summary>
		public StringType banner;
		/// <summary>
		/// ボーナス種別(0=なし 1~=ボーナス)
		/// </summary>
		public int bonusType;
		/// <summary>
		/// ソート優先度(値が大きいほど優先度高い、0=表示しない)
		/// </summary>
		public float sortPriority;
		/// <summary>
		/// パーツの名称
		/// </summary>
		public StringType prefabName;
	}
}


/// <summary>
/// Comparison rows keyed by string id, each holding string and float arrays and two texts.
/// </summary>
public class Evo_CompareTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	



	public override string[] Keys
	{
		get
		{
			string[] retVal = new string[this.Count];
			
			for( int i=0; i<data_.Length; ++i )
			{
				retVal[ i ] = strBuffer_.Substring( data_[i].id.offset, data_[i].id.len );
			}
			return retVal;
		}
	}
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	private void OnEnable()
	{
		if( data_ == null || data_.Length == 0 )
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for( int i=0; i<data_.Length; ++i )
		{
			uint keyHash = PMath.CRC32.compute(strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ), uint.MaxValue);
			keySlot_.Add( keyHash, i );
		}

		this.hideFlags = HideFlags.NotEditable;
	}



	/// <summary>
	/// Returns the id text sliced from strBuffer_, or null on a miss.
	/// </summary>
	public string getId( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].id;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// Builds a fresh string array per call from the row's itemPattern slices.
	/// </summary>
	public ParameterTable.IArray<string> getItemPattern( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return new ParameterTable.CSharpArray<string>(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(data_[idx].itemPattern, i => strBuffer_.Substring( i.offset, i.len ) )));
		}
		return null;

	}
	/// <summary>
	/// Returns the row's float array, or null on a miss.
	/// </summary>
	public ParameterTable.IArray<float> getItemValue( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return data_[idx].itemValue;
		}
		return null;

	}
	/// <summary>
	/// Single text field sliced from strBuffer_; null on a miss.
	/// </summary>
	public string getEvoType( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].evoType;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// Same slicing as getEvoType, for the description field.
	/// </summary>
	public string getEvoDesc( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			var strType = data_[idx].evoDesc;
			return strBuffer_.Substring( strType.offset, strType.len );
		}
		return null;

	}
	/// <summary>
	/// Builds a fresh string array from the special slices on each call, like getItemPattern.
	/// </summary>
	public ParameterTable.IArray<string> getSpecial( uint key )
	{
		int idx = -1;
		if( keySlot_.TryGetValue(key, out idx) )
		{
			return new ParameterTable.CSharpArray<string>(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(data_[idx].special, i => strBuffer_.Substring( i.offset, i.len ) )));
		}
		return null;

	}


	[Serializable]
	private struct Data
	{ 
		/// <summary>
		/// Offset and length of the key text in strBuffer_; OnEnable hashes this text.
		/// </summary>
		public StringType id;
		/// <summary>
		/// List of text slices, returned as strings by getItemPattern.
		/// </summary>
		public StringArray itemPattern;
		/// <summary>
		/// Float list, returned by getItemValue.
		/// </summary>
		public FloatArray itemValue;
		/// <summary>
		/// Text slice read by getEvoType.
		/// </summary>
		public StringType evoType;
		/// <summary>
		/// Text slice read by getEvoDesc.
		/// </summary>
		public StringType evoDesc;
		/// <summary>
		/// List of text slices, turned into strings by getSpecial.
		/// </summary>
		public StringArray special;
	}
}
