/*
 * Serves the large per-row record of a character table by CRC32 key. Text fields are StringType
 * offset and len pairs into strBuffer_ and are cut out on each call; numbers and numeric arrays
 * are returned from the row as stored. OnEnable must run before any getter: it hashes each row's
 * id text into keySlot_, mapping hash to row index. Every getter follows one pattern, TryGetValue
 * and then a read of one field, and returns null for text and arrays, or 0 of the field's type,
 * when the key is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PMath;

public class Chara_BaseTable : ScriptableTableBase {
	[UnityEngine.SerializeField]
	private Data[] data_;

	/// <summary>
	/// One row as Unity serializes it; text is kept as offsets so that every string of the table is
	/// read from strBuffer_.
	/// </summary>
	[Serializable]
	private struct Data{
		/// <summary>
		/// The row's id; its CRC32 is the lookup key, so ids must be distinct within the table.
		/// </summary>
		public StringType id;
		public StringType name;
		public StringType roma;
		public StringType desc;
		/// <summary>
		/// Numeric ids such as this one are returned as stored; the getters do not resolve them
		/// against any other table.
		/// </summary>
		public UInt32 anotherId;
		public StringType image;
		public StringType icon2;
		public StringType battleIcon;
		public StringType miniIcon;
		public StringType namePlate;
		public StringType spLogo;
		public UInt32 actressId;
		public UInt32 exActressId;
		public UInt32 defaultCostume;
		/// <summary>
		/// spSkillId is text, while defaultSpSkillId and spSkillIds are numbers, so they come back
		/// through different getters and types.
		/// </summary>
		public StringType spSkillId;
		public UInt32 defaultSpSkillId;
		public UIntArray spSkillIds;
		public StringType aiType;
		public float aiTime;
		public FloatArray aiPos;
		/// <summary>
		/// Unlike the numeric arrays, each entry here is itself an offset and len pair, and entries
		/// are resolved only in getPassiveSkills.
		/// </summary>
		public StringArray passiveSkills;
		public UShortArray passiveSkillsOpenLevel;
		/// <summary>
		/// Stats come as separate Min and Max fields, each with its own getter and with no link
		/// between them in this class.
		/// </summary>
		public Int32 hpMin;
		public Int32 hpMax;
		public Int32 atkMin;
		public Int32 atkMax;
		public Int32 defMin;
		public Int32 defMax;
		public Int32 spdMin;
		public Int32 spdMax;
		public Int32 longAtkMin;
		public Int32 longAtkMax;
		public float spDamageRatio;
		/// <summary>
		/// Per-attribute values stored as IntArray; the long and short Min and Max arrays are read
		/// independently, with no length check between them.
		/// </summary>
		public IntArray longAttrMin;
		public IntArray longAttrMax;
		public Int32 shortAtkMin;
		public Int32 shortAtkMax;
		public IntArray shortAttrMin;
		public IntArray shortAttrMax;
		/// <summary>
		/// Unsigned 16-bit, so 0 to 65535; a miss also reads as 0.
		/// </summary>
		public UInt16 initLv;
		public UInt16 maxLv;
		public UInt32 gradeupItem;
		public UInt16 gradeupLimit;
		/// <summary>
		/// Signed 16-bit, range -32768 to 32767.
		/// </summary>
		public Int16 gradeupPowUpRate;
		public UInt16 costLimit;
		public UInt32 armaSeriesId;
		public UInt32 armaDefaultId;
		public UInt32 defaultCombat;
		public UInt32 defaultShooting;
		public UInt32 defaultArm;
		public UInt32 defaultLeg;
		public StringType preferenceId;
		/// <summary>
		/// Three single bytes, each 0 to 255.
		/// </summary>
		public byte goodLWeapon;
		public byte goodSWeapon;
		public byte goodAttr;
		public StringType gradeupBonusPatternType;
	}

	public override string[] Keys {
		get {
			// Sized by Count, which is data_.Length, then filled with each row's id text in row
			// order.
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

	/// <summary>
	/// Builds the hash-to-row index that every getter needs; it has to run before the first lookup.
	/// </summary>
	private void OnEnable() {
		// An empty or null data_ returns early, leaving keySlot_ and hideFlags as they were.
		if( data_ == null || data_.Length == 0 ) { return; }
		keySlot_ = new Dictionary<UInt32, Int32>();

		for( int i = 0; i < data_.Length; i++ ) {
			// Example: a row whose id is offset 40, len 6 hashes strBuffer_.Substring(40, 6); a
			// caller must compute CRC32 over the same text to find it.
			UInt32 key = CRC32.compute( strBuffer_.Substring( data_[i].id.offset, data_[i].id.len ) );
			// Add is used rather than the indexer, so a repeated hash throws ArgumentException and
			// the loop stops with keySlot_ only partly filled.
			keySlot_.Add( key, i );
		}

		// Marks the object as not editable in the Unity Inspector, and only once indexing has
		// finished without throwing.
		hideFlags = UnityEngine.HideFlags.NotEditable;
	}

	/// <summary>
	/// Returns the id text for the key, or null if the key is unknown; callers can use this to tell
	/// a miss from a stored 0 in the numeric getters.
	/// </summary>
	public String getId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].id;
			// Substring(offset, len) returns len characters starting at offset; a pair that
			// reaches past the end of strBuffer_ throws ArgumentOutOfRangeException.
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public String getName( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].name;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public String getRoma( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].roma;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public String getDesc( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].desc;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	/// <summary>
	/// 0u is returned both for a missing key and for a row whose anotherId is 0.
	/// </summary>
	public UInt32 getAnotherId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].anotherId;
		}
		return 0u;
	}

	public String getImage( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].image;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public String getIcon2( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].icon2;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public String getBattleIcon( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].battleIcon;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public String getMiniIcon( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].miniIcon;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public String getNamePlate( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].namePlate;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public String getSpLogo( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].spLogo;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public UInt32 getActressId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].actressId;
		}
		return 0u;
	}

	public UInt32 getExActressId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].exActressId;
		}
		return 0u;
	}

	public UInt32 getDefaultCostume( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].defaultCostume;
		}
		return 0u;
	}

	/// <summary>
	/// Returned as text cut from strBuffer_, unlike the numeric defaultSpSkillId below.
	/// </summary>
	public String getSpSkillId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].spSkillId;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	public UInt32 getDefaultSpSkillId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].defaultSpSkillId;
		}
		return 0u;
	}

	/// <summary>
	/// The row's UIntArray goes out through the IArray&lt;UInt32&gt; return type; a miss gives
	/// null, not an empty array.
	/// </summary>
	public ParameterTable.IArray<UInt32> getSpSkillIds( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].spSkillIds;
		}
		return null;
	}

	public String getAiType( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].aiType;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	/// <summary>
	/// Float fields fall back to 0f on a miss, which matches a stored zero.
	/// </summary>
	public float getAiTime( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].aiTime;
		}
		return 0f;
	}

	public ParameterTable.IArray<float> getAiPos( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].aiPos;
		}
		return null;
	}

	/// <summary>
	/// The only getter that builds a new array: each stored offset and len entry is resolved into
	/// its own string. Example: entries {offset 10, len 4} and {offset 20, len 6} give a
	/// two-element array holding Substring(10, 4) and Substring(20, 6).
	/// </summary>
	public ParameterTable.IArray<String> getPassiveSkills( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			// Select and ToArray run on every call, so each call allocates a fresh array.
			return new ParameterTable.CSharpArray<String>(
				data_[index].passiveSkills.Select(
					i => strBuffer_.Substring( i.offset, i.len )
				).ToArray()
			);
		}
		// An unknown key gives null; a known row whose list has no entries gives an empty array
		// instead.
		return null;
	}

	/// <summary>
	/// Comes from the same row as getPassiveSkills but is read separately; the two lengths are not
	/// compared here.
	/// </summary>
	public ParameterTable.IArray<UInt16> getPassiveSkillsOpenLevel( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].passiveSkillsOpenLevel;
		}
		return null;
	}

	/// <summary>
	/// hpMin through spdMax are plain Int32 reads; a miss returns 0, which cannot be told apart
	/// from a stored 0.
	/// </summary>
	public Int32 getHpMin( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].hpMin;
		}
		return 0;
	}

	public Int32 getHpMax( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].hpMax;
		}
		return 0;
	}

	public Int32 getAtkMin( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].atkMin;
		}
		return 0;
	}

	public Int32 getAtkMax( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].atkMax;
		}
		return 0;
	}

	public Int32 getDefMin( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].defMin;
		}
		return 0;
	}

	public Int32 getDefMax( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].defMax;
		}
		return 0;
	}

	public Int32 getSpdMin( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].spdMin;
		}
		return 0;
	}

	public Int32 getSpdMax( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].spdMax;
		}
		return 0;
	}

	public Int32 getLongAtkMin( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].longAtkMin;
		}
		return 0;
	}

	public Int32 getLongAtkMax( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].longAtkMax;
		}
		return 0;
	}

	public float getSpDamageRatio( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].spDamageRatio;
		}
		return 0f;
	}

	/// <summary>
	/// Attribute arrays give null for an unknown key.
	/// </summary>
	public ParameterTable.IArray<Int32> getLongAttrMin( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].longAttrMin;
		}
		return null;
	}

	public ParameterTable.IArray<Int32> getLongAttrMax( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].longAttrMax;
		}
		return null;
	}

	public Int32 getShortAtkMin( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].shortAtkMin;
		}
		return 0;
	}

	public Int32 getShortAtkMax( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].shortAtkMax;
		}
		return 0;
	}

	public ParameterTable.IArray<Int32> getShortAttrMin( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].shortAttrMin;
		}
		return null;
	}

	public ParameterTable.IArray<Int32> getShortAttrMax( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].shortAttrMax;
		}
		return null;
	}

	public UInt16 getInitLv( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].initLv;
		}
		return 0;
	}

	public UInt16 getMaxLv( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].maxLv;
		}
		return 0;
	}

	public UInt32 getGradeupItem( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupItem;
		}
		return 0u;
	}

	public UInt16 getGradeupLimit( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupLimit;
		}
		return 0;
	}

	/// <summary>
	/// The return type keeps the field's Int16, so negative stored values come through unchanged.
	/// </summary>
	public Int16 getGradeupPowUpRate( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].gradeupPowUpRate;
		}
		return 0;
	}

	public UInt16 getCostLimit( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].costLimit;
		}
		return 0;
	}

	/// <summary>
	/// The arma, default equipment and gradeup item ids are all UInt32 and give 0u on a miss.
	/// </summary>
	public UInt32 getArmaSeriesId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].armaSeriesId;
		}
		return 0u;
	}

	public UInt32 getArmaDefaultId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].armaDefaultId;
		}
		return 0u;
	}

	public UInt32 getDefaultCombat( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].defaultCombat;
		}
		return 0u;
	}

	public UInt32 getDefaultShooting( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].defaultShooting;
		}
		return 0u;
	}

	public UInt32 getDefaultArm( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].defaultArm;
		}
		return 0u;
	}

	public UInt32 getDefaultLeg( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].defaultLeg;
		}
		return 0u;
	}

	public String getPreferenceId( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].preferenceId;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

	/// <summary>
	/// Byte getters return 0 on a miss, which is also a valid stored byte.
	/// </summary>
	public byte getGoodLWeapon( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].goodLWeapon;
		}
		return 0;
	}

	public byte getGoodSWeapon( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].goodSWeapon;
		}
		return 0;
	}

	public byte getGoodAttr( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			return data_[index].goodAttr;
		}
		return 0;
	}

	/// <summary>
	/// Last text field; like the others, it returns null only when the key is not found.
	/// </summary>
	public String getGradeupBonusPatternType( UInt32 key ) {
		Int32 index = -1;
		if( keySlot_.TryGetValue( key, out index ) ) {
			StringType str = data_[index].gradeupBonusPatternType;
			return strBuffer_.Substring( str.offset, str.len );
		}
		return null;
	}

}
