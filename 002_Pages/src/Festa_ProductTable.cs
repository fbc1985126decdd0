/*
 * Describes festa products: each row links a numeric id to a festa id, a level, a required point
 * total, catalog ids with long counts, scenario ids, a background name and a mob count. Rows are
 * found by the CRC32 of the id's decimal text through the keySlot_ map built in OnEnable. Misses
 * return 0 for numbers and null for text and arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public class Festa_ProductTable : ScriptableTableBase {
	public override string[]	Keys	{ get { var a = new string[Count]; for( int i = 0; i < data_.Length; ++i ) { a[ i ] = data_[ i ].id.ToString(); } return a; } }
	public override int			Count	{ get { return data_.Length; } }

	private void OnEnable() {
		if( data_ == null || data_.Length == 0 ) { return; }

		keySlot_ = new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i ) {
			uint key = PMath.CRC32.compute( data_[ i ].id.ToString(), uint.MaxValue );
			// Two rows whose id text hashes alike make Dictionary.Add throw, which halts indexing.
			keySlot_.Add( key, i );
		}
		hideFlags = HideFlags.NotEditable;
	}

	public uint getId( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].id;
		}
		return 0;
	}
	public uint getFestaId( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].festaId;
		}
		return 0;
	}
	/// <summary>
	/// level and mobCount are ushort fields, so their values run from 0 to 65535, and 0 also means
	/// not found.
	/// </summary>
	public ushort getLevel( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].level;
		}
		return 0;
	}
	/// <summary>
	/// needPoint is a long and is returned as stored; 0 comes back for an unknown key.
	/// </summary>
	public long getNeedPoint( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].needPoint;
		}
		return 0;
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
	/// <summary>
	/// Scenario ids are returned typed as ParameterTable.IArray&lt;uint&gt;, and null marks an
	/// unknown key.
	/// </summary>
	public ParameterTable.IArray< uint > getScenarioIds( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].scenarioIds;
		}
		return null;
	}
	public string getBgName( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].bgName;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public ushort getMobCount( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].mobCount;
		}
		return 0;
	}

	[System.Serializable]
	private struct Data {
		public uint								id;
		public uint								festaId;
		public ushort							level;
		public long								needPoint;
		public UIntArray						catalogIds;
		public LongArray						counts;
		public UIntArray						scenarioIds;
		public StringType						bgName;
		public ushort							mobCount;
	}
	[SerializeField]
	private Data[]	data_;
}
