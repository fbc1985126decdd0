/*
 * Holds a read-only table of actress records, serialized as an array of Data rows whose text
 * fields are stored as offset/length pairs into the shared strBuffer_ string. When Unity enables
 * the asset, OnEnable hashes each row's id text with PMath.CRC32.compute and maps that hash to the
 * row index in keySlot_. Each getter takes such a hash and looks up the row index. It then either
 * slices the field out of strBuffer_ or returns the stored number. A key that is not in the table
 * yields null for text fields and 0 for numeric ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ex_ActressTable : ScriptableTableBase {
	/// <summary>
	/// Rebuilds the id strings on every read, in data_ order, so index i of the result matches row
	/// i; a caller that loops over Keys should keep the array rather than reading the property
	/// again.
	/// </summary>
	public override string[]	Keys	{ get { var a = new string[Count]; for( int i = 0; i < data_.Length; ++i ) { a[ i ] = strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ); } return a; } }
	public override int			Count	{ get { return data_.Length; } }

	private void OnEnable() {
		// With no rows the method returns before keySlot_ is assigned or the asset is locked, so
		// keySlot_ stays as the base class left it.
		if( data_ == null || data_.Length == 0 ) { return; }

		keySlot_ = new Dictionary< uint, int >();
		for( int i = 0; i < data_.Length; ++i ) {
			// The key is the CRC32 of the id text with uint.MaxValue passed as the second
			// argument; a caller must hash with the same call to find a row.
			uint key = PMath.CRC32.compute( strBuffer_.Substring( data_[ i ].id.offset, data_[ i ].id.len ), uint.MaxValue );
			// Dictionary.Add throws on a repeated key, so two rows with the same id, or ids whose
			// hashes collide, stop indexing at that row and skip the hideFlags step below.
			keySlot_.Add( key, i );
		}
		// Reached only after every row is indexed, and it marks the asset as not editable in the
		// Inspector.
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Returns the row's own id text for a known hash, which lets a caller turn a stored hash back
	/// into the readable id.
	/// </summary>
	public string getId( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].id;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getBirthday( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].birthday;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getAge( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].age;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getBlood( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].blood;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getJob( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].job;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getHobby( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].hobby;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getGoal( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].goal;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getReason( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].reason;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getAppeal( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].appeal;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getFullName( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].fullName;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	/// <summary>
	/// Like the other numeric getters, this returns 0 for an unknown key, so a stored 0 cannot be
	/// told apart from a miss.
	/// </summary>
	public uint getCvId( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].cvId;
		}
		return 0;
	}
	public string getNamePlate( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].namePlate;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getHandleIcon( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].handleIcon;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public string getHandleName( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			var stringType = data_[ slot ].handleName;
			return strBuffer_.Substring( stringType.offset, stringType.len );
		}
		return null;
	}
	public float getModelHeight( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].modelHeight;
		}
		return 0;
	}
	public float getDeskHeight( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].deskHeight;
		}
		return 0;
	}
	public float getKeyboardLength( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].keyboardLength;
		}
		return 0;
	}
	/// <summary>
	/// Returns a byte, unlike the float fields around it, so the stored value is limited to 0..255.
	/// </summary>
	public byte getResumeHeight( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].resumeHeight;
		}
		return 0;
	}
	public float getNameplateOffset( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].nameplateOffset;
		}
		return 0;
	}
	public uint getNameplateId( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].nameplateId;
		}
		return 0;
	}
	public uint getMotionSetting( uint key ) {
		int slot = -1;
		if( keySlot_.TryGetValue( key, out slot ) ) {
			return data_[ slot ].motionSetting;
		}
		return 0;
	}

	/// <summary>
	/// One serialized row; each StringType field is an offset and length into strBuffer_ and
	/// becomes a string only when its getter is called.
	/// </summary>
	[System.Serializable]
	private struct Data {
		public StringType	id;
		public StringType	birthday;
		public StringType	age;
		public StringType	blood;
		public StringType	job;
		public StringType	hobby;
		public StringType	goal;
		public StringType	reason;
		public StringType	appeal;
		public StringType	fullName;
		public uint			cvId;
		public StringType	namePlate;
		public StringType	handleIcon;
		public StringType	handleName;
		public float		modelHeight;
		public float		deskHeight;
		public float		keyboardLength;
		public byte			resumeHeight;
		public float		nameplateOffset;
		public uint			nameplateId;
		public uint			motionSetting;
	}
	/// <summary>
	/// Row storage filled by Unity serialization; its order defines the slot numbers in keySlot_
	/// and the order of Keys.
	/// </summary>
	[SerializeField]
	private Data[]	data_;
}
