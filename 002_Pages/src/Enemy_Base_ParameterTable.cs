/*
 * Maps the CRC32 hash of an enemy id string to that row's list of uint values in
 * frontierChangeEnemyIds. OnEnable fills keySlot_ with hash-to-row-index entries, which getId and
 * getFrontierChangeEnemyIds both need. An unknown hash gives null from either.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PMath;
using ParameterTable;

public class Enemy_Base_ParameterTable : ScriptableTableBase
{
	[Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.UIntArray frontierChangeEnemyIds;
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
			// Callers must hash ids with the same CRC32.compute call and second argument, or their
			// lookups miss.
			uint key = CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), 4294967295u);
			this.keySlot_.Add(key, i);
		}
		// The asset is marked NotEditable only after the index is built, so rows cannot be edited
		// in the Inspector once loaded.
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

	public ParameterTable.IArray<uint> getFrontierChangeEnemyIds(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].frontierChangeEnemyIds;
		}
		return null;
	}
}
