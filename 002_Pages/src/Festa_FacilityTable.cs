/*
 * Stores festa facility rows with a numeric id, name, description and prefab text, level and
 * condition values, and arrays of resource and catalog ids with long amounts. Unlike the
 * text-keyed tables, OnEnable hashes the decimal text of the uint id, so a caller looks up
 * facility 105 by passing the CRC32 of "105". Getters resolve that hash through keySlot_ to a row.
 * Text comes from strBuffer_, numbers are returned directly, and array fields are returned typed
 * as ParameterTable.IArray, with null or 0 on a miss.
 */
using System.Collections.Generic;
using UnityEngine;

public class Festa_FacilityTable : ScriptableTableBase {
	/// <summary>
	/// Keys are the ids as decimal strings; for example, id 105 gives "105", the same text that
	/// OnEnable hashes.
	/// </summary>
	public override string[]	Keys	{ get { var a = new string[Count]; for( int i = 0; i < data_.Length; ++i ) { a[ i ] = data_[ i ].id.ToString(); } return a; } }
	public override int			Count	{ get { return data_.Length; } }

	private void OnEnable() {
		if( data_ == null || data_.Length == 0 ) { return; }

		keySlot_ = new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i ) {
			// uint.ToString writes no leading zeros, so the key for id 7 is the hash of "7", never
			// of "07".
			uint key = PMath.CRC32.compute( data_[ i ].id.ToString(), uint.MaxValue );
			keySlot_.Add( key, i );
		}
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Returns the numeric id, or 0 on a miss, so a row stored with id 0 would look the same as an
	/// unknown key.
	/// </summary>
	public uint getId( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].id;
		}
		return 0;
	}
	public string getName( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].name;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getDesc( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].desc;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getPrefabName( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].prefabName;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public uint getFestaId( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].festaId;
		}
		return 0;
	}
	public uint getInvestCondition( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].investCondition;
		}
		return 0;
	}
	public uint getFacilityNumber( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].facilityNumber;
		}
		return 0;
	}
	public uint getLevel( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].level;
		}
		return 0;
	}
	/// <summary>
	/// Returns the row's UIntArray typed as ParameterTable.IArray&lt;uint&gt;; null is what an
	/// unknown key produces.
	/// </summary>
	public ParameterTable.IArray< uint > getNeedResourceIds( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].needResourceIds;
		}
		return null;
	}
	public ParameterTable.IArray< long > getNeedResourceAmounts( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].needResourceAmounts;
		}
		return null;
	}
	public ParameterTable.IArray< uint > getCatalogIds( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].catalogIds;
		}
		return null;
	}
	public ParameterTable.IArray< long > getCounts( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].counts;
		}
		return null;
	}

	[System.Serializable]
	private struct Data {
		public uint								id;
		public StringType						name;
		public StringType						desc;
		public StringType						prefabName;
		public uint								festaId;
		public uint								investCondition;
		public uint								facilityNumber;
		public uint								level;
		public UIntArray						needResourceIds;
		public LongArray						needResourceAmounts;
		public UIntArray						catalogIds;
		public LongArray						counts;
	}
	[SerializeField]
	private Data[]	data_;
}
