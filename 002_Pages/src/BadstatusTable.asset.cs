/*
 * Holds per-id records with twenty fields: the id; string fields statusId, skillId, effectId,
 * motionId, iconId and seId; int category, type and priority; nine float fields; and a UIntArray
 * iconIds. OnEnable indexes the rows in keySlot_ by the CRC32 of each id. Every getter takes that
 * hash, finds the row and returns one field. Strings are sliced from strBuffer_ on each call, and
 * numbers and iconIds come straight from the row. A hash without a row yields null, 0 or 0f.
 */
using System;
using UnityEngine;

public class BadstatusTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;

	public override string[] Keys
	{
		get
		{
			var ret = new string[Count];
			for (int i = 0; i < data_.Length; ++i)
			{
				ret[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return ret;
		}
	}

	[Serializable]
	private struct Data
	{
		public StringType id;
		public StringType statusId;
		/// <summary>
		/// The int getters return 0 on a miss, just as the float getters return 0f, so a zero
		/// category, type or priority may also mean no row matched.
		/// </summary>
		public int category;
		public int type;
		public int priority;
		public float time;
		public float decRatio;
		public float addThresholdRatio;
		public float tapRecover;
		public float recoverTime;
		public float blowOut;
		public float damage;
		public float damageRatio;
		public float damageInterval;
		public StringType skillId;
		public StringType effectId;
		public StringType motionId;
		public StringType iconId;
		/// <summary>
		/// Held alongside the single iconId string. getIconIds reads this uint array without any
		/// strBuffer_ slicing.
		/// </summary>
		public UIntArray iconIds;
		public StringType seId;
	} // struct Data

	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	/// <summary>
	/// Getters read keySlot_, so this must have run with rows present before any lookup.
	/// </summary>
	void OnEnable()
	{
		if (data_ == null || data_.Length == 0)
		{
			return;
		}

		keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i)
		{
			// For example, two rows whose id strings differ but share a CRC32 value make the
			// second Add throw, which stops indexing at that row.
			uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), UInt32.MaxValue);
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}

	public string getId(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].id;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public string getStatusId(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].statusId;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		// Returns null on a miss, or an empty string for a row whose statusId slice has length
		// zero.
		return null;
	}

	public int getCategory(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].category;
		}
		return 0;
	}

	public int getType(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].type;
		}
		return 0;
	}

	public int getPriority(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].priority;
		}
		return 0;
	}

	public float getTime(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].time;
		}
		return 0f;
	}

	public float getDecRatio(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].decRatio;
		}
		return 0f;
	}

	public float getAddThresholdRatio(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].addThresholdRatio;
		}
		return 0f;
	}

	public float getTapRecover(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].tapRecover;
		}
		return 0f;
	}

	public float getRecoverTime(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].recoverTime;
		}
		return 0f;
	}

	public float getBlowOut(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].blowOut;
		}
		return 0f;
	}

	public float getDamage(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].damage;
		}
		return 0f;
	}

	public float getDamageRatio(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].damageRatio;
		}
		return 0f;
	}

	public float getDamageInterval(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].damageInterval;
		}
		return 0f;
	}

	public string getSkillId(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].skillId;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public string getEffectId(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].effectId;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public string getMotionId(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].motionId;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public string getIconId(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].iconId;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public ParameterTable.IArray<uint> getIconIds(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			// Returned as stored rather than decoded, unlike the string fields; a miss returns
			// null.
			return data_[index].iconIds;
		}
		return null;
	}

	public string getSeId(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].seId;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

}
