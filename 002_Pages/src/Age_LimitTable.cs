/*
 * Age band rows, each with a from and to age, community and charge flags, and a charge limit. They
 * are keyed through keySlot_ by the CRC32 of the id text, built in OnEnable. Getters return the
 * field for a hashed id, or 0 or false when no row matches.
 */
using UnityEngine;

public class Age_LimitTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public int fromAge;
		public int toAge;
		public bool community;
		public bool charge;
		public int chargeLimit;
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
			// CRC32 with seed uint.MaxValue. A duplicate hash makes Add throw.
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

	public int getFromAge(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].fromAge;
		}
		return 0;
	}

	public int getToAge(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].toAge;
		}
		return 0;
	}

	public bool getCommunity(uint key)
	{
		int index = -1;
		// && skips reading data_ when the lookup fails, so an unknown key yields false, the same
		// as a stored false.
		return this.keySlot_.TryGetValue(key, out index) && this.data_[index].community;
	}

	public bool getCharge(uint key)
	{
		int index = -1;
		return this.keySlot_.TryGetValue(key, out index) && this.data_[index].charge;
	}

	public int getChargeLimit(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].chargeLimit;
		}
		// 0 on a miss, the same as a stored limit of 0.
		return 0;
	}
}
