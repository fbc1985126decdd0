/*
 * Serves rows of a serialized table by CRC32 key. OnEnable hashes each row's id text, cut from the
 * shared strBuffer_ by its offset and len, and maps the hash to the row index in keySlot_; every
 * getter looks the key up there and reads one field of that row. A miss gives null for text and
 * arrays and 0 for numbers.
 */
using System;
using System.Collections.Generic;
using PMath;

public class CatalogTable : ScriptableTableBase {
	[UnityEngine.SerializeField]
	private Data[] data_;

	[Serializable]
	private struct Data{
		public StringType id;
		public UInt16 type;
		public byte rare;
		public StringType icon;
		public double sortPriority;
		public UIntArray sellPriceIds;
		public UShortArray sellPriceAmounts;
	}

	public override string[] Keys {
		get {
			string[] arr = new string[Count];
			for( int i = 0; i < data_.Length; i++ ) {
				// Keys returns the ids in row order; CRC32.compute of any of them is a key the
				// getters will find.
				arr[i] = strBuffer_.Substring( data_[i].id.offset, data_[i].id.len );
			}
			return arr;
		}
	}

	public override int Count {
		get { return data_.Length; }
	}

	private void OnEnable() {
		if( data_ == null || data_.Length == 0 ) { return; }
		keySlot_ = new Dictionary<UInt32, Int32>();

		for( int i = 0; i < data_.Length; i++ ) {
			UInt32 key = CRC32.compute( strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ) );
			// Dictionary.Add throws on a repeated hash, so two rows with the same id, or ids whose
			// CRC32 values collide, stop indexing at that row.
			keySlot_.Add( key, i );
		}

		hideFlags = UnityEngine.HideFlags.NotEditable;
	}

	public String getId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].id;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public UInt16 getType( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].type;
		}
		return 0;
	}

	public byte getRare( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].rare;
		}
		return 0;
	}

	public String getIcon( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].icon;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public double getSortPriority( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].sortPriority;
		}
		return 0d;
	}

	public ParameterTable.IArray<UInt32> getSellPriceIds( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].sellPriceIds;
		}
		return null;
	}

	public ParameterTable.IArray<UInt16> getSellPriceAmounts( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].sellPriceAmounts;
		}
		return null;
	}

}
