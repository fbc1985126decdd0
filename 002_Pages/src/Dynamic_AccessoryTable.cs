/*
 * Serves accessory rows keyed by the CRC32 hash of each row's id string: a prefab name, an attach
 * node name, and lists of animation parameter names, types and values. OnEnable must run before
 * any getter, since it fills keySlot_ with the hash-to-row-index entries every getter uses.
 * Strings are kept as offset and length slices of strBuffer_ and cut out on each call. Absent keys
 * yield null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using PMath;
using ParameterTable;

public class Dynamic_AccessoryTable : ScriptableTableBase
{
	[Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType prefabName;
		public ScriptableTableBase.StringType attachNodeName;
		public ScriptableTableBase.StringArray animParamName;
		public ScriptableTableBase.SbyteArray animParamType;
		public ScriptableTableBase.FloatArray animParamValue;
	}

	[SerializeField]
	private Data[] data_;

	public override string[] Keys
	{
		get
		{
			string[] retval = new string[this.Count];
			for (int i = 0; i < this.data_.Length; i++)
			{
				// Keys come back in row order; an id with offset 10 and len 4 yields characters 10
				// through 13 of strBuffer_.
				retval[i] = this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len);
			}
			return retval;
		}
	}

	public override int Count
	{
		get
		{
			return this.data_.Length;
		}
	}

	private void OnEnable()
	{
		// With no rows the method returns before keySlot_ is replaced and before the asset is
		// marked read-only.
		if (this.data_ == null || this.data_.Length == 0)
		{
			return;
		}
		this.keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			uint key = CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), 4294967295u);
			this.keySlot_.Add(key, i);
		}
		this.hideFlags = HideFlags.NotEditable;
	}

	public string getId(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType id = this.data_[index].id;
			return this.strBuffer_.Substring(id.offset, id.len);
		}
		return null;
	}

	public string getPrefabName(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType prefabName = this.data_[index].prefabName;
			return this.strBuffer_.Substring(prefabName.offset, prefabName.len);
		}
		return null;
	}

	public string getAttachNodeName(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType attachNodeName = this.data_[index].attachNodeName;
			return this.strBuffer_.Substring(attachNodeName.offset, attachNodeName.len);
		}
		return null;
	}

	public ParameterTable.IArray<string> getAnimParamName(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			// Each call slices every entry out of strBuffer_ and builds a new array, so the cost
			// grows with the list length on every lookup.
			return new ParameterTable.CSharpArray<string>(this.data_[index].animParamName.Select((ScriptableTableBase.StringType i)=>this.strBuffer_.Substring(i.offset, i.len)).ToArray<string>());
		}
		return null;
	}

	public ParameterTable.IArray<sbyte> getAnimParamType(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			// Numeric arrays are returned from the row field directly, with none of the per-call
			// slicing used for names.
			return this.data_[index].animParamType;
		}
		return null;
	}

	public ParameterTable.IArray<float> getAnimParamValue(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].animParamValue;
		}
		return null;
	}
}
