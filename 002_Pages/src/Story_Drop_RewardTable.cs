/*
 * Serves read-only lookups into a table of reward rows stored in a Unity asset. Each row holds an
 * id, a list of catalog ids and ten numbered slots, and each slot has indexes, counts, ratios and
 * groups. Rows do not store their strings directly: each StringType is an offset and length into
 * the shared strBuffer_, and every string getter cuts its result out of that buffer. OnEnable
 * hashes every row id with CRC32 into keySlot_, which maps each hash to a row position, and every
 * getter takes that uint hash as its key. A key that matches no row makes every getter return
 * null.
 */
using UnityEngine;
using PMath;
using System;
using System.Linq;
using System.Collections.Generic;

public class Story_Drop_RewardTable : ScriptableTableBase
{
	/// <summary>
	/// Rows in asset order; a row's position here is the value keySlot_ maps its hashed id to.
	/// </summary>
	[SerializeField]
	Story_Drop_RewardTable.Data[] data_;
	/// <summary>
	/// One serialized row. The ten numbered slots repeat one layout of four arrays, and each array
	/// is read by its own getter below.
	/// </summary>
	[Serializable]
	struct Data
	{
		/// <summary>
		/// Offset and length into strBuffer_, not the text itself; OnEnable hashes this id to build
		/// the lookup key.
		/// </summary>
		public StringType id;
		/// <summary>
		/// Each element is itself an offset and length into strBuffer_, resolved by getCatalogIds.
		/// </summary>
		public StringArray catalogIds;
		/// <summary>
		/// First of ten slots. A slot's float arrays are handed out as stored, while its groups
		/// strings are resolved from strBuffer_ on each call.
		/// </summary>
		public FloatArray indexes1;
		public FloatArray counts1;
		public FloatArray ratios1;
		public StringArray groups1;
		public FloatArray indexes2;
		public FloatArray counts2;
		public FloatArray ratios2;
		public StringArray groups2;
		public FloatArray indexes3;
		public FloatArray counts3;
		public FloatArray ratios3;
		public StringArray groups3;
		public FloatArray indexes4;
		public FloatArray counts4;
		public FloatArray ratios4;
		public StringArray groups4;
		public FloatArray indexes5;
		public FloatArray counts5;
		public FloatArray ratios5;
		public StringArray groups5;
		public FloatArray indexes6;
		public FloatArray counts6;
		public FloatArray ratios6;
		public StringArray groups6;
		public FloatArray indexes7;
		public FloatArray counts7;
		public FloatArray ratios7;
		public StringArray groups7;
		public FloatArray indexes8;
		public FloatArray counts8;
		public FloatArray ratios8;
		public StringArray groups8;
		public FloatArray indexes9;
		public FloatArray counts9;
		public FloatArray ratios9;
		public StringArray groups9;
		public FloatArray indexes10;
		public FloatArray counts10;
		public FloatArray ratios10;
		public StringArray groups10;
	}
	/// <summary>
	/// Builds a fresh array of every row id in data_ order on each read; for example, three rows
	/// give three ids, the first cut from strBuffer_ at row 0's offset and length.
	/// </summary>
	public override string[] Keys
	{
		get
		{
			string[] ret = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				ret[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return ret;
		}
	}
	/// <summary>
	/// Row count of data_; Keys sizes its array by this.
	/// </summary>
	public override int Count
	{
		get { return data_.Length; }
	}

	/// <summary>
	/// Runs when Unity enables the asset and builds keySlot_, which every getter needs to find a
	/// row.
	/// </summary>
	void OnEnable()
	{
		// With no rows the method returns before keySlot_ is assigned, so keySlot_ keeps whatever
		// value it had and hideFlags is not set.
		if(data_ == null || data_.Length == 0)
		{
			return;
		}
		// A new dictionary each time, so re-enabling drops the entries of an earlier pass instead
		// of adding to them.
		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i) {
			// Callers must hash an id the same way, CRC32.compute(id, uint.MaxValue), to get a key
			// that matches.
			var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
			// Dictionary.Add throws on a repeated key, so two rows whose ids give the same CRC32
			// value stop the build at the second of them.
			keySlot_.Add(key, i);
		}
		// Unity marks the asset as not editable in the Inspector once the index is built.
		hideFlags = HideFlags.NotEditable;
	}
	
