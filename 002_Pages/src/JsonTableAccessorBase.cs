/*
 * Loads one table file through TableAccessor, keeps the dictionary found under a chosen root key,
 * and answers typed lookups of a column within a row of that dictionary. reset and resetAsync
 * first release any earlier table, then store the root, the file name, the row dictionary and its
 * count, and hand the key array to resetHash2KeyMap so rows can also be found by a uint hash.
 * Every typed getter goes through getData and then get, so each lookup increments AccessCount. A
 * missing table, row or column yields the type's default value instead of an exception. release,
 * also called from Dispose, clears the fields and unloads the file from TableAccessor.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;


/// <summary>
/// JSONのテーブルから値取得を行いやすいようにするテーブルアクセサー
/// 全てのテーブルアクセサーの親となる
/// </summary>
public abstract class JsonTableAccessorBase : TableHashMap, IDisposable
{
	// ルートテーブル
	Dictionary<string, System.Object> tableRoot_;
	// 要素テーブル
	Dictionary<string, System.Object> table_;
	// 要素数
	int count_;
	// 読み込んだファイル名
	string fileName_;
	// キーリスト
	string[] keys_;

	// アクセスカウント.
	public uint AccessCount{ get; private set;}

	#region [ ITable ]
	/// <summary>
	/// Key array over the row dictionary, built on first read and cached until release clears it;
	/// its order follows the dictionary's enumeration, and it is the array that reset hands to
	/// resetHash2KeyMap.
	/// </summary>
	public string[] Keys
	{
		get
		{
			// 生成済みリストを返却.
			if (keys_ != null)
			{
				return keys_;
			}

			// count_ was set from table_.Count in reset, so the array exactly fits the keys copied
			// next.
			keys_ = new string[count_];

			// キーを必要になったときに生成
			table_.Keys.CopyTo(keys_, 0);
			return keys_;
		}
	}

	/// <summary>
	/// Number of rows under the root key; 0 before any successful reset and after release.
	/// </summary>
	public int Count
	{
		get
		{
			return count_;
		}
	}

	/// <summary>
	/// Returns false when no table is loaded or the key is null or empty, so callers need not check
	/// the load state first.
	/// </summary>
	public bool containsKey(string key)
	{
		if (table_ == null || string.IsNullOrEmpty(key))
		{
			return false;
		}

		return table_.ContainsKey (key);
	}


	/// <summary>
	/// Resolves the hash to its key through getKeyFromHash and then uses the string check, so a
	/// hash that resolves to a null or empty key counts as absent.
	/// </summary>
	public bool containsKeyHash(uint keyHash)
	{
		var key = getKeyFromHash (keyHash);
		return containsKey (key);
	}
	#endregion
	#region [ExternMethod]
	/// <summary>
	/// Synchronous load that returns true only when the file holds a dictionary under rootKey. Any
	/// previous table is released first, so its file is unloaded before the new one is fetched,
	/// from Resources when isResources is true or through TableAccessor.get otherwise.
	/// </summary>
	public bool reset(string fileName, string rootKey, bool isResources)
	{
		// 解放.
		release();

		// テーブル.
		var accessor = TableAccessor.Instance;
		var table = isResources ? accessor.getResources(fileName) : accessor.get (fileName);

		// Root and file name are stored before the root key is checked, so even after a failure a
		// later release still unloads this file.
		tableRoot_ = table;
		fileName_ = fileName;

		// テーブル定義の解析
		// テーブル情報の抽出
		try
		{
			// A missing rootKey makes the dictionary indexer throw, and the empty catch swallows
			// it; a value that is not a dictionary becomes null through as. In both cases table_
			// stays null, because release cleared it.
			table_ = table[rootKey] as Dictionary<string, System.Object>;

		}
		catch (System.Exception)
		{
		}

		if (table_ == null)
		{
			// Reports the failure through Diagnostics.Error.stop and leaves the accessor with no
			// rows, so every getter returns its default.
			Diagnostics.Error.stop("table reset is failed: " + fileName, null);
			return false;
		}

		// Must be set before Keys is read on the next step, because Keys sizes its array from
		// count_.
		count_ = table_.Count;

		// ハッシュ生成
		resetHash2KeyMap(Keys);

		return true;
	}

	// 非同期でリセットを行う.
	public UniRx.IObservable<Unit> resetAsync(string fileName, string rootKey, bool isResources)
	{
		// 解放.
		release();

		// テーブル取得.
		var accessor = TableAccessor.Instance;
		// Async form of reset: the old table is released when this method is called, but the root,
		// row dictionary, count and hash map are filled only when the stream from
		// getResourcesAsync or getAsync emits a table.
		var stream = isResources ? accessor.getResourcesAsync(fileName) : accessor.getAsync(fileName);

		// For each subscriber, the work below runs on every table the stream emits, and the result
		// reaches that subscriber as a Unit value.
		return Observable.Create<Unit>(obs =>
		{
			return stream.Select(i =>
				{
					tableRoot_ = i;
					fileName_ = fileName;
						
					// テーブル定義の解析
					// テーブル情報の抽出
					table_ = tableRoot_[rootKey] as Dictionary<string, System.Object>;

					// Checked after the cast because as yields null when the value under rootKey
					// is not a dictionary; the subscriber then receives an error whose message is
					// "table is null".
					if(table_ == null)
					{
						obs.OnError(new System.Exception("table is null"));

						return Unit.Default;
					}
						
					// As in reset, count_ is set before Keys is read for resetHash2KeyMap.
					count_ = table_.Count;
						
					// ハッシュ生成
					resetHash2KeyMap(Keys);

					return Unit.Default;

				}).Subscribe(obs);
		});
	}

	/// <summary>
	/// Releases the table only on an explicit dispose (disposing true), then lets TableHashMap
	/// dispose its own state.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			release();
		}

		base.Dispose(disposing);
	}

	/// <summary> テーブル破棄 </summary>
	public virtual void release()
	{
		// テーブルを読み込んでいなければ何もしない.
		if (tableRoot_ == null)
		{
			// Nothing is loaded, so there is nothing to unload; this also makes a second release
			// call do nothing.
			return;
		}

		tableRoot_ = null;

		table_ = null;

		count_ = 0;

		// Clearing the cached key array makes Keys rebuild it for the next table.
		keys_ = null;

		// The file is unloaded only while TableAccessor.Valid is true; the fields above are
		// cleared either way.
		if (TableAccessor.Valid)
		{
			var loader = TableAccessor.Instance;
			loader.unload(fileName_);
		}

		// Cleared last because the unload above needs the file name.
		fileName_ = null;
	}
	#endregion
	#region [InnerMembers]
	// キーを指定してテーブルを参照
	protected Dictionary<string, System.Object> get(string key)
	{
		// 参照カウント
		AccessCount++;
		// AccessCount has already been incremented, so lookups that find nothing still count; a
		// row whose value is not a dictionary also yields null below.
		if(table_ == null || key == null)
		{
			return null;
		}
		// テーブルから値を取得
		System.Object value;
		if(table_.TryGetValue(key, out value))
		{
			return value as Dictionary<string, System.Object>;
		}
		return null;
	}
	// ハッシュキーを指定してテーブルの要素を参照
	protected Dictionary<string, System.Object> get(uint keyHash)
	{
		// The hash is resolved to its key first; AccessCount is incremented once, inside the
		// string overload.
		var key = getKeyFromHash(keyHash);
		return get (key);
	}

	#region [Key]
	// ストリング形式.
	public sbyte getSByte(string key, string column)
	{
		// All typed getters follow this pattern. getData yields null when the table, row or column
		// is missing or the stored value is null, and the getter then returns the type's zero;
		// otherwise the value goes through PMath.NumericalConvert. Example: with row "a" holding
		// {"n": 7}, getInt32("a","n") gives 7 and getInt32("b","n") gives 0.
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return 0;
		}
		return PMath.NumericalConvert.ToSByte(value_);
	}
	public short getInt16(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return 0;
		}
		return PMath.NumericalConvert.ToInt16(value_);
	}
	public int getInt32(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return 0;
		}
		return PMath.NumericalConvert.ToInt32(value_);
	}
	public long getInt64(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return 0L;
		}
		return PMath.NumericalConvert.ToInt64(value_);
	}
	public byte getByte(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return 0;
		}
		return PMath.NumericalConvert.ToByte(value_);
	}
	public ushort getUInt16(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return 0;
		}
		return PMath.NumericalConvert.ToUInt16(value_);
	}
	public uint getUInt32(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return 0U;
		}
		return PMath.NumericalConvert.ToUInt32(value_);
	}
	public ulong getUInt64(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return 0UL;
		}
		return PMath.NumericalConvert.ToUInt64(value_);
	}
	public float getSingle(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return 0.0f;
		}
		return PMath.NumericalConvert.ToSingle(value_);
	}
	public double getDouble(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return 0.0;
		}
		return PMath.NumericalConvert.ToDouble(value_);
	}
	public bool getBool(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return false;
		}
		// This is a direct cast, so the stored value must already be a bool; numbers are not
		// converted here.
		return (bool)value_;
	}
	public string getString(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return string.Empty;
		}
		// Missing data gives string.Empty, not null; a present value must already be a string.
		return (string)value_;
	}
	
	// リスト形式.
	public ParameterTable.IArray<sbyte> getSByteArray(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		// List getters expect the column to hold a List<object>. Each element goes through the
		// same conversion as the matching single-value getter and is wrapped in
		// ParameterTable.CSharpArray. A missing column returns null rather than an empty array.
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<sbyte>(list.Select<object, sbyte>(PMath.NumericalConvert.ToSByte));
	}
	public ParameterTable.IArray<short> getInt16Array(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<short>(list.Select<object, short>(PMath.NumericalConvert.ToInt16));
	}
	public ParameterTable.IArray<int> getInt32Array(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<int>(list.Select<object, int>(PMath.NumericalConvert.ToInt32));
	}
	public ParameterTable.IArray<long> getInt64Array(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<long>(list.Select<object, long>(PMath.NumericalConvert.ToInt64));
	}
	public ParameterTable.IArray<byte> getByteArray(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<byte>(list.Select<object, byte>(PMath.NumericalConvert.ToByte));
	}
	public ParameterTable.IArray<ushort> getUInt16Array(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<ushort>(list.Select<object, ushort>(PMath.NumericalConvert.ToUInt16));
	}
	public ParameterTable.IArray<uint> getUInt32Array(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<uint>(list.Select<object, uint>(PMath.NumericalConvert.ToUInt32));
	}
	public ParameterTable.IArray<ulong> getUInt64Array(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<ulong>(list.Select<object, ulong>(PMath.NumericalConvert.ToUInt64));
	}
	public ParameterTable.IArray<float> getSingleArray(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<float>(list.Select<object, float>(PMath.NumericalConvert.ToSingle));
	}
	public ParameterTable.IArray<double> getDoubleArray(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<double>(list.Select<object, double>(PMath.NumericalConvert.ToDouble));
	}
	public ParameterTable.IArray<bool> getBoolArray(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		// Elements are cast, not converted, so each one must already be a bool.
		return new ParameterTable.CSharpArray<bool>(list.Select<object, bool>(i => (bool)i));
	}
	public ParameterTable.IArray<string> getStringArray(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		// Each element must already be a string.
		return new ParameterTable.CSharpArray<string>(list.Select<object, string>(i => (string)i));
	}

	// 特殊.
	public DateTimeOffset getDateTime(string key, string column)
	{
		object value_ = getData(key, column);
		if(value_ == null)
		{
			// Missing data yields the default DateTimeOffset; otherwise the stored string is
			// parsed by TableExType.stringToDateTime.
			return new DateTimeOffset();
		}
		return TableExType.stringToDateTime((string)value_);
	}
	
	#endregion

	#region [Index]
	// ストリング形式.
	public sbyte getSByte(uint keyHash, string column)
	{
		// The hash overloads mirror the string-key getters above: the row is located through
		// get(uint), and the defaults for missing data are the same.
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return 0;
		}
		return PMath.NumericalConvert.ToSByte(value_);
	}
	public short getInt16(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return 0;
		}
		return PMath.NumericalConvert.ToInt16(value_);
	}
	public int getInt32(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return 0;
		}
		return PMath.NumericalConvert.ToInt32(value_);
	}
	public long getInt64(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return 0L;
		}
		return PMath.NumericalConvert.ToInt64(value_);
	}
	public byte getByte(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return 0;
		}
		return PMath.NumericalConvert.ToByte(value_);
	}
	public ushort getUInt16(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return 0;
		}
		return PMath.NumericalConvert.ToUInt16(value_);
	}
	public uint getUInt32(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return 0U;
		}
		return PMath.NumericalConvert.ToUInt32(value_);
	}
	public ulong getUInt64(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return 0UL;
		}
		return PMath.NumericalConvert.ToUInt64(value_);
	}
	public float getSingle(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return 0.0f;
		}
		return PMath.NumericalConvert.ToSingle(value_);
	}
	public double getDouble(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return 0.0;
		}
		return PMath.NumericalConvert.ToDouble(value_);
	}
	public bool getBool(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return false;
		}
		return (bool)value_;
	}
	public string getString(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return string.Empty;
		}
		return (string)value_;
	}
	
	// リスト形式.
	public ParameterTable.IArray<sbyte> getSByteArray(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<sbyte>(list.Select<object, sbyte>(PMath.NumericalConvert.ToSByte));
	}
	public ParameterTable.IArray<short> getInt16Array(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<short>(list.Select<object, short>(PMath.NumericalConvert.ToInt16));
	}
	public ParameterTable.IArray<int> getInt32Array(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<int>(list.Select<object, int>(PMath.NumericalConvert.ToInt32));
	}
	public ParameterTable.IArray<long> getInt64Array(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<long>(list.Select<object, long>(PMath.NumericalConvert.ToInt64));
	}
	public ParameterTable.IArray<byte> getByteArray(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<byte>(list.Select<object, byte>(PMath.NumericalConvert.ToByte));
	}
	public ParameterTable.IArray<ushort> getUInt16Array(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<ushort>(list.Select<object, ushort>(PMath.NumericalConvert.ToUInt16));
	}
	public ParameterTable.IArray<uint> getUInt32Array(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<uint>(list.Select<object, uint>(PMath.NumericalConvert.ToUInt32));
	}
	public ParameterTable.IArray<ulong> getUInt64Array(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<ulong>(list.Select<object, ulong>(PMath.NumericalConvert.ToUInt64));
	}
	public ParameterTable.IArray<float> getSingleArray(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<float>(list.Select<object, float>(PMath.NumericalConvert.ToSingle));
	}
	public ParameterTable.IArray<double> getDoubleArray(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<double>(list.Select<object, double>(PMath.NumericalConvert.ToDouble));
	}
	public ParameterTable.IArray<bool> getBoolArray(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<bool>(list.Select<object, bool>(i => (bool)i));
	}
	public ParameterTable.IArray<string> getStringArray(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return null;
		}
		List<object> list = (List<object>)value_;
		return new ParameterTable.CSharpArray<string>(list.Select<object, string>(i => (string)i));
	}

	// 特殊.
	public DateTimeOffset getDateTime(uint keyHash, string column)
	{
		object value_ = getData(keyHash, column);
		if(value_ == null)
		{
			return new DateTimeOffset();
		}
		// Same parsing and default as the string-key overload.
		return TableExType.stringToDateTime((string)value_);
	}

	#endregion

	#endregion
	#region [Private]
	/// <summary>
	/// Shared lookup for the string-key getters: the row comes from get, then the column from
	/// TryGetValue.
	/// </summary>
	object getData(string key, string column)
	{
		// キーから指定したカラムを取得する.
		var colums = get (key);
		if(colums == null)
		{
			return null;
		}
		// キーから値を見つける
		object value_ = null;
		// On a miss, TryGetValue sets value_ to null, so callers cannot tell a missing column from
		// a stored null.
		if(!colums.TryGetValue(column, out value_))
		{
		}
		return value_;
	}

	/// <summary>
	/// Same lookup as above, with the row found by hash.
	/// </summary>
	object getData(uint keyHash, string column)
	{
		// キーから指定したカラムを取得する.
		var colums = get(keyHash);
		if(colums == null)
		{
			return null;
		}
		// キーから値を見つける
		object value_ = null;
		if(!colums.TryGetValue(column, out value_))
		{
		}
		return value_;
	}

	#endregion
}
