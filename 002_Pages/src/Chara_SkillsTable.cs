/*
 * Maps each skill row's id to a list of catalog id strings, and all of that text is stored as
 * offset and length slices of strBuffer_. OnEnable fills keySlot_ with the CRC32 of each id mapped
 * to its row index, and the getters go through keySlot_ to reach a row. Unknown keys give null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Chara_SkillsTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringArray catalogIds;
	}

	[SerializeField]
	private Chara_SkillsTable.Data[] data_;

	public override string[] Keys
	{
		get
		{
			// Keys builds a new array and new substrings on every call, so callers that read it
			// often should keep the result.
			string[] array = new string[this.Count];
			for (int i = 0; i < this.data_.Length; i++)
			{
				array[i] = this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len);
			}
			return array;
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
			uint key = PMath.CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), uint.MaxValue);
			this.keySlot_.Add(key, i);
		}
		base.hideFlags = HideFlags.NotEditable;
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

	public ParameterTable.IArray<string> getCatalogIds(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			// Each call slices every StringType out of strBuffer_ into a new string array and
			// wraps it, so the list is rebuilt on every access.
			return new ParameterTable.CSharpArray<string>((from i in (IEnumerable<ScriptableTableBase.StringType>)this.data_[index].catalogIds
			select this.strBuffer_.Substring(i.offset, i.len)).ToArray<string>());
		}
		return null;
	}
}
