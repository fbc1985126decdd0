/*
 * Keys gradeup bonus rows by the CRC32 of their float id's text. OnEnable fills keySlot_ from
 * id.ToString(), and the four Int16 getters return the row's value, or 0 when the key has no row.
 */
using System;
using System.Collections.Generic;
using PMath;

public class Chara_Gradeup_Bonus_PatternTable : ScriptableTableBase {
	[UnityEngine.SerializeField]
	private Data[] data_;

	[Serializable]
	private struct Data{
		public float id;
		/// <summary>
		/// All four bonus fields are signed Int16, range -32768 to 32767, so negative bonuses can
		/// be stored.
		/// </summary>
		public Int16 gradeupCount;
		public Int16 costCapacityBonus;
		public Int16 spPointMaxBonusPercent;
		public Int16 spStockBonusPercent;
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
			// Example: id 3f is keyed as CRC32.compute("3"); lookups must format the id the same
			// way under the same culture.
			UInt32 key = CRC32.compute( data_[i].id.ToString() );
			keySlot_.Add( key, i );
		}

		hideFlags = UnityEngine.HideFlags.NotEditable;
	}

	/// <summary>
	/// Returns 0f on a miss, the same as a stored id of 0.
	/// </summary>
	public float getId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].id;
		}
		return 0f;
	}

	public Int16 getGradeupCount( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupCount;
		}
		return 0;
	}

	public Int16 getCostCapacityBonus( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].costCapacityBonus;
		}
		return 0;
	}

	public Int16 getSpPointMaxBonusPercent( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].spPointMaxBonusPercent;
		}
		return 0;
	}

	public Int16 getSpStockBonusPercent( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].spStockBonusPercent;
		}
		return 0;
	}

}
