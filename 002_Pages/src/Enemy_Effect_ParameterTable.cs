/*
 * Holds enemy effect rows looked up by the CRC32 hash of the id string: lists of model names,
 * scales, delays and sound names, plus one float named cache. OnEnable indexes every row's hash
 * into keySlot_ and must precede the getters. String lists are rebuilt from offset and length
 * slices of strBuffer_ on each call, while numeric lists come from the row fields. Unknown keys
 * give null, or 0 for getCache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using PMath;
using ParameterTable;

public class Enemy_Effect_ParameterTable : ScriptableTableBase
{
	[Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringArray models;
		public ScriptableTableBase.FloatArray scales;
		public ScriptableTableBase.FloatArray delays;
		public ScriptableTableBase.StringArray sounds;
		public float cache;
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
			// A second row whose id hashes to an existing key makes Add throw, ending OnEnable
			// before hideFlags is set.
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

	public ParameterTable.IArray<string> getModels(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			// For models with slices (0,3) and (3,5), the result holds strBuffer_ characters 0–2
			// and then 3–7, in that order.
			return new ParameterTable.CSharpArray<string>(this.data_[index].models.Select((ScriptableTableBase.StringType i)=>this.strBuffer_.Substring(i.offset, i.len)).ToArray<string>());
		}
		return null;
	}

	public ParameterTable.IArray<float> getScales(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].scales;
		}
		return null;
	}

	public ParameterTable.IArray<float> getDelays(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].delays;
		}
		return null;
	}

	public ParameterTable.IArray<string> getSounds(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return new ParameterTable.CSharpArray<string>(this.data_[index].sounds.Select((ScriptableTableBase.StringType i)=>this.strBuffer_.Substring(i.offset, i.len)).ToArray<string>());
		}
		return null;
	}

	public float getCache(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].cache;
		}
		// A missing key returns 0.0f, the same value a row may store, so this getter cannot tell
		// absence from zero.
		return 0.0f;
	}
}
