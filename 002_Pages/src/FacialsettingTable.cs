/*
 * Maps facial-setting rows, keyed by the CRC32 of their id text, to a type string and two flags,
 * using strBuffer_ slicing and a keySlot_ index built in OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;

public class FacialsettingTable : ScriptableTableBase {
	public override string[]	Keys	{ get { var a = new string[Count]; for( int i = 0; i < data_.Length; ++i ) { a[ i ] = strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ); } return a; } }
	public override int			Count	{ get { return data_.Length; } }

	private void OnEnable() {
		if( data_ == null || data_.Length == 0 ) { return; }

		keySlot_ = new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i ) {
			// Callers must produce the same value: the CRC32 of the id substring with
			// uint.MaxValue as the second argument.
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
	public string getType( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].type;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public bool getSyncFlag( uint key ) {
		int slot = -1;
		// The && short-circuits, so data_ is read only when the key was found; an unknown key
		// gives false, the same as a stored false.
		return keySlot_.TryGetValue( key, out slot ) && data_[ slot ].syncFlag;
	}
	public bool getCoexistenceFlag( uint key ) {
		int slot = -1;
		return keySlot_.TryGetValue( key, out slot ) && data_[ slot ].coexistenceFlag;
	}

	[System.Serializable]
	private struct Data {
		public StringType	id;
		public StringType	type;
		public bool			syncFlag;
		public bool			coexistenceFlag;
	}
	[SerializeField]
	private Data[]	data_;
}
