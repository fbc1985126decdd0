/*
 * State list rows grouped by category id and name, each with a stateId stored as float, a loop
 * flag and a state type text. OnEnable builds keySlot_, mapping the CRC32 of each id to its row
 * index. Getters take that hash and return the field, with null, 0f or false on a miss.
 */
using UnityEngine;

public class Alice_State_ListTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType categoryId;
		public ScriptableTableBase.StringType categoryName;
		/// <summary>
		/// Stored as float, so getStateId returns a float and 0f on a miss.
		/// </summary>
		public float stateId;
		public bool loopFlag;
		public ScriptableTableBase.StringType stateType;
	}

	[SerializeField]
	private Data[] data_;

	public override string[] Keys
	{
		get
		{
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
		this.keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			// Hash of the id text with seed uint.MaxValue. Callers must use the same hash.
			uint key = PMath.CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), uint.MaxValue);
			// Dictionary.Add throws if two ids hash alike.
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

	public string getCategoryId(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType categoryId = this.data_[index].categoryId;
			return this.strBuffer_.Substring(categoryId.offset, categoryId.len);
		}
		return null;
	}

	public string getCategoryName(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType categoryName = this.data_[index].categoryName;
			return this.strBuffer_.Substring(categoryName.offset, categoryName.len);
		}
		return null;
	}

	public float getStateId(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].stateId;
		}
		return 0f;
	}

	public bool getLoopFlag(uint key)
	{
		int index = -1;
		// Short-circuits on a failed lookup, so an unknown key reads as false, the same as a
		// stored false.
		return this.keySlot_.TryGetValue(key, out index) && this.data_[index].loopFlag;
	}

	public string getStateType(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType stateType = this.data_[index].stateType;
			return this.strBuffer_.Substring(stateType.offset, stateType.len);
		}
		return null;
	}
}
