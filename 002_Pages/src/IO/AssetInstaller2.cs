/*
 * Downloads a gzip-compressed JSON asset list, compares it with an older list and with files
 * already on disk or in the Unity cache, and hands the entries that need installing to a callback.
 * install then downloads those entries in batches and publishes progress from 0 to 1 through both
 * ProgressValue and progress_g. Each entry is a dictionary whose "hash", "size" and "ver" values
 * are read through getValue. getNotInstalledFiles and install both call stop first, and stop
 * disposes the one shared subscription, downloadSubject_g, so starting either one cancels whatever
 * pipeline was running. Failures are recorded in LastError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BestHTTP;
using Diagnostics;
using Ionic.Zlib;
using MiniJSON;
using UniRx;
using UnityEngine;

namespace IO
{
	public static class AssetInstaller2
	{
		// 外部から観察できるように晒しておく
		public static ReactiveProperty<float>  ProgressValue { get; } = new ReactiveProperty<float>();
		/// <summary>
		/// Every writer in this class sets progress_g and ProgressValue together, so this getter
		/// and the reactive property report the same value.
		/// </summary>
		public static float                    Progress      { get { return progress_g; } }

		/// <summary>
		/// Set by downloadAsset from the loader's status while a file is loading; install resets it
		/// to an empty string.
		/// </summary>
		public static string                   Url           { get; private set; }
		public static string                   LastError     { get; private set; }

		/// <summary>
		/// Disposing the subscription cancels the CancellationToken given to the running coroutine,
		/// which then stops at its next cancellation check. When nothing is running, only the
		/// progress is reset to 0.
		/// </summary>
		public static void stop()
		{
			if (downloadSubject_g != null)
			{
				downloadSubject_g.Dispose();
				downloadSubject_g = null;
			}
			ProgressValue.Value = progress_g = 0.0f;
		}

		public static void install(Dictionary<string, object> fileList, Action callback)
		{
			stop();
			Url = string.Empty;

			// With an empty list the callback runs synchronously before progress is set to 1, so a
			// callback that reads Progress still sees 0.
			if (fileList.Count == 0)
			{
				if (callback != null)
				{
					callback();
				}
				ProgressValue.Value =  progress_g =  1.0f;
				return;
			}

			ProgressValue.Value = progress_g = 0.0f;

			// インストールするために失敗した情報をクリアする
			LastError = null;

			var pipe = Observable.FromCoroutine<Unit>((cancel) => downloadFiles2(cancel, fileList, callback));
			// On error the callback still runs, so a caller tells failure from success only by
			// checking LastError. Completion just clears the handle.
			downloadSubject_g = pipe.Subscribe(Observer.Create<Unit>(_ => { }, e => { LastError = e.Message; downloadSubject_g = null; callback?.Invoke(); }, () => { downloadSubject_g = null; }));
		}

		/// <summary>
		/// Clearing FileListJSON makes the next comparison treat every file as new. Only files
		/// directly under persistentDataPath are deleted, and any IO exception silently ends the
		/// loop.
		/// </summary>
		public static void uninstall()
		{
			// アセットリストのクリア
			Configs.FileListJSON = string.Empty;

			// persistentDataPath直下の全てのファイルを削除
			Caching.CleanCache();
			try
			{
				var path  = Application.persistentDataPath;
				var files = Directory.GetFiles(path, "*", SearchOption.TopDirectoryOnly);
				foreach (var i in files)
				{
					if (!string.IsNullOrEmpty(i) && File.Exists(i))
					{
						File.Delete(i);
					}
				}
			}
			catch (Exception)
			{
			}
		}


		public static long getInstallFileSizes(Dictionary<string, object> newFileList)
		{
			try
			{
				// Entries with no "size", or one that is not a long, add 0. A value that is not a
				// dictionary throws InvalidCastException, which is caught, so the result is 0 just
				// as for an empty list.
				return newFileList.Select(i => getValue<long>((Dictionary<string, object>)i.Value, "size")).Sum();
			}
			catch (Exception)
			{
				// do nothing and return invalid value.
			}
			return 0;
		}

		public static void getNotInstalledFiles(string url, string oldJSON, Loader.DownLoadStatus status, Action<Dictionary<string, object>, string> callback)
		{
			stop();

			if (string.IsNullOrEmpty(url))
			{
				// Returns without ever calling the callback; the error is reported through
				// Error.stop instead.
				Error.stop("url is empty");
				return;
			}

			// まず初期化する
			ProgressValue.Value = progress_g = 0.0f;

			// ゲームが内包するファイルリストをダウンロードする
			var pipe = Observable.FromCoroutine<Unit>((cancel) => downloadList(cancel, url, oldJSON, status, callback));
			// Unlike install, an error here goes to Error.stop and the callback is not invoked.
			downloadSubject_g = pipe.Subscribe(Observer.Create<Unit>(_ => { }, e => { LastError = e.Message; downloadSubject_g = null; Error.stop(e.Message); }, () => { downloadSubject_g = null; }));
		}

		private static T getValue<T>(Dictionary<string, object> table, string key) where T : struct
		{
			object value;
			// The `is T` test needs the exact boxed type, so a number stored as a different
			// numeric type, such as double, yields default(T), which is 0.
			if (table.TryGetValue(key, out value) && value is T)
			{
				return (T)value;
			}

			return default(T);
		}

		// 指定したURLからダウンロードされたバッファをJSONに変換する.
		static string convertAssetListJSON(object buf)
		{
			// A string is returned as it is. A byte array is gunzipped only when its first bytes
			// match the gzip header 0x1f 0x8b. Any other input gives an empty string.
			if (buf == null)
			{
				return string.Empty;
			}

			if (buf is string)
			{
				return (string)buf;
			}

			if (!(buf is byte[]))
			{
				return string.Empty;
			}

			var bytes = (byte[])buf;
			if (bytes[0] == 0x1f || bytes[1] == 0x8b)
			{
				return GZipStream.UncompressString(bytes);
			}

			return string.Empty;
		}

		private static IEnumerator downloadList(
			CancellationToken cancel,
			string url, string oldListJSON,
			Loader.DownLoadStatus status,
			Action<Dictionary<string, object>, string> callback
		)
		{
			// newListをパースする
			var newListJSON = string.Empty;
			Dictionary<string, object> newList = null;
			// The pipeline downloads the bytes, gunzips them on a worker thread, keeps the JSON
			// text and then parses it, also off the main thread. newList stays null if the JSON is
			// not an object.
			yield return AsyncAssetLoader.downloadBinaryAssetAsync(url, status, true).SelectMany(r => asyncRequest(() => Ionic.Zlib.GZipStream.UncompressString(r))).Do(r =>
			{ newListJSON = r; }).SelectMany(r => asyncRequest(() => Json.Deserialize(r) as Dictionary<string, object>)).StartAsCoroutine(r =>
			{ newList = r; }, cancel);

			// oldListJSONが指定されていたらパースしてoldListを作る
			Dictionary<string, object> oldList = null;
			if (!string.IsNullOrEmpty(oldListJSON))
			{
				// The old list is parsed only when JSON for it was passed in; otherwise oldList
				// stays null and the comparison below returns the whole new list.
				yield return asyncRequest(() => Json.Deserialize(oldListJSON) as Dictionary<string, object>).StartAsCoroutine(r => oldList = r, cancel);
			}

			// Cancellation is checked only after both waits have finished.
			if (cancel.IsCancellationRequested)
			{
				yield break;
			}

			// oldListからnewListに含まれるファイルのリストをつくる

			var notInstalledFiles = getNotInstalledFiles(oldList, newList);
			// Besides the diff, the callback receives the unparsed JSON text of the new list.
			if (callback != null)
			{
				callback(notInstalledFiles, newListJSON);
			}
		}

		/// <summary>
		/// Downloads files one at a time. Each file accounts for 1/Count of the total; with 4
		/// files, a file at 0.5 progress after one finished file gives 0.25 + 0.5/4 = 0.375.
		/// </summary>
		private static IEnumerator downloadFiles(CancellationToken cancel, Dictionary<string, object> fileList, Action callback)
		{
			if (cancel.IsCancellationRequested)
			{
				yield break;
			}

			// Waits frame by frame until Unity's cache system is ready.
			while (!Caching.ready)
			{
				yield return null;
				if (cancel.IsCancellationRequested)
				{
					yield break;
				}
			}

			// キャッシュサイズを調整する
			resizeCacheDiskSpace(fileList);

			var isCacheDownLoad = Configs.IsCacheDownLoad;
			Configs.IsCacheDownLoad = true; // キャッシュからのダウンロードも行うように設定

			ProgressValue.Value = progress_g = 0.0f;

			var count = 0;
			// File.Openが繰り返し失敗するので、バッファサイズを縮めてリトライを減らす
			DownLoader.BufferSize = (1024 * 1024) * 3u / 2;

			foreach (var i in fileList)
			{
				var key     = i.Key.ToString();
				var realUrl = getRealURL(key, null);
				var e       = downloadAsset(realUrl, i.Value as Dictionary<string, object>);
				var digitV  = Progress;
				while (e.MoveNext())
				{
					ProgressValue.Value = progress_g = digitV + ((float)e.Current / (float)fileList.Count);
					yield return null;
					if (cancel.IsCancellationRequested)
					{
						yield break;
					}
				}

				// After a file finishes, its full share is added so that rounding in the per-frame
				// values does not build up.
				ProgressValue.Value = progress_g = digitV + (1.0f / fileList.Count);

				// 定期的にGCして無駄にフリーズしないようにする
				if (++count % 100 == 0)
				{
					yield return RegularGarbageCollector.unloadResources().StartAsCoroutine();
				}
			}

			// CacheDownLoadの設定を元に戻す
			Configs.IsCacheDownLoad = isCacheDownLoad;

			// AssetBundleの解放
			var loader = ServiceLocator<Loader>.Instance;
			if (null != loader)
			{
				// Releases everything loaded under this class's name, which is the owner name
				// downloadAsset passes to loader.load.
				loader.unload(typeof(AssetInstaller2).Name);
				var isFinish = false;
				RegularGarbageCollector.unloadResources(() => isFinish = true);
				while (!isFinish)
				{
					yield return null;
					if (cancel.IsCancellationRequested)
					{
						yield break;
					}
				}
			}

			DownLoader.BufferSize = 1024 * 512;
			ProgressValue.Value = progress_g = 1.0f;

			if (callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// Creates one status per URL and merges the load streams with the status update streams.
		/// Every event emits the mean progress; for example, with 4 statuses at 1, 0.5, 0 and 0 it
		/// emits 0.375.
		/// </summary>
		static IObservable<float> downloadFileAsObservable(List<string> urlList)
		{
			var statusList      = urlList.Select(_ => new Loader.DownLoadStatus()).ToList();
			var eventStrmList   = statusList.Select(i => i.OnUpdateAsObservable().Select(_ => Unit.Default)).ToList();
			var loadStrmList    = urlList.Select((n, i) => AsyncAssetLoader.installAssetAsync(n, statusList[i]).Select(_ => Unit.Default)).ToList();
			loadStrmList.AddRange(eventStrmList);
			return Observable
				.Create<float>(obs => Observable.Merge(loadStrmList).Select(_ => statusList.Select(i => i.Progress).Sum() / statusList.Count).Subscribe(obs));
		}

		/// <summary>
		/// Downloads in batches of 100 URLs, releasing resources between batches. The buffer size
		/// and the cache flag are changed for the run and restored at the end or on cancellation.
		/// </summary>
		private static IEnumerator downloadFiles2(CancellationToken cancel, Dictionary<string, object> fileList, Action callback)
		{
			if (cancel.IsCancellationRequested)
			{
				yield break;
			}

			var isCacheDownLoad = Configs.IsCacheDownLoad;
			Configs.IsCacheDownLoad = true; // キャッシュからのダウンロードも行うように設定
			ProgressValue.Value = progress_g = 0.0f;
			var count = 0;
			// File.Openが繰り返し失敗するので、バッファサイズを縮めてリトライを減らす
			var lastBufferSize = DownLoader.BufferSize;
			DownLoader.BufferSize = (1024 * 1024);
			var names             = new List<string>();
			var loadStatusList    = new List<Loader.DownLoadStatus>();
			var LastProgress      = 0.0f;
			foreach (var i in fileList)
			{
				names.Add(getRealURL(i.Key.ToString(), i.Value as Dictionary<string, object>));
				if (names.Count < 100)
					continue;

				LastProgress = Progress;
				// With 250 files, a batch of 100 gives rate 2.5, so a full batch adds 1/2.5 = 0.4
				// to the progress saved before the batch.
				var rate = Math.Max((double)fileList.Count / (double)names.Count, double.MinValue);
				yield return downloadFileAsObservable(names).Select(p => LastProgress + (float)(p / rate)).Do(p => ProgressValue.Value = progress_g = p).StartAsCoroutine(cancel);

				count += names.Count;

				names.Clear();

				// AssetBundleの解放
				yield return RegularGarbageCollector.unloadResources().StartAsCoroutine(cancel);

				if (cancel.IsCancellationRequested)
				{
					// Restores the saved settings before leaving on cancellation.
					DownLoader.BufferSize   = lastBufferSize;
					Configs.IsCacheDownLoad = isCacheDownLoad;
					yield break;
				}
			}
			// fileListが100で割り切れなかったとき用
			{
				// The final batch holds whatever is left after the full batches; for example, with
				// 250 files, 50 remain, so rate 5 and the batch adds 0.2.
				var rate = Math.Max((double)fileList.Count / (double)names.Count, double.MinValue);
				LastProgress = Progress;
				// The 1.0 from the resource unload is appended after Do, so it is never written to
				// progress; progress is set to 1 explicitly below.
				yield return downloadFileAsObservable(names).Select(i => LastProgress + (float)(i / rate))
				                                            .Do(i => ProgressValue.Value = progress_g = i)
				                                            .Concat(RegularGarbageCollector.unloadResources().Select(_ => 1.0f))
				                                            .StartAsCoroutine(cancel)
				                                            ;
			}

			// バッファサイズを元に戻す
			DownLoader.BufferSize = lastBufferSize;
			// CacheDownLoadの設定を元に戻す
			Configs.IsCacheDownLoad    = isCacheDownLoad;
			ProgressValue.Value = progress_g = 1.0f;
			callback?.Invoke();
		}

		/// <summary>
		/// Yields the load progress of one file as floats, one per frame. The completion callback
		/// unloads the bundle together with its loaded objects, so none stays in memory.
		/// </summary>
		private static IEnumerator downloadAsset(string name, Dictionary<string, object> fileInfo)
		{
			var loader   = ServiceLocator<Loader>.Instance;
			var fileHash = getValue<long>(fileInfo, "hash");

			var status   = new Loader.DownLoadStatus();
			var isFinish = false;
			var handle = loader.load(      typeof(AssetInstaller2).Name, string.Empty, name, 1,
				true, false, false, false, (assetName, assetBundle) =>
				{
					(assetBundle as AssetBundle)?.Unload(true);
					isFinish = true;
				}, status);

			// A zero handle is treated as finished at once: 1.0 is yielded and the method ends.
			if (handle == 0ul)
			{
				yield return 1.0f;
				yield break;
			}

			while (!isFinish)
			{
				if (status.url != null)
				{
					Url = status.url;
				}

				if (!string.IsNullOrEmpty(status.error))
				{
					LastError = status.error;
				}
				// The loader's url and error are copied into Url and LastError on every frame
				// before progress is yielded.
				yield return status.Progress;
			}
		}

		/// <summary>
		/// localVer is taken from the "var" entry only when the hash is 0 or missing. With a null
		/// info it stays 0. The base URL depends on whether FileDataBase already holds the path.
		/// </summary>
		private static string getRealURL(string assetPath, Dictionary<string, object> info)
		{
			int localVer = 0;
			if (info != null && getValue<long>(info, "hash") == 0)
			{
				localVer = (int)getValue<long>(info, "var");
			}
			var fileDataBase = Singleton<FileDataBase>.Instance;
			var url = Loader.getBaseUrl(assetPath, Configs.LoadTarget.Server, fileDataBase.isExist(assetPath), false, localVer);
			return url + assetPath;
		}

		static void resizeCacheDiskSpace(Dictionary<string, object> newFileList)
		{
		}

		/// <summary>
		/// After the first call the parsed list is kept in oldFileList_g, so later changes to
		/// FileListJSON are not read again. Invalid JSON leaves the field null.
		/// </summary>
		private static Dictionary<string, object> getOldFileList()
		{
			if (oldFileList_g != null)
			{
				return oldFileList_g;
			}

			var oldListJSON = Configs.FileListJSON;
			if (string.Empty == oldListJSON)
			{
				oldFileList_g = new Dictionary<string, object>();
				return oldFileList_g;
			}

			oldFileList_g = Json.Deserialize(oldListJSON) as Dictionary<string, object>;
			return oldFileList_g;
		}

		/// <summary>
		/// An entry is kept when its key is new, when hash, size or ver differ, when the
		/// streaming-assets file or the output file is missing, or when the output file is 1 byte
		/// or smaller.
		/// </summary>
		private static Dictionary<string, object> getNotInstalledFiles(Dictionary<string, object> oldFileList, Dictionary<string, object> newFileList)
		{
			if (oldFileList == null)
			{
				return newFileList;
			}

			var res = new Dictionary<string, object>();
			foreach (var i in newFileList)
			{
				var key = i.Key;
				if (!oldFileList.ContainsKey(key))
				{
					// 新規
					res.Add(i.Key, i.Value);
					continue;
				}

				var realURL     = getRealURL(key, i.Value as Dictionary<string, object>);
				var newFileInfo = i.Value as Dictionary<string, object>;
				var oldFileInfo = oldFileList[key] as Dictionary<string, object>;
				var newFileHash = getValue<long>(newFileInfo, "hash");
				var oldFileHash = getValue<long>(oldFileInfo, "hash");
				var newFileSize = getValue<long>(newFileInfo, "size");
				var oldFileSize = getValue<long>(oldFileInfo, "size");
				var newFileVer  = getValue<long>(newFileInfo, "ver");
				var oldFileVer  = getValue<long>(oldFileInfo, "ver");

				if (newFileHash != oldFileHash || newFileSize != oldFileSize || newFileVer != oldFileVer)
				{
					// 差分がある
					res.Add(i.Key, i.Value);
					continue;
				}

				// 基本ファイルをチェックする
				{
					var filePath = DownLoader.getOutputStreamingAssetsPath(realURL);
					var file     = new FileInfo(filePath);
					if (!file.Exists)
					{
						// インストールされていない
						res.Add(i.Key, i.Value);
						continue;
					}
				}

				// アップデート分を含んだファイルをチェックする
				{
					var filePath = DownLoader.getOutputPath(realURL);
					var file     = new FileInfo(filePath);
					if (!file.Exists)
					{
						// インストールされていない
						res.Add(i.Key, i.Value);
						continue;
					}

					// A file of 0 or 1 bytes counts as not installed and is deleted. A failed
					// delete is ignored, and the entry is still kept.
					if (file.Length <= 1)
					{
						// インストールされていない
						res.Add(i.Key, i.Value);
						try
						{
							File.Delete(filePath);
						}
						catch (Exception)
						{
						}
						continue;
					}
				}
			}

			return res;
		}

		/// <summary>
		/// With no stored list, only keys containing Configs.Language are returned. Otherwise,
		/// files present in FileDataBase (when local-host download is on), keys without the
		/// language and URLs not starting with "http" are skipped. The rest are kept when they are
		/// new, differ from the old entry, or are missing from the cache at version 1.
		/// </summary>
		private static Dictionary<string, object> getNotInstalledFiles(Dictionary<string, object> newFileList)
		{
			// インストール済みのファイルリストを取得する
			var oldListJSON = Configs.FileListJSON;
			var res         = new Dictionary<string, object>();
			if (string.IsNullOrEmpty(oldListJSON))
			{
				foreach (var i in newFileList)
				{
					var key = i.Key.ToString();
					if (0 <= key.IndexOf(Configs.Language))
					{
						res.Add(i.Key, i.Value);
					}
				}
				return res;
			}
			else
			{
				var fileDataBase = Singleton<FileDataBase>.Instance;
				var oldFileList  = getOldFileList();
				foreach (var i in newFileList)
				{
					var key = i.Key.ToString();
					// StreamingAssets以下に存在していた時
					if (Configs.IsLocalHostDownload && fileDataBase.isExist(key))
					{
						continue;
					}

					// リスト内に含まれていなかったときはスルー
					if (0 > key.IndexOf(Configs.Language))
					{
						continue;
					}

					var url = getRealURL(key, i.Value as Dictionary<string, object>);
					if (!url.StartsWith("http"))
					{
						continue;
					}

					if (!oldFileList.ContainsKey(i.Key))
					{
						// 新規に追加されたファイル
						res.Add(i.Key, i.Value);
						continue;
					}
					else
					{
						var newFileInfo = i.Value as Dictionary<string, object>;
						var oldFileInfo = oldFileList[key] as Dictionary<string, object>;
						var newFileHash = getValue<long>(newFileInfo, "hash");
						var oldFileHash = getValue<long>(oldFileInfo, "hash");
						var newFileSize = getValue<long>(newFileInfo, "size");
						var oldFileSize = getValue<long>(oldFileInfo, "size");
						var newFileVer  = getValue<long>(newFileInfo, "ver");
						var oldFileVer  = getValue<long>(oldFileInfo, "ver");

						if (newFileHash != oldFileHash || newFileSize != oldFileSize || newFileVer != oldFileVer)
						{
							// 差分がある
							res.Add(i.Key, i.Value);
							continue;
						}

						if (!Caching.IsVersionCached(url, 1))
						{
							// Cacheに無い
							res.Add(i.Key, i.Value);
							continue;
						}

						// An entry for which MarkAsUsed returns false is also treated as not in
						// the cache.
						if (!Caching.MarkAsUsed(url, 1))
						{
							// Cacheに無い
							res.Add(i.Key, i.Value);
							continue;
						}
					}
				}

				return res;
			}
		}

		/// <summary>
		/// Lazily filled cache of the parsed FileListJSON; see getOldFileList.
		/// </summary>
		static Dictionary<string, object> oldFileList_g  = null;

		/// <summary>
		/// The subscription of the one running pipeline; null when idle.
		/// </summary>
		static IDisposable downloadSubject_g = null;

		/// <summary>
		/// Backing value for Progress, always written together with ProgressValue.
		/// </summary>
		static float progress_g     = 0.0f;

		// 汎用メソッド
		static IObservable<T> asyncRequest<T>(Func<T> f)
		{
			// Runs f on a thread-pool thread and forwards its result, error and completion. f runs
			// again on every new subscription.
			return Observable.Create<T>(obs => Observable.Start(() => obs.OnNext(f()))
				.Subscribe(_ => { }, e => obs.OnError(e), () => obs.OnCompleted()));
		}

	}
}
