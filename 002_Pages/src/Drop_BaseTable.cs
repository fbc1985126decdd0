/*
 * Looks up drop rows by a 32-bit hash of their id string. Each row stores its id as an offset and
 * length into the shared strBuffer_. OnEnable hashes every id with CRC32.compute into keySlot_,
 * mapping each hash to its row index. getId and getIsMask resolve a caller's hash through that map
 * and return null or false when it is absent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PMath;
using ParameterTable;

public class Drop_BaseTable : ScriptableTableBase
{
	[Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public bool isMask;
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
		if (this.data_ == null || this.data_.Length == 0)
		{
			return;
		}
		this.keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			uint key = CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), 4294967295u);
			// Add throws on a repeated hash, so every id in the table must hash to a distinct
			// value.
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

	public bool getIsMask(uint key)
	{
		int index = -1;
		return this.keySlot_.TryGetValue(key, out index) && this.data_[index].isMask;
	}
}