	/// <summary>
	/// Turns a hash back into its id text; returns null when no row has that hash.
	/// </summary>
	public string getId(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].id;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	/// <summary>
	/// Each call allocates a new string array through LINQ, maps every stored offset and length to
	/// a substring of strBuffer_, and wraps the array in CSharpArray; for example, two stored
	/// entries give a two-element array in stored order.
	/// </summary>
	public ParameterTable.IArray<string> getCatalogIds(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].catalogIds.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	/// <summary>
	/// Returns slot 1's stored FloatArray directly as IArray&lt;float&gt;; no strBuffer_ lookup is
	/// involved.
	/// </summary>
	public ParameterTable.IArray<float> getIndexes1(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].indexes1;
		}
		return null;
	}

	public ParameterTable.IArray<float> getCounts1(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].counts1;
		}
		return null;
	}

	public ParameterTable.IArray<float> getRatios1(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].ratios1;
		}
		return null;
	}

	/// <summary>
	/// Uses the same string resolution as getCatalogIds, applied to slot 1's groups.
	/// </summary>
	public ParameterTable.IArray<string> getGroups1(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].groups1.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	/// <summary>
	/// The getters for slots 2 to 10 follow slot 1's getters exactly and differ only in which field
	/// of the row they read.
	/// </summary>
	public ParameterTable.IArray<float> getIndexes2(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].indexes2;
		}
		return null;
	}

	public ParameterTable.IArray<float> getCounts2(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].counts2;
		}
		return null;
	}

	public ParameterTable.IArray<float> getRatios2(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].ratios2;
		}
		return null;
	}

	public ParameterTable.IArray<string> getGroups2(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].groups2.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	public ParameterTable.IArray<float> getIndexes3(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].indexes3;
		}
		return null;
	}

	public ParameterTable.IArray<float> getCounts3(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].counts3;
		}
		return null;
	}

	public ParameterTable.IArray<float> getRatios3(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].ratios3;
		}
		return null;
	}

	public ParameterTable.IArray<string> getGroups3(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].groups3.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	public ParameterTable.IArray<float> getIndexes4(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].indexes4;
		}
		return null;
	}

	public ParameterTable.IArray<float> getCounts4(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].counts4;
		}
		return null;
	}

	public ParameterTable.IArray<float> getRatios4(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].ratios4;
		}
		return null;
	}

	public ParameterTable.IArray<string> getGroups4(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].groups4.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	public ParameterTable.IArray<float> getIndexes5(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].indexes5;
		}
		return null;
	}

	public ParameterTable.IArray<float> getCounts5(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].counts5;
		}
		return null;
	}

	public ParameterTable.IArray<float> getRatios5(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].ratios5;
		}
		return null;
	}

	/// <summary>
	/// As with each string getter here, a hit returns an array, which is empty when the stored list
	/// has no entries, while a miss returns null.
	/// </summary>
	public ParameterTable.IArray<string> getGroups5(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].groups5.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	public ParameterTable.IArray<float> getIndexes6(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].indexes6;
		}
		return null;
	}

	public ParameterTable.IArray<float> getCounts6(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].counts6;
		}
		return null;
	}

	public ParameterTable.IArray<float> getRatios6(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].ratios6;
		}
		return null;
	}

	public ParameterTable.IArray<string> getGroups6(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].groups6.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	public ParameterTable.IArray<float> getIndexes7(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].indexes7;
		}
		return null;
	}

	public ParameterTable.IArray<float> getCounts7(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].counts7;
		}
		return null;
	}

	public ParameterTable.IArray<float> getRatios7(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].ratios7;
		}
		return null;
	}

	public ParameterTable.IArray<string> getGroups7(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].groups7.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	public ParameterTable.IArray<float> getIndexes8(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].indexes8;
		}
		return null;
	}

	public ParameterTable.IArray<float> getCounts8(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].counts8;
		}
		return null;
	}

	public ParameterTable.IArray<float> getRatios8(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].ratios8;
		}
		return null;
	}

	public ParameterTable.IArray<string> getGroups8(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].groups8.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	public ParameterTable.IArray<float> getIndexes9(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].indexes9;
		}
		return null;
	}

	public ParameterTable.IArray<float> getCounts9(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].counts9;
		}
		return null;
	}

	public ParameterTable.IArray<float> getRatios9(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].ratios9;
		}
		return null;
	}

	public ParameterTable.IArray<string> getGroups9(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].groups9.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	/// <summary>
	/// A key miss returns null rather than an empty array, so callers must check the result before
	/// reading counts or elements.
	/// </summary>
	public ParameterTable.IArray<float> getIndexes10(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].indexes10;
		}
		return null;
	}

	public ParameterTable.IArray<float> getCounts10(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].counts10;
		}
		return null;
	}

	public ParameterTable.IArray<float> getRatios10(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].ratios10;
		}
		return null;
	}

	/// <summary>
	/// Last slot. A caller reading every slot of a row makes forty getter calls, and each call
	/// repeats the keySlot_ lookup.
	/// </summary>
	public ParameterTable.IArray<string> getGroups10(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(data_[index].groups10.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

}
