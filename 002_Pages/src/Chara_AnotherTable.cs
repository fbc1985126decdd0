/*
 * Maps the CRC32 of each row's id text to an image string and a width. OnEnable builds keySlot_
 * from the ids held in strBuffer_, and the getters read one field of the matching row.
 */
using System;
using System.Collections.Generic;
using PMath;

public class Chara_AnotherTable : ScriptableTableBase {
	[UnityEngine.SerializeField]
	private Data[] data_;

	[Serializable]
	private struct Data{
		public StringType id;
		public StringType image;
		public Int16 imgWidth;
	}

	public override string[] Keys {
		get {
			string[] arr = new string[Count];
			for( int i = 0; i < data_.Length; i++ ) {
				arr[i] = strBuffer_.Substring( data_[i].id.offset, data_[i].id.len );
			}
			return arr;
		}
	}

	public override int Count {
		get { return data_.Length; }
	}

	private void OnEnable() {
		// With no rows, the index is not built and hideFlags is left unchanged, so lookups rely on
		// whatever keySlot_ already holds.
		if( data_ == null || data_.Length == 0 ) { return; }
		keySlot_ = new Dictionary<UInt32, Int32>();

		for( int i = 0; i < data_.Length; i++ ) {
			UInt32 key = CRC32.compute( strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ) );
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

	public String getImage( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].image;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public Int16 getImgWidth( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].imgWidth;
		}
		// A missing key gives 0, the same as a stored width of 0.
		return 0;
	}

}
