/*
 * Serves payment product rows keyed by the CRC32 hash of the row id. Each row carries per-store
 * product ids, float amounts and prices, a start and end as text, bonus and category numbers, and
 * an icon and name. OnEnable hashes each id with CRC32.compute and UInt32.MaxValue and records
 * hash-to-index in keySlot_, and every getter looks up its row there. Text columns are offset and
 * length pairs into strBuffer_ that are cut out on each call. No getter returns the id, so the
 * presence of a row can be told only by a text getter returning null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PMath;

#pragma warning disable 1591

public class Payment_ElementTable: ScriptableTableBase
{
	
	[System.Serializable]
	private struct Data
	{
		/// <summary>
		/// Used only as the lookup key: OnEnable hashes it, but no getter hands it back.
		/// </summary>
		public ScriptableTableBase.StringType id;
		public System.Single sortPriority;
		public ScriptableTableBase.StringType android_productId;
		public ScriptableTableBase.StringType ios_productId;
		public ScriptableTableBase.StringType torvatra_productId;
		public ScriptableTableBase.StringType iosItemId;
		public System.Single fgem;
		public System.Single pgem;
		public System.Single android_yen_tax;
		public System.Single ios_yen_tax;
		public System.Single torvatra_yen_tax;
		/// <summary>
		/// Kept as raw text. startAt and endAt are returned unparsed, and this class makes no
		/// comparison with them.
		/// </summary>
		public ScriptableTableBase.StringType startAt;
		public ScriptableTableBase.StringType endAt;
		public System.Boolean showEndAt;
		public System.UInt32 bonusId;
		public System.Single bonusAmount;
		public System.UInt32 catId;
		public ScriptableTableBase.StringType icon;
		public ScriptableTableBase.StringType name;
		
	}
	
	[UnityEngine.SerializeField]
	private Data[] data_;
	
	/// <summary>
	/// Each read allocates a new string per row, in array order.
	/// </summary>
	public override string[] Keys
	{
		get
		{
			var keys = new string[Count];
			for (var i = 0; i < data_.Length; ++i)
			{
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}
	
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}
	
	private void OnEnable()
	{
		if (data_ == null || data_.Length == 0)
		{
			return;
		}
		keySlot_ = new Dictionary<uint, int>();
		for (var i = 0; i < data_.Length; ++i)
		{
			var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), UInt32.MaxValue);
			// Two ids with the same CRC32 value make Add throw, leaving the rows after that point
			// unindexed.
			keySlot_.Add(key, i);
		}
		// Marks the asset read-only in the Unity Inspector.
		hideFlags = HideFlags.NotEditable;
	}
	
	public System.Single getSortPriority(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].sortPriority;
		}
		// Float getters return 0f on a miss, which matches a stored zero. Compare a text getter
		// against null to tell them apart.
		return default(System.Single);
	}
	public System.String getAndroid_productId(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].android_productId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getIos_productId(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].ios_productId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getTorvatra_productId(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].torvatra_productId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getIosItemId(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].iosItemId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.Single getFgem(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].fgem;
		}
		return default(System.Single);
	}
	public System.Single getPgem(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].pgem;
		}
		return default(System.Single);
	}
	public System.Single getAndroid_yen_tax(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].android_yen_tax;
		}
		return default(System.Single);
	}
	public System.Single getIos_yen_tax(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].ios_yen_tax;
		}
		return default(System.Single);
	}
	public System.Single getTorvatra_yen_tax(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].torvatra_yen_tax;
		}
		return default(System.Single);
	}
	public System.String getStartAt(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].startAt;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getEndAt(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].endAt;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.Boolean getShowEndAt(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].showEndAt;
		}
		// A miss reads as false, the same as a row whose showEndAt is false.
		return false;
	}
	public System.UInt32 getBonusId(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].bonusId;
		}
		// Returns zero on a miss, which looks the same as a stored bonusId of 0.
		return default(System.UInt32);
	}
	public System.Single getBonusAmount(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].bonusAmount;
		}
		return default(System.Single);
	}
	/// <summary>
	/// Returned as the stored uint; this class does not resolve it against any other table.
	/// </summary>
	public System.UInt32 getCatId(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].catId;
		}
		return default(System.UInt32);
	}
	public System.String getIcon(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].icon;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	/// <summary>
	/// Like icon, name is sliced from strBuffer_ anew on every call, so repeated reads allocate
	/// each time.
	/// </summary>
	public System.String getName(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].name;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	
}
