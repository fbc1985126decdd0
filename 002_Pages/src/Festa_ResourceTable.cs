/*
 * Holds festa resource definitions keyed by numeric id, with text fields for festa id, name,
 * descriptions, reading and icon. OnEnable maps the CRC32 of each id's decimal text to its row.
 * Getters slice the chosen field from strBuffer_ and return null, or 0 for getId, when the hash is
 * unknown.
 */
using System.Collections.Generic;
using UnityEngine;

public class Festa_ResourceTable : ScriptableTableBase {
	public override string[]	Keys	{ get { var a = new string[Count]; for( int i = 0; i < data_.Length; ++i ) { a[ i ] = data_[ i ].id.ToString(); } return a; } }
	public override int			Count	{ get { return data_.Length; } }

	private void OnEnable() {
		if( data_ == null || data_.Length == 0 ) { return; }

		keySlot_ = new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i ) {
			// Same key rule as the other numeric-id tables: id 12 is looked up by the CRC32 of
			// "12".
			uint key = PMath.CRC32.compute( data_[ i ].id.ToString(), uint.MaxValue );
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
	/// <summary>
	/// Here festaId is stored as StringType and returned as text, unlike the uint festaId in the
	/// facility, product and scenario tables, so matching across them needs a conversion.
	/// </summary>
	public string getFestaId( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].festaId;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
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
	public string getShortDesc( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].shortDesc;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getReading( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].reading;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getResourceIcon( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].resourceIcon;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}

	[System.Serializable]
	private struct Data {
		/// <summary>
		/// id is numeric, but festaId below is stored as text.
		/// </summary>
		public uint								id;
		public StringType						festaId;
		public StringType						name;
		public StringType						desc;
		public StringType						shortDesc;
		public StringType						reading;
		public StringType						resourceIcon;
	}
	[SerializeField]
	private Data[]	data_;
}
