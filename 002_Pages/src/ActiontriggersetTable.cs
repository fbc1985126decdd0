/*
 * Holds serialized rows, each a string id (an offset and length into strBuffer_) and an array of
 * unsigned trigger ids. OnEnable hashes each id's text with PMath.CRC32, seeded with
 * uint.MaxValue, and records hash to row index in keySlot_. getId and getTriggerIds take that
 * hash, so callers must hash ids the same way. A hash that is not registered gives null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ｱｸｼｮﾝﾄﾘｶﾞｰｾｯﾄﾏｽﾀ
/// </summary>
public class ActiontriggersetTable : ScriptableTableBase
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
		/// triggerIds
		/// </summary>
		public ScriptableTableBase.UIntArray triggerIds;
	}

	[SerializeField]
	Data[] data_;

	public ActiontriggersetTable()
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
		// An empty or missing row array leaves keySlot_ unbuilt, and the asset stays editable.
		if (this.data_ == null || this.data_.Length <= 0)
			return;

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++)
		{
			string key = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			var hash = PMath.CRC32.compute(key, uint.MaxValue);
			// Add throws on a repeated hash, so duplicate ids, or ids whose hashes clash, stop
			// registration part-way.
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
			// Substring throws if the stored offset and length reach past the end of strBuffer_.
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[triggerIds]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public ParameterTable.IArray<UInt32> getTriggerIds(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			// The stored UIntArray is handed back as an IArray<UInt32>; a hash that is not
			// registered returns null rather than an empty array.
			return this.data_[t].triggerIds;
		}
		else
			return null;
	}
}
