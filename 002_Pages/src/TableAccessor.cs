using System.Collections.Generic;
using System.IO;
using UniRx;
using UnityEngine;

/// <summary>
/// Holds the master-data files the table accessors read. A file is read once and kept until unload:
/// downloaded files from the persistent data folder (where IO.DownLoader writes them), built-in ones
/// from Resources as a TextAsset. The bytes are MessagePack made by JsonTablePacker.
/// </summary>
public sealed partial class TableAccessor
{
	static TableAccessor instance_g;

	readonly JsonTablePacker packer_ = new JsonTablePacker();
	readonly Dictionary<string, object> cache_ = new Dictionary<string, object>();

	public static TableAccessor Instance
	{
		get { return instance_g ?? (instance_g = new TableAccessor()); }
	}

	public static bool Valid
	{
		get { return instance_g != null; }
	}

	/// <summary>
	/// JSON view of a downloaded file (maps as Dictionary&lt;string, object&gt;); null when it is absent.
	/// </summary>
	public Dictionary<string, object> get(string fileName)
	{
		return load(fileName, false, false) as Dictionary<string, object>;
	}

	public Dictionary<string, object> getResources(string fileName)
	{
		return load(fileName, true, false) as Dictionary<string, object>;
	}

	// The file is read when the stream is subscribed.
	public UniRx.IObservable<Dictionary<string, object>> getAsync(string fileName)
	{
		return Observable.Defer(() => Observable.Return(get(fileName)));
	}

	public UniRx.IObservable<Dictionary<string, object>> getResourcesAsync(string fileName)
	{
		return Observable.Defer(() => Observable.Return(getResources(fileName)));
	}

	/// <summary>
	/// Table view of a file (maps as ParameterTable.Map); null when it is absent.
	/// </summary>
	public ParameterTable.Map getMap(string fileName, bool isResources)
	{
		return load(fileName, isResources, true) as ParameterTable.Map;
	}

	public void unload(string fileName)
	{
		var prefixes = new[] { "r:", "f:" };
		foreach (var p in prefixes)
		{
			cache_.Remove(p + fileName);
			cache_.Remove(p + fileName + "#table");
		}
	}

	public static string getFilePath(string fileName)
	{
		return Application.persistentDataPath + "/" + fileName;
	}

	object load(string fileName, bool isResources, bool asTable)
	{
		var cacheKey = (isResources ? "r:" : "f:") + fileName + (asTable ? "#table" : string.Empty);
		object data;
		if (cache_.TryGetValue(cacheKey, out data))
		{
			return data;
		}

		var bytes = isResources ? readResources(fileName) : readFile(fileName);
		if (bytes == null || bytes.Length == 0)
		{
			return null;
		}
		data = asTable ? packer_.UnpackTable(bytes) : packer_.UnpackHashtable(bytes);
		cache_[cacheKey] = data;
		return data;
	}

	static byte[] readFile(string fileName)
	{
		var path = getFilePath(fileName);
		return File.Exists(path) ? File.ReadAllBytes(path) : null;
	}

	static byte[] readResources(string fileName)
	{
		var dir = Path.GetDirectoryName(fileName);
		var name = Path.GetFileNameWithoutExtension(fileName);
		var asset = Resources.Load<TextAsset>(string.IsNullOrEmpty(dir) ? name : dir + "/" + name);
		return asset == null ? null : asset.bytes;
	}
}
