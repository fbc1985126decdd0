using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アクセサリーマスター
/// </summary>
public class Accessory_BaseTable : ScriptableTableBase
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
		/// name
		/// </summary>
		public ScriptableTableBase.StringType name;
		/// <summary>
		/// desc
		/// </summary>
		public ScriptableTableBase.StringType desc;
		/// <summary>
		/// shortDesc
		/// </summary>
		public ScriptableTableBase.StringType shortDesc;
		/// <summary>
		/// reading
		/// </summary>
		public ScriptableTableBase.StringType reading;
		/// <summary>
		/// attachmentId
		/// </summary>
		public UInt32 attachmentId;
		/// <summary>
		/// regionMask
		/// </summary>
		public UInt32 regionMask;
		/// <summary>
		/// actressId
		/// </summary>
		public UInt32 actressId;
		/// <summary>
		/// isDefault
		/// </summary>
		public bool isDefault;
		/// <summary>
		/// cost
		/// </summary>
		public UInt32 cost;
		/// <summary>
		/// hairId
		/// </summary>
		public ScriptableTableBase.StringType hairId;
		/// <summary>
		/// faceId
		/// </summary>
		public ScriptableTableBase.StringType faceId;
		/// <summary>
		/// sortFlag
		/// </summary>
		public Byte sortFlag;
		/// <summary>
		/// resourceIcon
		/// </summary>
		public ScriptableTableBase.StringType resourceIcon;
		/// <summary>
		/// nameplateId
		/// </summary>
		public UInt32 nameplateId;
		/// <summary>
		/// isExcludedBattle
		/// </summary>
		public bool isExcludedBattle;
		/// <summary>
		/// company
		/// </summary>
		public UInt32 company;
	}

	/// <summary>
	/// Row data; string fields are offset and length pairs into the shared strBuffer_.
	/// </summary>
	[SerializeField]
	Data[] data_;

	public Accessory_BaseTable()
	{
	}

	/// <summary>
	/// キーの配列を返します
	/// </summary>
	public override string[] Keys
	{
		get
		{
			// Sized from Count, which is data_.Length, so every slot is filled.
			string[] keys = new string[this.Count];

			for (int i = 0; i < data_.Length; i++)
			{
				// Cuts the key out of strBuffer_; an offset or length past the buffer makes
				// Substring throw.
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
		// An empty or missing table leaves keySlot_ untouched, so later lookups rely on its
		// earlier state.
		if (this.data_ == null || this.data_.Length <= 0)
			return;

		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; i++)
		{
			string key = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			// The key hash is CRC32 of the id string, seeded with uint.MaxValue; callers must hash
			// the same way to find rows.
			var hash = PMath.CRC32.compute(key, uint.MaxValue);
			// Add throws if two ids hash alike, so duplicate ids stop the whole table from
			// loading.
			keySlot_.Add(hash, i);
		}

		// Set only after indexing, to stop the asset being edited in the Inspector.
		this.hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// keyにあたる[id]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getId(UInt32 key)
	{
		// Lookup is by key hash only; a miss returns null for strings and 0 or false for values.
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].id;
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[name]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getName(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].name;
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[desc]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getDesc(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].desc;
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[shortDesc]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getShortDesc(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].shortDesc;
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[reading]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getReading(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].reading;
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[attachmentId]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public uint getAttachmentId(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			// A zero result can mean either a stored zero or a missing key.
			return this.data_[t].attachmentId;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[regionMask]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public uint getRegionMask(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].regionMask;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[actressId]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public uint getActressId(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].actressId;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[isDefault]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public bool getIsDefault(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			// A false result cannot be told apart from a missing key.
			return this.data_[t].isDefault;
		}
		else
			return false;
	}

	/// <summary>
	/// keyにあたる[cost]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public uint getCost(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].cost;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[hairId]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getHairId(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].hairId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[faceId]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getFaceId(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].faceId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[sortFlag]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public byte getSortFlag(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].sortFlag;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[resourceIcon]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public string getResourceIcon(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			var v = this.data_[t].resourceIcon;
			return strBuffer_.Substring(v.offset, v.len);
		}
		else
			return null;
	}

	/// <summary>
	/// keyにあたる[nameplateId]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public uint getNameplateId(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].nameplateId;
		}
		else
			return 0;
	}

	/// <summary>
	/// keyにあたる[isExcludedBattle]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public bool getIsExcludedBattle(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].isExcludedBattle;
		}
		else
			return false;
	}

	/// <summary>
	/// keyにあたる[company]を取得します
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>値</returns>
	public uint getCompany(UInt32 key)
	{
		int t; if (keySlot_.TryGetValue(key, out t))
		{
			return this.data_[t].company;
		}
		else
			return 0;
	}
}
