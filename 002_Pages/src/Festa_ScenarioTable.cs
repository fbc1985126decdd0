/*
 * Holds festa scenario rows keyed by the CRC32 of their id text. Each row carries the owning festa
 * id, an int index, a name, a scenario script name, a button string and a numeric tips value.
 * OnEnable builds keySlot_ from hash to row and locks the asset. Getters return numbers directly
 * and slice text out of strBuffer_, with 0 or null on a miss.
 */
using System.Collections.Generic;
using UnityEngine;

public class Festa_ScenarioTable : ScriptableTableBase {
	public override string[]	Keys	{ get { var a = new string[Count]; for( int i = 0; i < data_.Length; ++i ) { a[ i ] = strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ); } return a; } }
	public override int			Count	{ get { return data_.Length; } }

	private void OnEnable() {
		if( data_ == null || data_.Length == 0 ) { return; }

		keySlot_ = new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i ) {
			// The id here is text taken from strBuffer_, not a number, so callers hash the id
			// string itself.
			uint key = PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ), uint.MaxValue );
			keySlot_.Add( key, i );
		}
		hideFlags = HideFlags.NotEditable;
	}

	public string getId( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].id;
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
	/// <summary>
	/// index is a signed int; an unknown key returns 0, which can also be a real stored index.
	/// </summary>
	public int getIndex( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].index;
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
	public string getScenarioScript( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].scenarioScript;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getButton( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].button;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	/// <summary>
	/// tips is returned as the stored uint, and 0 is also the miss value.
	/// </summary>
	public uint getTips( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].tips;
		}
		return 0;
	}

	[System.Serializable]
	private struct Data {
		public StringType						id;
		public uint								festaId;
		public int								index;
		public StringType						name;
		public StringType						scenarioScript;
		public StringType						button;
		public uint								tips;
	}
	[SerializeField]
	private Data[]	data_;
}
