using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using IO;
using MiniJSON;

/// <summary>
/// install シーン: アセットを入れてから game シーンへ.
/// </summary>
public class Install : MonoBehaviour
{
	public enum InstallType
	{
		/// <summary>アプリが内包するアセット (InternalFileListJSON) を入れる</summary>
		Internal,
	}

	const string nextSceneName_g = "game";
	const string listName_g = "localAssets.json";

	static InstallType installType_g = InstallType.Internal;

	public static void setInstallType(InstallType type)
	{
		installType_g = type;
	}

	/// <summary>
	/// 入れたアセットを全て消す（キャッシュクリア）.
	/// </summary>
	public static IObservable<Unit> uninstallAsync()
	{
		return Observable.Start(() => AssetInstaller2.uninstall()).ObserveOnMainThread();
	}

	IEnumerator Start()
	{
		// The list of the app's own assets comes from the asset host, gzipped, under the name it is kept by.
		var listUrl = Loader.getBaseUrl(listName_g, Configs.LoadTarget.Server, true, false) + listName_g;
		yield return AsyncAssetLoader.downloadBinaryAssetAsync(listUrl).First().StartAsCoroutine(r => Configs.InternalFileListJSON = Ionic.Zlib.GZipStream.UncompressString(r));
		var newList = Json.Deserialize(Configs.InternalFileListJSON ?? string.Empty) as Dictionary<string, object>
			?? new Dictionary<string, object>();
		var oldList = Json.Deserialize(Configs.FileListJSON ?? string.Empty) as Dictionary<string, object>
			?? new Dictionary<string, object>();
		var files = new Dictionary<string, object>();
		// A name of the old list whose file is gone (where DownLoader.getOutputPath puts it; a cache clear deletes the files, not the list) is installed again.
		foreach (var i in newList)
		{
			if (!oldList.ContainsKey(i.Key) || !System.IO.File.Exists(Configs.PersistentDataPath + "/" + System.IO.Path.GetFileName(i.Key)))
			{
				files.Add(i.Key, i.Value);
			}
		}

		var isFinish = false;
		AssetInstaller2.install(files, () => isFinish = true);
		while (!isFinish)
		{
			yield return null;
		}
		Configs.FileListJSON = Configs.InternalFileListJSON;

		SceneChanger.process(nextSceneName_g, 0.5f);
	}
}
