/*
 * Holds serialized rows, each a float id and a message id stored as an offset and length into the
 * shared string buffer strBuffer_. OnEnable turns each id into text, hashes it with PMath.CRC32
 * and maps the hash to its row index in keySlot_. The getters take such a hash and return the
 * row's field, or 0 or null when the hash is not registered. Keys rebuilds the id texts in row
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ｱﾁｰﾌﾞﾒﾝﾄשﾒｯｾｰｼﾞﾏｽﾀ
/// </summary>
public class Achievement_Category2MessageTable : ScriptableTableBase
{
	// 配列バッファ定義
	[Serializable]
	struct Data
	{
		/// <summary>
		/// סִ
		/// </summary>
		public float id;
		/// <summary>
		/// ∥ண
		/// </summary>
		public ScriptableTableBase.StringType messageId;
	}

	[SerializeField]
	Data[] data_;

	public Achievement_Category2MessageTable()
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
				keys[i] = data_[i].id.ToString();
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
		// With no rows, keySlot_ is left as it was and the asset's hideFlags are not changed.
		if (this.data_ == null || this.data_.Length <= 0)
			return;

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++)
		{
			// The id is a float, so the key is its ToString text, and callers must hash that same
			// text to find the row.
			string key = data_[i].id.ToString();
			var hash = PMath.CRC32.compute(key, uint.MaxValue);
			// Dictionary.Add throws when two ids produce the same hash, so every id's text must
			// hash to a distinct value.
			keySlot_.Add(hash, i);
		}

		// Runs only after the lookup is built, making the asset read-only in the Unity inspector.
		this.hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// keyにあたる[id]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public float getId(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].id;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[messageId]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getMessageId(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].messageId;
			// The text is cut out of the one shared buffer using the stored start and length.
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}
}
