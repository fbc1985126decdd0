using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// נ҇ｳ끰ﾏｽﾀ
/// </summary>
public class Achievement_MissionTable : ScriptableTableBase
{
	// 配列バッファ定義
	[Serializable]
	struct Data
	{
		/// <summary>
		/// id
		/// </summary>
		public ScriptableTableBase.StringType id;
		/// <summary>
		/// category
		/// </summary>
		public Int32 category;
		/// <summary>
		/// value1
		/// </summary>
		public Int32 value1;
		/// <summary>
		/// rewardCatalogIds
		/// </summary>
		public ScriptableTableBase.StringArray rewardCatalogIds;
		/// <summary>
		/// rewardAmounts
		/// </summary>
		public ScriptableTableBase.UIntArray rewardAmounts;
		/// <summary>
		/// gem
		/// </summary>
		public Int32 gem;
		/// <summary>
		/// playerExp
		/// </summary>
		public Int32 playerExp;
		/// <summary>
		/// gold
		/// </summary>
		public Int32 gold;
		/// <summary>
		/// energy
		/// </summary>
		public Int32 energy;
		/// <summary>
		/// platformId
		/// </summary>
		public ScriptableTableBase.StringType platformId;
	}

	/// <summary>
	/// Row data with string, string-array and uint-array fields backed by strBuffer_.
	/// </summary>
	[SerializeField]
	Data[] data_;

	public Achievement_MissionTable()
	{
	}

	/// <summary>
	/// キーの配列を返します
	/// </summary>
	public override string[] Keys
	{
		get
		{
			string[] keys = new string[this.Count];

			for (int i = 0; i < data_.Length; i++)
			{
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}

			return keys;
		}
	}

	/// <summary>
	/// 要素数を返します
	/// </summary>
	public override Int32 Count { get { return data_.Length; } }

	/// <summary>
	/// キーのハッシュ値の登録を行います(起動時に1度呼んでください)
	/// </summary>
	void OnEnable()
	{
		if (this.data_ == null || this.data_.Length <= 0)
			return;

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++)
		{
			string key = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			// The same CRC32 scheme as the other tables, so hashes from one id work in every
			// table.
			var hash = PMath.CRC32.compute(key, uint.MaxValue);
			keySlot_.Add(hash, i);
		}

		this.hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// keyにあたる[id]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getId(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].id;
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[category]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public int getCategory(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].category;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[value1]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public int getValue1(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].value1;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[rewardCatalogIds]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public ParameterTable.IArray<string> getRewardCatalogIds(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			// Builds a new string array on every call by slicing each entry out of strBuffer_;
			// cache the result in hot paths.
			return new ParameterTable.CSharpArray<string>(this.data_[t].rewardCatalogIds.Select<ScriptableTableBase.StringType, string>(i => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[rewardAmounts]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public ParameterTable.IArray<UInt32> getRewardAmounts(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			// The stored UIntArray is returned directly as an IArray, with no copy made here.
			return this.data_[t].rewardAmounts;
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[gem]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public int getGem(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			// Reward values are signed ints; a negative stored value passes through unchanged.
			return this.data_[t].gem;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[playerExp]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public int getPlayerExp(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].playerExp;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[gold]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public int getGold(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].gold;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[energy]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public int getEnergy(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].energy;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[platformId]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getPlatformId(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].platformId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}
}
