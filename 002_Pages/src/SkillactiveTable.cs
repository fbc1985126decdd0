/*
 * Holds a serialized table of skill rows and answers single-field lookups keyed by a hash of a
 * row's id. Each text field is a StringType offset/length pair into the shared strBuffer_ string,
 * so every string getter cuts its value out with Substring on each call. OnEnable maps the CRC32
 * of each row's id text to that row's index in keySlot_. Every getter takes such a CRC32 as its
 * key, finds the row index and reads one field, so callers must hash ids with PMath.CRC32.compute,
 * and lookups rely on OnEnable having built the map. A key with no row returns null for strings
 * and arrays and the type's default for numbers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using ParameterTable;

public class SkillactiveTable : ScriptableTableBase
{
	/// <summary>
	/// Marked serializable so Unity stores data_ in the asset. Text is kept as StringType positions
	/// into strBuffer_ rather than as strings, and string lists are kept as StringArray, whose
	/// items carry the same offset and len.
	/// </summary>
	[System.Serializable]
	struct Data
	{
		/// <summary>
		/// The row key: OnEnable hashes this text with CRC32 to produce the uint that every getter
		/// takes.
		/// </summary>
		public StringType id;
		public StringType name;
		public StringType desc;
		public StringType paramDesc;
		public byte rare;
		public StringType detailCategoryName;
		public int effectCategory;
		public StringType buttonIcon;
		public StringType icon;
		public StringType spLogo;
		public sbyte attackType;
		public byte attribute1st;
		public byte attribute2nd;
		public StringType shotId;
		public StringType attackId;
		public StringType comboId;
		public StringType shieldId;
		public float effectTime;
		public float needPoint;
		public float coolTime;
		public float activateLimit;
		public float freezeTime;
		public float invincibleTime;
		public int exclusiveInvocation;
		public int isNolockActivate;
		/// <summary>
		/// Kept as a raw unsigned value; getSettingFlags returns it unchanged and nothing in this
		/// class reads individual bits.
		/// </summary>
		public uint settingFlags;
		public StringType enterMotionId;
		public float loopTime;
		public StringType effSeId;
		public StringType effPrefab;
		/// <summary>
		/// The StringArray fields are turned into fresh string arrays by their getters, while the
		/// BoolArray and FloatArray fields beside them are returned as stored.
		/// </summary>
		public StringArray effNodes;
		public BoolArray nodeBaseRotations;
		public FloatArray nodeEffectScales;
		public StringArray nodeEffectIn;
		public StringArray nodeEffectLoop;
		public StringArray nodeEffectOut;
		public StringArray passiveList;
		/// <summary>
		/// Twenty separately named camera entries, each read by its own getter rather than by
		/// index, so adding one means adding both a field and a getter.
		/// </summary>
		public StringType liveCamera1;
		public StringType liveCamera2;
		public StringType liveCamera3;
		public StringType liveCamera4;
		public StringType liveCamera5;
		public StringType liveCamera6;
		public StringType liveCamera7;
		public StringType liveCamera8;
		public StringType liveCamera9;
		public StringType liveCamera10;
		public StringType liveCamera11;
		public StringType liveCamera12;
		public StringType liveCamera13;
		public StringType liveCamera14;
		public StringType liveCamera15;
		public StringType liveCamera16;
		public StringType liveCamera17;
		public StringType liveCamera18;
		public StringType liveCamera19;
		public StringType liveCamera20;
		public StringType npcAI;
	}

	/// <summary>
	/// One element per table row; keySlot_ stores a row's index here against the CRC32 of its id.
	/// </summary>
	[SerializeField]
	Data[] data_;

	/// <summary>
	/// Builds a new array on every read by slicing each row's id out of strBuffer_ in row order, so
	/// keys[i] names data_[i]. For example, an id with offset 12 and len 5 becomes the five
	/// characters starting at index 12.
	/// </summary>
	public override string[] Keys
	{
		get 
		{ 
			var keys = new string[Count];
			for(int i = 0; i < data_.Length; i++)
			{
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}
	public override int Count{get{return data_.Length;}}

	/// <summary>
	/// Unity calls this when the asset is loaded or enabled; it builds the hash-to-row map that all
	/// getters depend on.
	/// </summary>
	void OnEnable()
	{
		// With no rows it returns before creating keySlot_ and before setting hideFlags, so an
		// empty table gets no map from here and stays editable.
		if(data_ == null || data_.Length == 0)
		{
			return;
		}

		// A new dictionary replaces any earlier map, so enabling the asset again rebuilds it from
		// the current rows.
		keySlot_ = new Dictionary<uint, int>();	
		for(int i = 0; i < data_.Length; i++)
		{
			var idHashCode = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
			
			// Dictionary.Add throws ArgumentException if two rows share an id, or if different ids
			// share a CRC32. That stops the loop, leaving the map with only the earlier rows and
			// hideFlags unset.
			keySlot_.Add(idHashCode, i);
		}
		// Makes the asset read-only in the Unity inspector once the map has been built.
		hideFlags = HideFlags.NotEditable;
	}


	/// <summary>
	/// On a hit this gives back the id text whose CRC32 was passed in, which turns a hashed key
	/// back into its string.
	/// </summary>
	public string getId(uint key)
	{
		var slot = -1;
		// TryGetValue overwrites slot even on a miss, so the -1 start value is never used as an
		// index; the early return is what keeps a missing key away from data_.
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].id;
		// A row whose field has len 0 yields an empty string, which differs from the null returned
		// when no row matches the key.
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getName(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].name;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getDesc(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].desc;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getParamDesc(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].paramDesc;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	/// <summary>
	/// A missing key and a row storing 0 both return 0, so numeric getters cannot tell a missing
	/// row from a zero value; check getId for null first when the difference matters.
	/// </summary>
	public byte getRare(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(byte);
		}
		return data_[slot].rare;
	}
	public string getDetailCategoryName(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].detailCategoryName;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public int getEffectCategory(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(int);
		}
		return data_[slot].effectCategory;
	}
	public string getButtonIcon(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].buttonIcon;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getIcon(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].icon;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getSpLogo(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].spLogo;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	/// <summary>
	/// attackType is signed, so a stored value can be negative, unlike the byte attribute fields
	/// read by the next two getters.
	/// </summary>
	public sbyte getAttackType(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(sbyte);
		}
		return data_[slot].attackType;
	}
	public byte getAttribute1st(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(byte);
		}
		return data_[slot].attribute1st;
	}
	public byte getAttribute2nd(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(byte);
		}
		return data_[slot].attribute2nd;
	}
	public string getShotId(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].shotId;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getAttackId(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].attackId;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getComboId(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].comboId;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getShieldId(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].shieldId;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public float getEffectTime(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(float);
		}
		return data_[slot].effectTime;
	}
	public float getNeedPoint(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(float);
		}
		return data_[slot].needPoint;
	}
	public float getCoolTime(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(float);
		}
		return data_[slot].coolTime;
	}
	public float getActivateLimit(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(float);
		}
		return data_[slot].activateLimit;
	}
	public float getFreezeTime(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(float);
		}
		return data_[slot].freezeTime;
	}
	public float getInvincibleTime(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(float);
		}
		return data_[slot].invincibleTime;
	}
	public int getExclusiveInvocation(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(int);
		}
		return data_[slot].exclusiveInvocation;
	}
	public int getIsNolockActivate(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(int);
		}
		return data_[slot].isNolockActivate;
	}
	public uint getSettingFlags(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(uint);
		}
		return data_[slot].settingFlags;
	}
	public string getEnterMotionId(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].enterMotionId;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public float getLoopTime(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return default(float);
		}
		return data_[slot].loopTime;
	}
	public string getEffSeId(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].effSeId;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getEffPrefab(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].effPrefab;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	/// <summary>
	/// Allocates a new string array on every call by slicing each effNodes item out of strBuffer_
	/// in order, so repeated readers may want to keep the result.
	/// </summary>
	public ParameterTable.IArray<string> getEffNodes(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		return new ParameterTable.CSharpArray<string>((from i in data_[slot].effNodes select strBuffer_.Substring(i.offset, i.len)).ToArray());
	}
	/// <summary>
	/// Returns the stored BoolArray as the IArray result, with no per-element conversion, unlike
	/// the string list getters.
	/// </summary>
	public ParameterTable.IArray<bool> getNodeBaseRotations(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		return data_[slot].nodeBaseRotations;
	}
	/// <summary>
	/// The stored FloatArray is returned as the result in the same way, with no conversion.
	/// </summary>
	public ParameterTable.IArray<float> getNodeEffectScales(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		return data_[slot].nodeEffectScales;
	}
	public ParameterTable.IArray<string> getNodeEffectIn(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		return new ParameterTable.CSharpArray<string>((from i in data_[slot].nodeEffectIn select strBuffer_.Substring(i.offset, i.len)).ToArray());
	}
	public ParameterTable.IArray<string> getNodeEffectLoop(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		return new ParameterTable.CSharpArray<string>((from i in data_[slot].nodeEffectLoop select strBuffer_.Substring(i.offset, i.len)).ToArray());
	}
	public ParameterTable.IArray<string> getNodeEffectOut(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		return new ParameterTable.CSharpArray<string>((from i in data_[slot].nodeEffectOut select strBuffer_.Substring(i.offset, i.len)).ToArray());
	}
	/// <summary>
	/// Like the other string lists, each call builds a new array, and an item with len 0 comes out
	/// as an empty string.
	/// </summary>
	public ParameterTable.IArray<string> getPassiveList(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		return new ParameterTable.CSharpArray<string>((from i in data_[slot].passiveList select strBuffer_.Substring(i.offset, i.len)).ToArray());
	}
	/// <summary>
	/// The twenty camera getters differ only in the field they read. A missing key gives null, and
	/// an empty camera entry gives an empty string.
	/// </summary>
	public string getLiveCamera1(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera1;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera2(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera2;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera3(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera3;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera4(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera4;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera5(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera5;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera6(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera6;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera7(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera7;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera8(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera8;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera9(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera9;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera10(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera10;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera11(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera11;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera12(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera12;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera13(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera13;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera14(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera14;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera15(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera15;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera16(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera16;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera17(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera17;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera18(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera18;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera19(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera19;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	public string getLiveCamera20(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].liveCamera20;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
	/// <summary>
	/// Reads the row's last field; like the other single-string getters, it creates a new substring
	/// on each call.
	/// </summary>
	public string getNpcAI(uint key)
	{
		var slot = -1;
		if(!keySlot_.TryGetValue(key, out slot))
		{
			return null;
		}
		var buffer = data_[slot].npcAI;
		return strBuffer_.Substring(buffer.offset, buffer.len);
	}
}
