/*
 * Serves enemy attribute rows keyed by the CRC32 hash of each id. A row holds two byte attributes,
 * a float array registAry, a byte weakAttr, icon names, long and short weapon resist types and
 * amounts, and a badStatusResist string. OnEnable builds keySlot_ from those hashes, and each
 * getter resolves its key through it to a row index. Strings live as offset and length slices of
 * strBuffer_. Unknown keys return null for strings and arrays, and 0 for bytes and floats.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using PMath;
using ParameterTable;

public class EnemyattributesetTable : ScriptableTableBase
{
	[Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public byte attribute1st;
		public byte attribute2nd;
		public ScriptableTableBase.FloatArray registAry;
		public byte weakAttr;
		public ScriptableTableBase.StringArray registIcons;
		public byte longWepResistType;
		public float longWepResist;
		public byte shortWepResistType;
		public float shortWepResist;
		public ScriptableTableBase.StringType badStatusResist;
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
		// Leaving early on an empty table leaves keySlot_ unset by this method and skips
		// NotEditable.
		if (this.data_ == null || this.data_.Length == 0)
		{
			return;
		}
		this.keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			// The second argument passed here must match the one callers hash with, or every
			// lookup misses.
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

	public byte getAttribute1st(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].attribute1st;
		}
		// Zero doubles as the not-found value, so a row storing attribute1st 0 reads the same as a
		// missing key.
		return 0;
	}

	public byte getAttribute2nd(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].attribute2nd;
		}
		return 0;
	}

	public ParameterTable.IArray<float> getRegistAry(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].registAry;
		}
		return null;
	}

	public byte getWeakAttr(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].weakAttr;
		}
		return 0;
	}

	public ParameterTable.IArray<string> getRegistIcons(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			// Icon names are sliced from strBuffer_ into a new array on every call, in stored
			// order.
			return new ParameterTable.CSharpArray<string>(this.data_[index].registIcons.Select((ScriptableTableBase.StringType i)=>this.strBuffer_.Substring(i.offset, i.len)).ToArray<string>());
		}
		return null;
	}

	public byte getLongWepResistType(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].longWepResistType;
		}
		return 0;
	}

	public float getLongWepResist(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].longWepResist;
		}
		return 0.0f;
	}

	public byte getShortWepResistType(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].shortWepResistType;
		}
		return 0;
	}

	public float getShortWepResist(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].shortWepResist;
		}
		return 0.0f;
	}

	public string getBadStatusResist(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType badStatusResist = this.data_[index].badStatusResist;
			// A row with a badStatusResist len of 0 yields an empty string, which, unlike null,
			// means the key was found.
			return this.strBuffer_.Substring(badStatusResist.offset, badStatusResist.len);
		}
		return null;
	}
}
