/*
 * Serves per-row gradeup increments by CRC32 key. OnEnable hashes each row's id text from
 * strBuffer_ into keySlot_, and every getter reads one field of the matching row, giving null for
 * text and arrays and 0 for numbers when the key is missing.
 */
using System;
using System.Collections.Generic;
using PMath;

public class Chara_GradeupTable : ScriptableTableBase {
	[UnityEngine.SerializeField]
	private Data[] data_;

	[Serializable]
	private struct Data{
		public StringType id;
		/// <summary>
		/// targetGradeupType and targetRarity are only returned as stored; this class does not
		/// filter or match rows by them.
		/// </summary>
		public UInt32 targetGradeupType;
		public byte targetRarity;
		/// <summary>
		/// The four basic increments are bytes, so each lies in 0 to 255, while the long and short
		/// attack increments are Int32.
		/// </summary>
		public byte gradeupHp;
		public byte gradeupAtk;
		public byte gradeupDef;
		public byte gradeupSpd;
		public Int32 gradeupLongAtk;
		/// <summary>
		/// Per-attribute increments are kept as IntArray and handed out through
		/// IArray&lt;Int32&gt;.
		/// </summary>
		public IntArray gradeupLongAttr;
		public Int32 gradeupShortAtk;
		public IntArray gradeupShortAttr;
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
		if( data_ == null || data_.Length == 0 ) { return; }
		keySlot_ = new Dictionary<UInt32, Int32>();

		for( int i = 0; i < data_.Length; i++ ) {
			// Example: an id at offset 0 with len 3 is hashed as strBuffer_.Substring(0, 3); a
			// caller finds that row only with the CRC32 of the same three characters.
			UInt32 key = CRC32.compute( strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ) );
			// A duplicate hash makes Add throw, leaving later rows unindexed.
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

	public UInt32 getTargetGradeupType( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].targetGradeupType;
		}
		return 0u;
	}

	public byte getTargetRarity( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].targetRarity;
		}
		return 0;
	}

	public byte getGradeupHp( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupHp;
		}
		return 0;
	}

	public byte getGradeupAtk( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupAtk;
		}
		return 0;
	}

	public byte getGradeupDef( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupDef;
		}
		return 0;
	}

	public byte getGradeupSpd( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupSpd;
		}
		return 0;
	}

	public Int32 getGradeupLongAtk( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupLongAtk;
		}
		return 0;
	}

	/// <summary>
	/// An unknown key gives null, so callers must check for it before reading elements.
	/// </summary>
	public ParameterTable.IArray<Int32> getGradeupLongAttr( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupLongAttr;
		}
		return null;
	}

	public Int32 getGradeupShortAtk( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupShortAtk;
		}
		return 0;
	}

	public ParameterTable.IArray<Int32> getGradeupShortAttr( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupShortAttr;
		}
		return null;
	}

}
