/*
 * Same shape as the other exp tables: float ids whose ToString text is hashed with CRC32 into
 * keySlot_ during OnEnable, and getters that return the row's exp or id, or 0 when the key is
 * absent.
 */
using System;
using System.Collections.Generic;
using PMath;

public class Chara_Exp_Rarity_2Table : ScriptableTableBase {
	[UnityEngine.SerializeField]
	private Data[] data_;

	[Serializable]
	private struct Data{
		public float id;
		public Int32 exp;
	}

	public override string[] Keys {
		get {
			string[] arr = new string[Count];
			for( int i = 0; i < data_.Length; i++ ) {
				arr[i] = data_[i].id.ToString();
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
			// Float formatting follows the current culture, so an id such as 2.5f may hash as
			// "2.5" or "2,5".
			UInt32 key = CRC32.compute( data_[i].id.ToString() );
			keySlot_.Add( key, i );
		}

		hideFlags = UnityEngine.HideFlags.NotEditable;
	}

	public float getId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].id;
		}
		return 0f;
	}

	public Int32 getExp( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].exp;
		}
		return 0;
	}

}
