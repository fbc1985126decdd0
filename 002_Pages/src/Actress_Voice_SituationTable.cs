/*
 * Rows that pick voice lines for a situation, each with a situation type, a priority, a play ratio
 * and a list of voice ids. Lookup works as in the other tables: OnEnable maps the CRC32 hash of
 * each id to its row index. getVoiceIds differs from the other getters by turning the stored
 * slices into a fresh string array on every call.
 */
using UnityEngine;

public class Actress_Voice_SituationTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public int situationType;
		public int priority;
		public float playRatio;
		public ScriptableTableBase.StringArray voiceIds;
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
			// CRC32 with seed uint.MaxValue. A duplicate hash makes the following Add throw.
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

	public int getSituationType(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].situationType;
		}
		return 0;
	}

	public int getPriority(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].priority;
		}
		return 0;
	}

	public float getPlayRatio(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].playRatio;
		}
		return 0f;
	}

	public ParameterTable.IArray<string> getVoiceIds(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
		    // Each StringType in voiceIds is mapped to its strBuffer_ text, and the results are
		    // copied into a new array wrapped in CSharpArray. For example, slices (0,3) and (3,5)
		    // become the texts at characters 0 to 2 and 3 to 7.
		    return new ParameterTable.CSharpArray<string>(
                System.Linq.Enumerable.ToArray(
                    System.Linq.Enumerable.Select(
                        (System.Collections.Generic.IEnumerable<ScriptableTableBase.StringType>)data_[index].voiceIds,
                        i => strBuffer_.Substring(i.offset, i.len)
                    )
                )
            );
        }
		return null;
	}
}
