/*
 * Maps frontier rows, keyed by the CRC32 of their id text, to a sort priority, a name and a
 * banner, using the keySlot_ index built in OnEnable and slices of strBuffer_ for text.
 */
using System.Collections.Generic;
using UnityEngine;

public class FrontierTable : ScriptableTableBase {
	public override string[]	Keys	{ get { var a = new string[Count]; for( int i = 0; i < data_.Length; ++i ) { a[ i ] = strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ); } return a; } }
	public override int			Count	{ get { return data_.Length; } }

	private void OnEnable() {
		if( data_ == null || data_.Length == 0 ) { return; }

		keySlot_ = new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i ) {
			uint key = PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ), uint.MaxValue );
			// A repeated id throws from Dictionary.Add, and the asset is then not marked
			// NotEditable.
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
	/// <summary>
	/// sortPriority is a float and comes back as 0 for an unknown key, so a caller sorting by it
	/// would treat an unknown id like one stored with priority 0.
	/// </summary>
	public float getSortPriority( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].sortPriority;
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
	public string getBanner( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].banner;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}

	[System.Serializable]
	private struct Data {
		public StringType						id;
		public float							sortPriority;
		public StringType						name;
		public StringType						banner;
	}
	[SerializeField]
	private Data[]	data_;
}
