using System;
using System.Collections.Generic;

/// <summary>
/// Base of the table accessors: maps the CRC32 hash of each row key back to the key, so rows can be
/// looked up by hash.
/// </summary>
public class TableHashMap : IDisposable
{
	Dictionary<uint, string> hash2Key_;
	uint[] hashKeys_;

	~TableHashMap()
	{
		Dispose(false);
	}

	/// <summary>
	/// Hashes of every key, in the order resetHash2KeyMap received them.
	/// </summary>
	public uint[] HashKeys
	{
		get { return hashKeys_ ?? new uint[0]; }
	}

	/// <summary>
	/// An unknown hash gives null.
	/// </summary>
	public string getKeyFromHash(uint keyHash)
	{
		string key;
		if (hash2Key_ != null && hash2Key_.TryGetValue(keyHash, out key))
		{
			return key;
		}
		return null;
	}

	/// <summary>
	/// The hash a key is looked up by (its CRC32), whether or not the table holds it.
	/// </summary>
	public uint getHashFromKey(string key)
	{
		return PMath.CRC32.compute(key, uint.MaxValue);
	}

	protected void resetHash2KeyMap(string[] keys)
	{
		hash2Key_ = new Dictionary<uint, string>(keys.Length);
		hashKeys_ = new uint[keys.Length];
		for (int i = 0; i < keys.Length; ++i)
		{
			hashKeys_[i] = PMath.CRC32.compute(keys[i], uint.MaxValue);
			hash2Key_[hashKeys_[i]] = keys[i];
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			hash2Key_ = null;
			hashKeys_ = null;
		}
	}
}
