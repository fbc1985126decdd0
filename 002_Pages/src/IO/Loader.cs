/*
 * Queues asset and file download requests, merges requests that share a group and file name, and
 * runs them as coroutines under concurrency limits. The short load overload resolves a base URL
 * from Configs, checks the memory cache and any pending or running request for the same key, and
 * otherwise enqueues a LoadQueue that holds every caller's callback and status. LateUpdate starts
 * up to externalLoadLimit_g minus externalLoadCount entries each frame and records them in
 * loadingTable_. process builds the real URL, drives sendRequest2 with retries, waits for a slot
 * under internalLoadLimit_g, registers asset bundles with AssetCache and then calls every
 * callback. Handles pack the request key in the upper 32 bits and a callback id in the lower 32,
 * which cancelRequest uses to remove one caller.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniRx;
using PMath;
using static Extensions;


namespace IO
{
	public sealed class Loader : MonoBehaviour
	{
		private static readonly Exception defaultDownloadCancel_g = new Exception("download cancel");

		#region フィールド
		public const int ASSET_DOWNLOAD_FIX_VERSION = 1;

		/// <summary>
		/// Limit pairs chosen by the LoadingPriority setter: the EXTERNAL value caps how many
		/// process runs LateUpdate keeps in the download phase, and the INTERNAL value caps how
		/// many may be in the post-download phase (cache registration and callbacks) at once.
		/// </summary>
		public const int EXTERNAL_LOAD_LIMIT_HIGH = 4;
		public const int INTERNAL_LOAD_LIMIT_HIGH = 6;
		public const int EXTERNAL_LOAD_LIMIT_MID = 4;
		public const int INTERNAL_LOAD_LIMIT_MID = 5;
		public const int EXTERNAL_LOAD_LIMIT_LOW = 2;
		public const int INTERNAL_LOAD_LIMIT_LOW = 4;

		/// <summary>
		/// Pairs used instead of the ones above when AppInfo reports the device's memory size as
		/// VeryLow.
		/// </summary>
		public const int EXTERNAL_LOAD_LIMIT_HIGH_LOW = 4;
		public const int INTERNAL_LOAD_LIMIT_HIGH_LOW = 4;
		public const int EXTERNAL_LOAD_LIMIT_MID_LOW = 4;
		public const int INTERNAL_LOAD_LIMIT_MID_LOW = 3;
		public const int EXTERNAL_LOAD_LIMIT_LOW_LOW = 2;
		public const int INTERNAL_LOAD_LIMIT_LOW_LOW = 2;

		/// <summary>
		/// The limits start at the High values although loadingPriority_g starts as Midlle; they
		/// change only when the LoadingPriority setter runs.
		/// </summary>
		private static int externalLoadLimit_g = EXTERNAL_LOAD_LIMIT_HIGH;
		private static int internalLoadLimit_g = INTERNAL_LOAD_LIMIT_HIGH;
		/// <summary>
		/// Number of failed attempts sendRequest2 makes per call; attempts made while IsDisconnect
		/// is true are not counted.
		/// </summary>
		public const int RETRY_COUNT = 5;
		/// <summary>
		/// Raised when process starts and lowered once the download phase ends; LateUpdate,
		/// restoreCacheQueue and IsLoading read it.
		/// </summary>
		public int externalLoadCount = 0;
		/// <summary>
		/// Raised just before a result is unpacked and handed to callbacks and lowered after;
		/// process waits while it is at internalLoadLimit_g.
		/// </summary>
		public int internalLoadCount = 0;

		public int cancelCount = 0;
		private AssetCache assetCache_;
		/// <summary>
		/// Checked by process at each stage so in-flight loads are dropped; stopAllRequest sets it
		/// for at most one frame, cancelAllRequest leaves it set.
		/// </summary>
		private bool isDispose_ = false;
		/// <summary>
		/// Optional prompt run by retryNotification; it returns an enumerator that is stepped once
		/// per frame.
		/// </summary>
		private WebApi.Client.DisconnectNotifer retryNotifer_ = null;
		/// <summary>
		/// Lets only one retry prompt run at a time across all requests.
		/// </summary>
		bool isDuringRetryNotification_ = false;

		/// <summary>
		/// Awake installs a no-op notifier so the field can be invoked without null checks;
		/// addErrorNotifer chains more handlers onto it.
		/// </summary>
		private ErrorNotifer errorNotifer_ = null;
		/// <summary>
		/// The default filter returns false, so no error message halts a request until
		/// setErrorFillter replaces it.
		/// </summary>
		private ErrorFilter errorFilter_ = null;

		private DownLoadStatus defaultStatus_;

		/// <summary>
		/// Requests not yet started; LateUpdate dequeues from the front.
		/// </summary>
		private Queue<LoadQueue> queue_ = new Queue<LoadQueue>(64);
		/// <summary>
		/// Requests whose process has started, keyed by getLoadingTableKey; an entry is removed
		/// just before its callbacks run, so later requests for the key merge into it until then.
		/// </summary>
		private Dictionary<ulong, LoadQueue> loadingTable_ = new Dictionary<ulong, LoadQueue>(64);
		/// <summary>
		/// Its token cancels the request wait in sendRequest2; created once here and disposed only
		/// by cancelAllRequest.
		/// </summary>
		private BooleanDisposable isDropAllRequest_ = new BooleanDisposable();

		/// <summary>
		/// Prefixes the short load overload accepts; any other resolved URL makes it return handle
		/// 0 without queuing or calling back.
		/// </summary>
		private const string HTTP_FILE_IDENTIFIER = "http:";
		private const string HTTPS_FILE_IDENTIFIER = "https:";
		private const string LOCAL_FILE_IDENTIFIER = "file:";
		private const string ANDROID_LOCAL_FILE_IDENTIFIER = "jar:file://";

		/// <summary>
		/// Used with a manifest hash string, so the query changes only when the content hash
		/// changes.
		/// </summary>
		public static string getQuery(string msg)
		{
			return "?h=" + msg;
		}
		/// <summary>
		/// Seeded with the current UTC time in milliseconds (Ticks are 100 ns units, so divided by
		/// 10000).
		/// </summary>
		private static long queryRandomCounter_g = DateTimeOffset.UtcNow.Ticks / 10000L;
		/// <summary>
		/// Each call yields a new query from the low 24 bits of the counter in hex, e.g. counter
		/// 0x1234567 becomes 0x1234568 and gives "?t=234568"; values repeat only after 2^24 calls.
		/// </summary>
		public static string getQuery()
		{
			return "?t=" + ((++queryRandomCounter_g)&0xffffff).ToString("x");
		}
		/// <summary>
		/// Empty parts return the other one unchanged; otherwise exactly one separator joins them,
		/// e.g. ("a/b/", "/c.png") gives "a/b/c.png", with backslashes trimmed the same way.
		/// </summary>
		public static string combineURL(string url1, string url2)
		{
			if ( string.IsNullOrEmpty(url1) )
				return url2;
			
			if ( string.IsNullOrEmpty(url2) )
				return url1;
			
			url1 = url1.TrimEnd(new char[]{'/', '\\'});
			url2 = url2.TrimStart(new char[]{'/', '\\'});
			return string.Format("{0}/{1}", url1, url2);
		}

		/// <summary>
		/// Replaces only the file stem with its MD5 and keeps directory and extension, e.g.
		/// "ui/icon.png" becomes "ui/" + MD5("icon") + ".png"; a bare "icon.png" has an empty
		/// directory, so combineURL returns just the hashed name. The short load overload uses the
		/// result as the AssetDataBase lookup key.
		/// </summary>
		public static string getHashFileName(string name)
		{
			var dir = Path.GetDirectoryName(name);
			var fileName = Path.GetFileNameWithoutExtension(name);
			var ext = Path.GetExtension(name);
			var path = Loader.combineURL(dir, PMath.MD5.compute(fileName) + ext);

			return path;
		}
		
		private static string getHashFilePath(string path, bool useQuery)
		{
			string filepath = string.Empty;

			if ( path.StartsWith("http") )
			{
				try
				{
					var uri = new System.Uri(path);
					var url_head = uri.GetLeftPart(System.UriPartial.Authority);
					var dir = Path.GetDirectoryName(uri.LocalPath);
					var fileName = Path.GetFileNameWithoutExtension(uri.LocalPath);
					var ext = Path.GetExtension(uri.LocalPath);

					if ( ext == ".unity3d" )
						filepath = Path.Combine(url_head + dir, PMath.MD5.compute(fileName) + ext);
					else
						filepath = Path.Combine(url_head + dir, fileName + ext);

					if ( useQuery )
					{
						filepath += getQuery();

						if ( Configs.IsDebugMode )
						{
							filepath += "&" + fileName;	// デバッグ用。URLを見てもどのアセットかわからないのでファイル名をクエリに付け加える。
						}
					}
				}
				catch(Exception)
				{
				}
			}
			else
			{
				var dir = path;
				var last = path.LastIndexOf("/");
				dir = path.Substring(0, last);

				var fileName = Path.GetFileNameWithoutExtension(path);
				var ext = Path.GetExtension(path);
				
				filepath = Path.Combine(dir, PMath.MD5.compute(fileName) + ext);
			}

			return filepath;
		}

		private static bool isUnloadAssetBundles_g = false;
		/// <summary>
		/// The flag is still false during the first Awake, so nothing is unloaded then; any later
		/// call, including a second Loader's Awake, unloads every loaded AssetBundle together with
		/// objects loaded from it, ignoring exceptions.
		/// </summary>
		public static void unloadAllAssetBundles()
		{
			if ( isUnloadAssetBundles_g == false )
				return;
			
			var bundles = Resources.FindObjectsOfTypeAll<AssetBundle>();
			try
			{
				if ( bundles != null && bundles.Length > 0 )
				{
					System.Array.ForEach(bundles, i => i.Unload(true));
				}
			}
			catch(Exception)
			{
			}
		}

		private static string applicationDataPath_g = string.Empty;
		#endregion

		#region unity method
		void Awake()
		{
			// Awake resolves the cache and installs no-op error handlers before any load can use
			// them.
			assetCache_ = ServiceLocator<AssetCache>.Instance;

			errorNotifer_ = new ErrorNotifer((url, error, status) => { });
			errorFilter_ = new ErrorFilter(r => { return false; });

			defaultStatus_ = new DownLoadStatus();

			// Called before the flag is set, so this first call returns at once.
			unloadAllAssetBundles();
			applicationDataPath_g = Configs.ApplicationDataPath;
			isUnloadAssetBundles_g = true;
		}
		#endregion

		/// <summary>
		/// Appends to the multicast delegate; errorFilter_ by contrast is replaced by
		/// setErrorFillter.
		/// </summary>
		public void addErrorNotifer(ErrorNotifer errorNotifer)
		{
			errorNotifer_ += errorNotifer;
		}

		public void setErrorFillter(ErrorFilter errorFilter)
		{
			errorFilter_ = errorFilter;
		}

		public static bool isExistLocalFile(string name, bool isConvertMd5FileName = true, bool isLanguage = true)
		{
			return false;
		}

		/// <summary>
		/// Base URL for the Asset development load target. With isLanguage and FileDataBase listing
		/// "&lt;Language&gt;/name", it uses the local host base when IsLocalHostDownload is set,
		/// otherwise the tmp/rev folder under the data path; without that entry, local assets come
		/// from tmp/common and others from the asset host's external path. The language folder is
		/// appended whenever isLanguage is true, even when no language file was found.
		/// </summary>
		public static string getDebugBaseUrl(string name, bool isLocalAsset, bool isLanguage)
		{
			FileDataBase fileData = Singleton<FileDataBase>.Instance;
			bool isExistCacheFile = isLanguage && fileData.isExist(Configs.Language + "/" + name);
			string baseUrl;
			if (isLocalAsset || isExistCacheFile)
			{
				if (Configs.IsLocalHostDownload && isExistCacheFile != false)
				{
					baseUrl = Configs.LocalHostDownloadBase + "/" + Configs.Platform + "/";
				}
				else if (isExistCacheFile)
				{
					baseUrl = "file://" + Configs.ApplicationDataPath + "/../../../tmp/rev/" + Configs.Platform + "/";
				}
				else
				{
					baseUrl = "file://" + Configs.ApplicationDataPath + "/../../../tmp/common/" + Configs.Platform + "/";
				}
			}
			else
			{
				baseUrl = Configs.AssetHostName + "/" + Configs.ExternalAssetPath + Configs.Platform + "/";
			}
			if (isLanguage)
				baseUrl += Configs.Language + "/";

			return baseUrl;
		}
		/// <summary>
		/// Names already starting with http or file are absolute, so the empty result makes baseUrl
		/// + name equal to name. isForceInternet skips the local host branch. In production a
		/// non-local asset resolves to AssetHostName + "/" + ExternalAssetPath + Platform + "/"
		/// plus "&lt;Language&gt;/" when isLanguage.
		/// </summary>
		public static string getBaseUrl(string name, Configs.LoadTarget target, bool isLocalAsset, bool isLanguage, int assetVersion=0, bool isForceInternet = false)
		{
			if (name.StartsWith("http") || name.StartsWith("file"))
				return string.Empty;

			string baseUrl = string.Empty;
			bool isLocalHost = isForceInternet ? false : Configs.IsLocalHostDownload;
			if (target == (Configs.LoadTarget)Configs.DevelopLoadTarget.Asset)
			{
				baseUrl = getDebugBaseUrl(name, isLocalAsset, isLanguage);
			}
			else
			// リリースでNGかも
			if (isLocalAsset && isLocalHost != false)
			{
				// LocalHostはデバッグ時のnginxの仕組みでプラットフォームとランゲージは動的に変えるので外部
				baseUrl = Configs.LocalHostDownloadBase + "/" + Configs.Platform + "/" + (isLanguage ? Configs.Language + "/" : string.Empty);
			}
			else
			// 本番用
			{
				var head = string.Empty;
				// 本番環境で自前用の設定を見に行くとき、外部（common以下）共通ならroot以下を見に行く
				// 内部（rev以下）個別言語はinternal以下を見に行く。
				if ( isLocalAsset )
				{
					head = Configs.InternalAssetPath;
				}
				else
				{
					head = Configs.ExternalAssetPath;
				}

				baseUrl = Configs.AssetHostName + "/" + head + Configs.Platform + "/" + (isLanguage ? Configs.Language + "/" : string.Empty);
			}

			return baseUrl;
		}
		/// <summary>
		/// Same choice as getBaseUrl except that the production branch is rooted at
		/// LocalHostDownloadBase instead of AssetHostName.
		/// </summary>
		public static string getBaseUrlTW(string name, Configs.LoadTarget target, bool isLocalAsset, bool isLanguage, int assetVersion=0, bool isForceInternet = false)
		{
			if (name.StartsWith("http") || name.StartsWith("file"))
				return string.Empty;

			string baseUrl = string.Empty;
			bool isLocalHost = isForceInternet ? false : Configs.IsLocalHostDownload;
			if (target == (Configs.LoadTarget)Configs.DevelopLoadTarget.Asset)
			{
				baseUrl = getDebugBaseUrl(name, isLocalAsset, isLanguage);
			}
			else
			// リリースでNGかも
			if (isLocalAsset && isLocalHost != false)
			{
				// LocalHostはデバッグ時のnginxの仕組みでプラットフォームとランゲージは動的に変えるので外部
				baseUrl = Configs.LocalHostDownloadBase + "/" + Configs.Platform + "/" + (isLanguage ? Configs.Language + "/" : string.Empty);
			}
			else
			// 本番用
			{
				var head = string.Empty;
				// 本番環境で自前用の設定を見に行くとき、外部（common以下）共通ならroot以下を見に行く
				// 内部（rev以下）個別言語はinternal以下を見に行く。
				if ( isLocalAsset )
				{
					head = Configs.InternalAssetPath;
				}
				else
				{
					head = Configs.ExternalAssetPath;
				}

				baseUrl = Configs.LocalHostDownloadBase + "/" + head + Configs.Platform + "/" + (isLanguage ? Configs.Language + "/" : string.Empty);
			}

			return baseUrl;
		}


		/// <summary>
		/// retryNotification does nothing while this is null.
		/// </summary>
		public void setDisconnectNotifer(WebApi.Client.DisconnectNotifer notifer)
		{
			retryNotifer_ = notifer;
		}

		/// <summary>
		/// Returns a handle for cancelRequest, or 0 when the asset was served from the memory cache
		/// (callback already invoked synchronously) or the resolved URL has an unsupported scheme.
		/// </summary>
		public ulong load(string groupName, string name, Action<string, object> callback, DownLoadStatus outStatus=null, bool isUseMemoryCache = true, bool isLanguage=true, int assetVersion = 0)
		{
			bool isAssetBundle = name.EndsWith(".unity3d");
			
			DownLoadStatus status = outStatus != null ? outStatus : new DownLoadStatus();
			status.clear();
			
			if ( isAssetBundle )
			{
				// Only asset bundles are checked here: a nonzero value means the callback joined
				// an existing request, whose url is copied into the status.
				var result = extractCache(groupName, name, callback, status);

				if ( result == null || result.Value.value != 0 )
				{
					status.url = result == null ? string.Empty : result.Value.url;
					return result == null ? 0 : (ulong)result.Value.value;
				}
			}

			var fileData = Singleton<FileDataBase>.Instance;
			var assetData = Singleton<AssetDataBase>.Instance;

			// A language-specific copy listed in FileDataBase wins; isExist then also selects the
			// local base URL and decides whether the language folder is appended.
			var languageName = isLanguage ? Configs.Language + "/" + name : name;
			var isExist = fileData.isExist(languageName);
			var url = !isExist ? name : languageName;

			
			AssetBundleManifestAccessor.Param? cachedManifestParam = null;
			if (isAssetBundle)
			{
				// The manifest is keyed by the MD5-hashed path; for bundles a valid manifest
				// revision replaces the assetVersion argument.
				cachedManifestParam = assetData.getParam(getHashFileName(url));

				assetVersion = cachedManifestParam.HasValue && cachedManifestParam.Value.IsValid ? cachedManifestParam.Value.Revision : assetVersion;
			}
			else
				cachedManifestParam = assetData.getParam(getHashFileName(url));

			var baseUrl = Loader.getBaseUrl(name, Configs.AssetLoadTarget, isExist, isExist ? isLanguage : false, assetVersion);
			var targetUrl = baseUrl + name;
			
			if
			(
				!targetUrl.StartsWith(HTTP_FILE_IDENTIFIER) && 
				!targetUrl.StartsWith(HTTPS_FILE_IDENTIFIER) && 
				!targetUrl.StartsWith(LOCAL_FILE_IDENTIFIER) &&
				!targetUrl.StartsWith(ANDROID_LOCAL_FILE_IDENTIFIER)
			)
				return 0;

			// Local host downloads of language files use the plain download path in sendRequest2
			// instead of load-or-download.
			int version = 1;
			bool isCacheDownLoad = true;
			if ( Configs.IsLocalHostDownload && isExist )
				isCacheDownLoad = false;
			else if ( Configs.IsCacheDownLoad )
				version = 24113;

			// The language path becomes the queue's name and the full URL its url; merging is off
			// because bundles were already merged above, so non-bundle requests on this path never
			// merge.
			return load(groupName, url, targetUrl, version, isCacheDownLoad, isUseMemoryCache, true, isAssetBundle, callback, status, cachedManifestParam, false);
		}

		/// <summary>
		/// Only queues the request; LateUpdate starts it on a later frame. With isMergeQueue, a
		/// cached or already requested url returns early exactly as described for extractCache.
		/// </summary>
		public ulong load(string groupName, string name, string url, int version, bool isCacheDownLoad, bool isUseMemoryCache, bool isConvertMD5FileName, bool isAssetBundle,  Action<string, object> callback, DownLoadStatus outStatus, AssetBundleManifestAccessor.Param? param = null, bool isMergeQueue = true)
		{
			DownLoadStatus status = outStatus != null ? outStatus : new DownLoadStatus();
			status.clear();

			if(isMergeQueue)
			{
				var result = extractCache(groupName, url, callback, status);

				if ( result == null || result.Value.value != 0 )
				{
					return result == null ? 0 : (ulong)result.Value.value;
				}
			}

			var queue = new LoadQueue(groupName, name, url, version, param, isCacheDownLoad, isUseMemoryCache, isConvertMD5FileName, isAssetBundle);
			queue_.Enqueue(queue);

			return queue.addCallback(callback, status);
		}

		/// <summary>
		/// Returns null when served from AssetCache, a result with a nonzero handle when the
		/// callback was attached to a pending or running request, and value 0 when the caller must
		/// queue a new request.
		/// </summary>
		private ExtractCacheResult? extractCache(string groupName, string name, Action<string, object> callback, DownLoadStatus outStatus)
		{
			uint hash = getLoadingTableKey(groupName, name);

			// キャッシュから取ってくる場合は早い。
			var cache = assetCache_.getCache(groupName, name);
			if (cache != null)
			{
				assetCache_.load(groupName, name, cache);
				callback(name, cache);

				return null;
			}

			// 多重リクエストのため、共通処理を外に出す。
			foreach (var i in queue_)
			{
				// Pending entries whose callbacks were all removed are skipped, so a fresh request
				// replaces them.
				if (i.hash != hash || !i.isValid)
					continue;
				/// LoadingTableに積まれていないキューへ追加されたコールバックの数を返却
				return new ExtractCacheResult(i.addCallback(callback, outStatus), i.url);
			}

			LoadQueue loadingQueue;
			// Running entries are joined even when invalid; addCallback sets isValid again, which
			// revives a load whose callers had all cancelled.
			if (loadingTable_.TryGetValue(hash, out loadingQueue))
			{
				/// LoadingTableに積まれたキューへ追加されたコールバックの数を返却
				return new ExtractCacheResult(loadingQueue.addCallback(callback, outStatus), loadingQueue.url);
			}


			return new ExtractCacheResult(0, string.Empty);
		}


		/// <summary>
		/// Both unload overloads only forward to AssetCache; they do not touch queued or running
		/// requests.
		/// </summary>
		public void unload(string groupName, string name)
		{
			assetCache_.unload(groupName, name);
		}
		public void unload(string groupName)
		{
			assetCache_.unloadGroup(groupName);
		}

		/// <summary>
		/// Tries the download up to RETRY_COUNT failed times. Its last yielded value is queue.www
		/// on success or null after exhausting retries; process reads that from Current. Earlier
		/// yields are all null, and a cancelled run ends without a final value.
		/// </summary>
		private IEnumerator sendRequest2(string url, string realUrl, LoadQueue queue, CancellationToken cancel)
		{
			int retryLimit = 0;
			
			while( retryLimit < RETRY_COUNT )
			{
				if (cancel.IsCancellationRequested)
					yield break;

				IObservable<DownLoader.WWWAccessor> request = null;
				// Non-bundles use a plain download when caching is off and load-or-download
				// otherwise; bundles always go through the file-based loader, which also gets the
				// cancel token.
				if (!queue.isAssetBundle)
				{
					request = !queue.isCacheDownLoad ?
						DownLoader.downloadBinaryOrAssetBundle(realUrl, null, queue.AssetBundleManifestParam) :
						DownLoader.loadOrDownloadBinaryOrAssetBundle(realUrl, null, queue.AssetBundleManifestParam) ;
				}
				else{
					request = DownLoader.downloadAssetBundleFromFile(realUrl, queue.AssetBundleManifestParam, cancel);
				}

				// Every progress tick is mirrored into all caller statuses; the wait is tied to
				// isDropAllRequest_, so cancelAllRequest aborts it.
				var requestWait = request
					.Do((r) => {
						queue.www = r;
						queue.updateStatus(r.Progress, realUrl, r.Error);
					})
					.ToYieldInstruction(new CancellationToken(isDropAllRequest_))
					.AddTo(gameObject);
				while ( !requestWait.IsDone )
				{
					yield return null;
				}
	
				// キャンセルが走った。
				if ( cancel.IsCancellationRequested || isDropAllRequest_.IsDisposed )
				{
					requestWait.Dispose();
					yield break;
				}
				
				var www = requestWait.Result;
				queue.www = www;

				// A result without error counts as success, as does an accessor marked cancelled;
				// progress is forced to 1.
				if (!requestWait.HasError || www != null && www.isCancel)
				{
					queue.updateStatus(1, realUrl, www.Error);
					break;
				}
				var ex = requestWait.Error;
				{
					if ( www != null )
						queue.updateStatus(www.Progress, realUrl, queue.www.Error);

					queue.www?.Dispose();
					queue.www = null;
					
					// エラーメッセージの表示を指定
					if (errorFilter_(ex != null ? ex.Message : null))
					{
						// 例外リストに該当する場合
						errorNotifer_(realUrl, ex.Message, 0);
						// ここで止める。
						while(true)
							yield return null;
					}

					// This error prefix shows the retry prompt with the message itself before the
					// normal retry handling.
					if (ex != null && ex.Message.StartsWith("lackOfDislSpace"))
					{
						var notification = retryNotification(IsDisconnect, ex.Message);
						while (notification.MoveNext())
							yield return null;
					}
				}

				// While disconnected the attempt is not counted, so retries continue until the
				// prompt returns and the network is back.
				if ( IsDisconnect )
				{
					var notification = retryNotification(IsDisconnect);
					while (notification.MoveNext())
						yield return null;
				}
				else
				{
					retryLimit++;
				}

				// 接続していないのにリトライは無意味なので待機する。（時間内に接続できる場合は、その処理を行う）
				var waitRetry = Observable.Timer(TimeSpan.FromSeconds(2)).ToYieldInstruction(cancel).AddTo(gameObject);
				while( !waitRetry.IsDone )
					yield return null;
			}

			// After a success this is the accessor; after RETRY_COUNT failures it is null because
			// each failure disposed and cleared it.
			yield return queue.www;
		}

		/// <summary>
		/// A caller arriving while another prompt is open waits for it to close and returns without
		/// showing a second prompt.
		/// </summary>
		private IEnumerator retryNotification(bool isDisconnect, string errMsg=null)
		{
			if ( retryNotifer_ == null )
				yield break;

			// 多重ではじかれる。
			if ( isDuringRetryNotification_ )
			{
				while(isDuringRetryNotification_)
					yield return null;

				yield break;
			}
			isDuringRetryNotification_ = true;

			var e = retryNotifer_(isDisconnect, errMsg);
			while(e.MoveNext())
				yield return null;
			
			isDuringRetryNotification_ = false;
		}

		/// <summary>
		/// Picks the payload from the accessor: an AssetBundle first, then OutPutPath when there
		/// are no headers or a path exists, otherwise by Content-Type (text gives Text,
		/// octet-stream or gzip gives OutPutPath, image gives Texture). Any other type gives null,
		/// which process treats as no result.
		/// </summary>
		private object getDownloadAssetData(DownLoader.WWWAccessor www)
		{
			// AssetBundleはすぐに決まるので判定
			if(null != www.AssetBundle)
				return www.AssetBundle;

			var dic = www.ResponseHeaders;
			if(dic == null || dic.Count == 0 || string.IsNullOrEmpty(www.OutPutPath) == false)
				return www.OutPutPath;

			string ctype;
			if (dic.TryGetValue("CONTENT-TYPE", out ctype) || dic.TryGetValue("content-type", out ctype))
			{
				if(ctype.StartsWith("text"))
					return www.Text;
				if(ctype.StartsWith("application/octet-stream") || ctype.StartsWith("application/x-gzip"))
					return www.OutPutPath;
				if(ctype.StartsWith("image"))
					return www.Texture;
			}
			
			return null;
		}

		/// <summary>
		/// For http URLs the stem becomes its MD5. Bundles get the manifest hash as a suffix and
		/// "?h=" query, e.g. ".../ui/icon.unity3d" with hash H becomes ".../ui/" + MD5("icon") +
		/// ".unity3d.H?h=H", or a random "?t=" query without a valid manifest. Other files get no
		/// query. Debug builds add the plain file name as a query parameter. A URI that fails to
		/// parse yields an empty string.
		/// </summary>
		private string getRealURL(LoadQueue queue)
		{
			var url = queue.url;
			var ret = string.Empty;
			if (url.StartsWith("http"))
			{
				try
				{
					var uri = new System.Uri(url);
					var url_head = uri.GetLeftPart(System.UriPartial.Authority);
					var dir      = System.IO.Path.GetDirectoryName(uri.LocalPath);
					var fileName = System.IO.Path.GetFileNameWithoutExtension(uri.LocalPath);
					var ext      = System.IO.Path.GetExtension(uri.LocalPath);

					if ( queue.isAssetBundle )
					{
						var filename = PMath.MD5.compute(fileName) + ext;

						AssetBundleManifestAccessor.Param? param = queue.AssetBundleManifestParam;
						if (param != null && param.Value.IsValid)
						{
							ret = url_head + dir + "/" + filename + "." + param.Value.HashString + getQuery(param.Value.HashString);
						}
						else
						{
							ret = url_head + dir + "/" + filename + getQuery();
						}
					}
					else
						ret = url_head + dir + "/" + PMath.MD5.compute(fileName) + ext;

					if ( Configs.IsDebugMode )
					{
						ret += (ret.Contains("?") ? "&" : "?") + fileName;	// デバッグ用。URLを見てもどのアセットかわからないのでファイル名をクエリに付け加える。
					}
				}
				catch(Exception)
				{
				}
			}
			else
			{
				var dir = url;
				var last = url.LastIndexOf("/");
				dir = url.Substring(0, last);

				var fileName = System.IO.Path.GetFileNameWithoutExtension(url);
				var ext = System.IO.Path.GetExtension(url);
				
				ret = dir + "/" + PMath.MD5.compute(fileName) + ext;
			}

			return ret;
		}
		
		//// プロパティにしてエディタでわからないようにした。判定に使用する回数が多いので・・・
		private static bool IsDisconnect
		{
			get
			{
				// True when the device reports no network or Configs forces disconnection.
				return Application.internetReachability == NetworkReachability.NotReachable || Configs.IsForceDisconnectWeb;
			}
		}

		/// <summary>
		/// Runs one LoadQueue from download to callbacks; every exit path removes the entry from
		/// loadingTable_ and releases the counters it took.
		/// </summary>
		private IEnumerator process(LoadQueue queue, CancellationToken cancel)
		{
			string url = queue.url;
			externalLoadCount++;

			bool isDisconnect = false;
			while (isDisconnect)
			{
				var notification = retryNotification(true);
				while (notification.MoveNext())
					yield return null;
				isDisconnect = IsDisconnect;
			}

			var realUrl = url;
			// Without MD5 conversion, an http URL still gets the manifest hash as its query when a
			// manifest param exists.
			if ( queue.isConvertMd5FileName )
				realUrl = getRealURL(queue);
			else
			{
				if ( queue.AssetBundleManifestParam != null && realUrl.StartsWith("http"))
				{
					realUrl += getQuery(queue.AssetBundleManifestParam.Value.HashString);
				}
			}

			// 外部ロード開始
			
			CancellationToken queueCancel = new CancellationToken(queue.cancelDisposable_);
			bool isNewFileLoadCancel = false;
			DownLoader.WWWAccessor www = null;

			bool isDownloadAllow = false;
			// Each pass runs a full sendRequest2 with a fresh retry budget; a pass that ends
			// without a result shows the retry prompt and starts again.
			while(!cancel.IsCancellationRequested)
			{
				var request = sendRequest2(url, realUrl, queue, queueCancel);
				while(request.MoveNext())
				{
					if (cancel.IsCancellationRequested)
						break;
					
					var queueWWW = queue.www;
					// A new file that has not started downloading is held back: with no callers
					// left the load is abandoned, otherwise a FileDownloadHandler carrying the
					// first caller's status and the manifest file size (0 without one) is built.
					if ( queueWWW != null && queueWWW.IsNewFile && !queueWWW.IsDownloadStart )
					{
						// コールバックはあるはずだけど？
						if ( !queue.isValid || queue.callbackList.Count == 0 ) 
						{
							isNewFileLoadCancel = true;
							break;
						}
						
						var hdl = new FileDownloadHandler(!string.IsNullOrEmpty(queue.name) ? queue.name : url, queue.manifestParam.HasValue ? (uint)queue.manifestParam.Value.FileSize : 0u, queueWWW, queue.callbackList.First().Value.Status, cancel);
						
						// When OnNewFileDownloadAsObservable has been called, the handler is
						// published once per process run and the download waits until a subscriber
						// calls run or runAsObservable; otherwise it starts at once.
						if ( this.onNewFileDownload_ != null && !isDownloadAllow)
						{
							this.onNewFileDownload_.OnNext(hdl) ;
	
							// ロード途中でコルーチンが止まる可性もあるので
							while( !queueWWW.IsDownloadStart && !cancel.IsCancellationRequested )
								yield return null;
							if( cancel.IsCancellationRequested ) continue;
						}
						else
							hdl.run() ;

						isDownloadAllow = true;
					}
					
					yield return null;
				}

				// Only the final yield of sendRequest2 carries an accessor, so null here means
				// failure or cancellation.
				www = request.Current as DownLoader.WWWAccessor ;
				if ( www != null || isNewFileLoadCancel )
					break;
				if ( queueCancel.IsCancellationRequested )
					break;

				// この場合、エラーが発生。キャンセルされていなく、リトライに失敗したので、retryをかける。
				var retryWait = retryNotification(IsDisconnect);
				while (retryWait.MoveNext())
					yield return null;
			}
			
			// forceDelay_ is an inspector-set delay in seconds added after every download.
			if ( forceDelay_ > 0 )
			{
				var delayWait = Observable.Timer(TimeSpan.FromSeconds(forceDelay_)).ToYieldInstruction(cancel);
				while( !delayWait.IsDone )
					yield return null;
			}
	
			externalLoadCount = Math.Max(0, externalLoadCount - 1);
	
			// 外部ロード其の終了処理
			uint loadingTableKey = getLoadingTableKey(queue.groupName, queue.name);

			// Abandoned loads unload any bundle with its objects and complete (when cancelled by
			// the new-file check) then dispose every status. clearRequest(false) leaves the
			// subscription undisposed because it is this coroutine.
			if ( cancel.IsCancellationRequested || isDispose_ 
				|| !queue.isValid || isNewFileLoadCancel
				)
			{
				loadingTable_.Remove(loadingTableKey);
				if (www != null)
				{
					if(www.AssetBundle!=null)
						www.AssetBundle.Unload(true);
				}
				queue.disposeStatus(isNewFileLoadCancel);
				queue.clearRequest(false);
				www = null;

				yield break;
			}

			if ( !isDispose_ )
			{
				// エラーがなく、キャンセルされていなく、破棄されていなければOK
				if ( www != null && !string.IsNullOrEmpty(www.Error) )
				{
					loadingTable_.Remove(loadingTableKey);
					if(www.AssetBundle != null)
						www.AssetBundle.Unload(true);
					queue.disposeStatus(isNewFileLoadCancel);
					queue.clearRequest(false);
					www = null;
					
					yield break;
				}
			}
			
			// 再度Queueを1つ含めるか判定
			while ( internalLoadCount >= internalLoadLimit_g )
			{
				if ( cancel.IsCancellationRequested || isDispose_
					  || !queue.isValid
					)
					break;

				yield return null;
			}

			// キャンセルされた後の作業
			if ( cancel.IsCancellationRequested || isDispose_
				  || !queue.isValid
				  )
			{
				loadingTable_.Remove(loadingTableKey);
				if (www != null)
				{
					if(www.AssetBundle!=null)
						www.AssetBundle.Unload(true);
				}
				queue.disposeStatus(false);
				queue.clearRequest(false);
				www = null;
			
				yield break;
			}

			// Removed before callbacks run, so later requests for the key start a fresh load or
			// hit AssetCache.
			loadingTable_.Remove(loadingTableKey);
			internalLoadCount++;

			var downloadObject = !queue.isValid ? null : getDownloadAssetData(www);
			www  = null;

			var isAssetBundle = downloadObject != null ? typeof(UnityEngine.AssetBundle).Equals(downloadObject.GetType()) : false;

			// 外部取得の終了
			if (queue.isValid && downloadObject != null)
			{
				if (isAssetBundle)
				{
					// AssetBundleのLoad
					var bundle = downloadObject as AssetBundle;
					if(null != bundle)
					{
						bundle.name = queue.name;

						// Cacheに登録するかどうかの判定
						if (queue.isUseMemoryCache)
						{
							var isSyncMode = !DownLoader.IsAssetBundleAsyncLoad;

							// One loadAsync per registered callback, e.g. refCount 3 makes three
							// calls; the wait ends when all complete and can be cancelled through
							// cacheCancelDisposable.
							var cacheAsyncQueue = Enumerable.Range(1, queue.refCount).Select(i => assetCache_.loadAsync(queue.groupName, queue.name, bundle, false, isSyncMode)).ToArray();
							
							var cacheEnd = false;
							var wait = Observable.WhenAll(cacheAsyncQueue).Subscribe(_=>{}, ()=>cacheEnd = true);
							queue.cacheCancelDisposable.Disposable = wait;

							while(!cacheEnd)
							{
								if (isDispose_ || !queue.isValid || cancel.IsCancellationRequested)
								{
									internalLoadCount = Math.Max(0, internalLoadCount - 1);

									queue.disposeStatus(false);
									queue.clearRequest(false);
									queue.clearAssetBundle(true);

									yield break;
								}
								
								// ここで待たないとAssetBundleのロード・展開し直しがループするとかで止まる？
								yield return null;
							}
						}
					}
				}

				// コールバックを呼び出し。
				try
				{
					// Callers here receive the queue's full URL, not the bare name that
					// extractCache passes for cache hits. Callback exceptions are swallowed, and
					// finally frees the internal slot either way.
					queue.callback(queue.url, downloadObject);
				}
				catch(Exception)
				{
				}
				finally
				{
					internalLoadCount = Math.Max(0, internalLoadCount - 1);
					queue.clearRequest(false);
				}
			}
			else
			{
				// With no payload or no callers left, no callback runs; clearRequest still
				// completes statuses of a valid queue.
				internalLoadCount = Math.Max(0, internalLoadCount - 1);
				queue.clearRequest(false);
				queue.clearAssetBundle(false);
			}
		}

		/// <summary>
		/// Runs only when nothing is queued or running; it restarts process for every valid entry
		/// left in loadingTable_ at once, without the external limit check LateUpdate applies.
		/// </summary>
		private void restoreCacheQueue()
		{
			// 新規ロードがなく、Cacheにロード予定のものがあったら逆順でロードする
			if ( 0 < queue_.Count || externalLoadCount > 0 || internalLoadCount > 0 )
				return;
			if ( loadingTable_.Count == 0)
				return;
			
			foreach ( var i in loadingTable_ )
			{
				var queue = i.Value;

				// 生きているキューの場合
				if ( !queue.isValid )
					continue;
				
				queue.disposable.Disposable = Observable
						.FromMicroCoroutine((o, cancel) => process(queue, cancel))
						.Subscribe()
						.AddTo(gameObject);
			}
		}

		/// <summary>
		/// Per-frame scheduler, e.g. limit 4 with 1 running and 5 queued dequeues 3; invalid
		/// entries dequeued in this batch are dropped and still use up a slot for this frame.
		/// </summary>
		void LateUpdate()
		{
			// 外部ロード数が上限なら帰る
			if ( externalLoadCount >= externalLoadLimit_g )
				return;
			
			// queueを全て消化したら、一番最初にqueueに指定されたキャッシュデータをロードする。
			if ( queue_.Count == 0)
			{
				restoreCacheQueue();
				return;
			}
			
			var queueMinCount = externalLoadLimit_g - externalLoadCount;
			queueMinCount = queueMinCount <= queue_.Count ? queueMinCount : queue_.Count;
			for ( int i = 0 ; i < queueMinCount ; i++ )
			{
				var queue = queue_.Dequeue();

				/*
				 * ロード中キャンセルをすると、ここでキューが空になってしまう。
				 * ここで空の中身を処理する時間が発生するのはパフォーマンス的によくないので、有効かチェックし弾く。
				 */
				if ( !queue.isValid )
				{
					continue;
				}

				// When the key is already in the table, the new entry still runs but the table
				// keeps the older one.
				var hash = getLoadingTableKey(queue.groupName, queue.name);
				if(!loadingTable_.ContainsKey(hash))
					loadingTable_.Add(hash, queue);

				queue.disposable.Disposable = Observable
						.FromMicroCoroutine((o, cancel) => process(queue, cancel))
						.Subscribe()
						.AddTo(gameObject);
			}
		}
		
		/// <summary>
		/// Handle 0 is what load returns for cache hits and rejected URLs, so it is ignored. The
		/// upper 32 bits pick the key, e.g. 0x1A2B3C4D00000007 gives key 0x1A2B3C4D, and
		/// removeCallback matches the low id 7, so only the entry that issued it changes. Removing
		/// the last callback invalidates the entry, which LateUpdate skips and a running process
		/// abandons.
		/// </summary>
		public void cancelRequest(ulong handle)
		{
			if (handle == 0) {
				return;
			}
			var hash = (uint)(handle >> 32);

			#region 多重
			// Requests waiting in queue_ and those already in loadingTable_ are searched here.
			foreach (var i in queue_)
			{
				if (i.hash != hash)
					continue;
				
				i.removeCallback(handle);
			}
			LoadQueue loadingQueue;
			if (loadingTable_.TryGetValue(hash, out loadingQueue))
				loadingQueue.removeCallback(handle);
			#endregion
		}

		/// <summary>
		/// Being an iterator, nothing runs until the caller iterates it, e.g. with StartCoroutine.
		/// It disposes every process subscription, then holds isDispose_ for one frame if a
		/// download was counted and clears it again so the Loader stays usable; the counters are
		/// not reset.
		/// </summary>
		public IEnumerator stopAllRequest()
		{
			foreach(var request in queue_)
			{
				request.clearAssetBundle(true);
				request.clearRequest(true);
			}
			foreach(var request in loadingTable_)
			{
				request.Value.clearAssetBundle(true);
				request.Value.clearRequest(true);
			}
			
			loadingTable_.Clear();
			queue_.Clear();

			isDispose_ = true;
			
			if( externalLoadCount > 0 )
				yield return null;
			
			isDispose_ = false;
		}

		/// <see cref="LoadQueue.removeCallback"/>で行っているようにロードキューに残っているステータスに開放を伝えるようにした。
		public void cancelAllRequest()
		{
			// Unlike stopAllRequest this is final: isDropAllRequest_ stays disposed, so every
			// later request wait is cancelled, and isDispose_ stays true, so later process runs
			// drop their results.
			StopAllCoroutines();

			foreach(var request in queue_)
			{
				request.clearAssetBundle(true);
				request.clearRequest(true);
			}
			foreach(var request in loadingTable_)
			{
				request.Value.clearAssetBundle(true);
				request.Value.clearRequest(true);
			}

			loadingTable_.Clear();
			queue_.Clear();
			
			externalLoadCount = 0;
			
			isDropAllRequest_.Dispose();
			
			isDispose_ = true;
		}

		/// <summary>
		/// Averages one status per entry (its first non-null one) over pending and running entries,
		/// e.g. 0.5 and 1.0 give 0.75; returns 0 when no entry has a status. Entries leave
		/// loadingTable_ before their callbacks, so finished loads do not count.
		/// </summary>
		public float getProgress()
		{
			var count = 0;
			var progress = 0f;
			#region 多重
			foreach(var i in queue_)
			{
				foreach(var j in i.callbackList)
				{
					var status = j.Value.Status;
					if(status == null)
						continue;

					count++;
					progress += j.Value.Status.Progress;
					break;
				}
			}
			foreach(var i in loadingTable_)
			{
				foreach(var j in i.Value.callbackList)
				{
					var status = j.Value.Status;
					if(status == null)
						continue;

					count++;
					progress += j.Value.Status.Progress;
					break;
				}
			}
			#endregion

			return count == 0 ? 0 : progress / count;
		}

		private Subject<FileDownloadHandler> onNewFileDownload_;
		/// <summary>
		/// Once this has been called the subject exists, and every new-file download waits for run
		/// or runAsObservable on its handler, even if nobody is subscribed.
		/// </summary>
		public IObservable<FileDownloadHandler> OnNewFileDownloadAsObservable()
		{
			return onNewFileDownload_ ?? (onNewFileDownload_ = new Subject<FileDownloadHandler>());
		}

		public bool IsLoading
		{
		    // Counts queued and downloading requests, not the post-download phase tracked by
		    // internalLoadCount.
		    get { return 0 < externalLoadCount + queue_.Count; }
		}
		public static bool IsSomethingLoading
		{
			get
			{
				return ServiceLocator<Loader>.Instance.IsLoading
					|| ServiceLocator<AssetCache>.Instance.IsLoading
					|| ServiceLocator<LoadingCallbackQueue>.Instance.Count > 0
					;
			}
		}

		/// <summary>
		/// Only the last path component is hashed, e.g. group "ui" with ".../x/icon.unity3d" hashes
		/// "ui:icon.unity3d", so short names and full URLs of the same file share a key, as do
		/// same-named files in different folders of one group.
		/// </summary>
		private static uint getLoadingTableKey(string groupName, string name)
		{
			var fileName = Path.GetFileName(name);
			return CRC32.compute(groupName + ":" + fileName, uint.MaxValue);
		}

		#region 負荷状態によるロード制限
		public enum LoadingPriorityType
		{
			Low,				// バックグラウンドでもロード優先
			Midlle,// ロード優先
			High,			// ゲーム動作優先
		}

		private static LoadingPriorityType loadingPriority_g = LoadingPriorityType.Midlle;

		public static LoadingPriorityType LoadingPriority
		{
			get { return loadingPriority_g; }
			// High is lowered to Midlle on Vulkan for the settings applied below, yet the
			// requested value is stored, so the getter still returns High. Each level sets bundle
			// async loading, background thread priority, the async upload time slice in
			// milliseconds (1, 8 or 30) and both load limits.
			set
			{
				var loadingPriority = value;
				if (loadingPriority == LoadingPriorityType.High)
				{
					// Vulkanの場合はAsyncロードになるように処理変更。
					if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Vulkan)
					{
						loadingPriority = LoadingPriorityType.Midlle;
					}
				}

				AppInfo.MemorySizeType sizeType = AppInfo.SystemMemorySizeType;
				switch (loadingPriority)
				{
					case LoadingPriorityType.Low:
					{
						DownLoader.IsAssetBundleAsyncLoad = true;
						Application.backgroundLoadingPriority = ThreadPriority.Low;
						QualitySettings.asyncUploadTimeSlice = 1;
						if (sizeType == AppInfo.MemorySizeType.VeryLow)
						{
							// 長押し（EventTimerの間隔）が0.5秒で2回気が付くように2へ設定。
							// もっと下げたいが、もともと1になっていたので1回/Frameよりは長くしておく。
							externalLoadLimit_g = EXTERNAL_LOAD_LIMIT_LOW_LOW;
							internalLoadLimit_g = INTERNAL_LOAD_LIMIT_LOW_LOW;
						}
						else
						{
							externalLoadLimit_g = EXTERNAL_LOAD_LIMIT_LOW;
							internalLoadLimit_g = INTERNAL_LOAD_LIMIT_LOW;
						}
						break;
					}
					case LoadingPriorityType.Midlle:
					{
						DownLoader.IsAssetBundleAsyncLoad = true;
						QualitySettings.asyncUploadTimeSlice = 8;
						Application.backgroundLoadingPriority = ThreadPriority.Normal;
						if (sizeType == AppInfo.MemorySizeType.VeryLow)
						{
							externalLoadLimit_g = EXTERNAL_LOAD_LIMIT_MID_LOW;
							internalLoadLimit_g = INTERNAL_LOAD_LIMIT_MID_LOW;
						}
						else
						{
							externalLoadLimit_g = EXTERNAL_LOAD_LIMIT_MID;
							internalLoadLimit_g = INTERNAL_LOAD_LIMIT_MID;
						}
						break;
					}
					case LoadingPriorityType.High:
					{
						DownLoader.IsAssetBundleAsyncLoad = false;
						QualitySettings.asyncUploadTimeSlice = 30;
						Application.backgroundLoadingPriority = ThreadPriority.High;
						if (sizeType == AppInfo.MemorySizeType.VeryLow)
						{
							externalLoadLimit_g = EXTERNAL_LOAD_LIMIT_HIGH_LOW;
							internalLoadLimit_g = INTERNAL_LOAD_LIMIT_HIGH_LOW;
						}
						else
						{
							externalLoadLimit_g = EXTERNAL_LOAD_LIMIT_HIGH;
							internalLoadLimit_g = INTERNAL_LOAD_LIMIT_HIGH;
						}
						break;
					}
				}

				loadingPriority_g = value;
			}
		}
		#endregion



		#region パラメータ類
		/// <summary>
		/// Per-caller progress handle. Progress is clamped below at zero only, clear resets
		/// progress, url and error but never IsFinished, and complete, dispose and onError each end
		/// the current subject so the next OnUpdateAsObservable creates a new one.
		/// </summary>
		public sealed class DownLoadStatus
		{
			public string url;
			public string error;

			public float Progress { get; private set; }
			public bool IsFinished { get; private set; }

			public DownLoadStatus()
			{
				IsFinished = false;

				clear();
			}

			public void clear()
			{
				update(0);

				url = null;
				error = null;
			}

			/// <summary>
			/// Subscribers are notified before Progress is stored, so reading Progress inside
			/// OnNext gives the previous value; -1 becomes 0.
			/// </summary>
			public void update(float progress)
			{
				progress = Mathf.Max(0, progress);
				
				if(onUpdate_ != null)
					onUpdate_.OnNext(progress);

				Progress = progress;
			}

			public void complete()
			{
				if(onUpdate_ != null)
				{
					onUpdate_.OnCompleted();
					onUpdate_ = null;
				}

				IsFinished = true;
			}

			/// <summary>
			/// Unlike complete, subscribers get no OnCompleted; the subject is simply disposed.
			/// </summary>
			public void dispose()
			{
				if(onUpdate_ != null)
				{
					onUpdate_.Dispose();
					onUpdate_ = null;
				}

				IsFinished = true;
			}

			public void onError(Exception ex)
			{
				if(onUpdate_ != null)
				{
					onUpdate_.OnError(ex);
					onUpdate_ = null;
				}

				IsFinished = true;
			}

			private Subject<float> onUpdate_;
			public IObservable<float> OnUpdateAsObservable()
			{
				return onUpdate_ ?? (onUpdate_ = new Subject<float>());
			}
		}

		[SerializeField] private float forceDelay_ = 0f;
		[SerializeField] private float progress_ = 0f;
		
		/// <summary>
		/// プログレスのあるメソッドはコールバック経由でここを通して処理の通知を行う。
		/// </summary>
		public struct FileDownloadHandler
		{
			/// <summary>
			/// Given to OnNewFileDownload subscribers; run or runAsObservable sets IsDownloadStart
			/// on the shared accessor, which releases the wait in process. Copies of the struct
			/// share the same accessor and status.
			/// </summary>
			private DownLoadStatus status_;
			private CancellationToken cancel_;
			private DownLoader.WWWAccessor www_ ;
			private string name_ ;
			
			public FileDownloadHandler(string name, uint size, DownLoader.WWWAccessor www, DownLoadStatus status, CancellationToken cancel)
			{
				this.name_ = name ;
				
				www_  = www;
				Size = size;

				cancel_ = cancel;
				status_ = status;
			}

			/// <summary>
			/// Does nothing when the accessor or token is cancelled or the caller's status is
			/// already finished.
			/// </summary>
			public void run()
			{
				if(www_.isCancel || cancel_.IsCancellationRequested)
					return;
				// キャンセルされた
				if(status_ != null && status_.IsFinished)
					return;
				/// メモリキャッシュロード開始
				www_.IsDownloadStart = true;
			}

			public IObservable<float> runAsObservable()
			{
				if(www_.isCancel || cancel_.IsCancellationRequested)
					return Observable.Return(1f);
				// キャンセルされた
				if(status_ != null && status_.IsFinished)
					return Observable.Return(1f);

				/// メモリキャッシュロード開始
				www_.IsDownloadStart = true;
				
				// Returns null when the handler has no status.
				return status_?.OnUpdateAsObservable();
			}
			
			public string Name
			{
				get
				{
					return Path.GetFileName(name_);
				}
			}
			
			/// <summary>
			/// The manifest's file size, or 0 when the queue had no manifest param.
			/// </summary>
			public uint Size { get; private set; }
			
			/// <summary>
			/// Calls are removed by the compiler unless DEBUG_BUILD is defined.
			/// </summary>
			[System.Diagnostics.Conditional("DEBUG_BUILD")]
			public void log()
			{
			}
		}
		#endregion


		/// <summary>
		/// Receives the exception message, which may be null; true halts that request after
		/// notifying.
		/// </summary>
		public delegate bool ErrorFilter(string error);
		/// <summary>
		/// sendRequest2 passes the real URL, the exception message and status 0.
		/// </summary>
		public delegate void ErrorNotifer(string url, string error, int status);


		#region 基板クラス
		public struct Handle
		{
			private ulong hash_;
		}


		/// <summary>
		/// value is the handle issued when a callback joins an existing request (0 when none
		/// exists); url is that request's URL.
		/// </summary>
		private struct ExtractCacheResult
		{
			public ulong value ;
			public string url ;
			public ExtractCacheResult(ulong value, string url)
			{
				this.value = value ;
				this.url = url ;
			}
		}

		#endregion
		
		/// <summary>
		/// One download shared by every caller with the same key; all callbacks receive the single
		/// result.
		/// </summary>
		private sealed class LoadQueue
		{
			// Handleの一意性を保証するためのID
			private static uint uniqueId_g = 0 ;	

			#region 基板データ

			/// <summary>
			/// False once refCount reaches 0; addCallback sets it true again.
			/// </summary>
			public bool isValid ;
			public int version ;
			/// <summary>
			/// Key from groupName and url; it equals getLoadingTableKey(groupName, name) when both
			/// end in the same file name.
			/// </summary>
			public uint hash ;

			public AssetBundleManifestAccessor.Param? AssetBundleManifestParam;
			public AssetBundleManifestAccessor.Param? manifestParam;

			public string groupName ;
			public string name;
			public string url;
			public bool isCacheDownLoad;
			public bool isUseMemoryCache;
			public bool isConvertMd5FileName;
			public bool isAssetBundle;

			/// <summary>
			/// Tracks callbackList.Count through addCallback and removeCallback.
			/// </summary>
			public int refCount;
			
			public Dictionary<uint, CallbackData> callbackList = new Dictionary<uint, CallbackData>();

			#endregion

			public struct CallbackData
			{
				public CallbackData(Action<string, object> callback, DownLoadStatus status)
				{
					Status = status;
					Callback = callback;
				}
				public Action<string, object> Callback { get; private set; }
				public DownLoadStatus Status { get; private set; }
			}
			
			
			/// <summary>
			/// Current accessor, set by sendRequest2 and disposed by clearRequest.
			/// </summary>
			public DownLoader.WWWAccessor www;

			/// <summary>
			/// disposable holds the process subscription, cacheCancelDisposable the AssetCache
			/// wait.
			/// </summary>
			public SingleAssignmentDisposable disposable = new SingleAssignmentDisposable();
			public SingleAssignmentDisposable cacheCancelDisposable = new SingleAssignmentDisposable();
			public CancelDisposable cancelDisposable_;


			public LoadQueue(string groupName, string name, string url, int version, AssetBundleManifestAccessor.Param? param, bool isCacheDownLoad, bool isUseMemoryCache, bool isConvertMd5FileName, bool isAssetBundle)
			{
				this.groupName = groupName;
				this.name = name;
				this.hash = getLoadingTableKey(groupName, url);
				this.url = url;

				this.isAssetBundle = isAssetBundle;
				this.version = version;

				// For non-bundles a manifest param with CRC 0 is dropped, so DownLoader receives
				// null; manifestParam keeps it for the file size.
				AssetBundleManifestParam = isAssetBundle ? param : ( param != null && param.Value.CRC == 0 ? null : param);

				this.manifestParam = param;

				this.refCount = 0;
				this.isValid = true;
				
				this.isCacheDownLoad = isCacheDownLoad;
				this.isUseMemoryCache = isUseMemoryCache;
				this.isConvertMd5FileName = isConvertMd5FileName;

				this.www = null;

				// Its IsDisposed reports !isValid, which makes a CancellationToken built on it
				// cancel once the last callback is removed; Dispose does nothing.
				cancelDisposable_ = new CancelDisposable(this);
			}

			/// <summary>
			/// コールバックと出力先の登録
			/// </summary>
			/// <param name="callback"></param>
			/// <param name="status"></param>
			/// <returns></returns>
			public ulong addCallback( Action<string, object> callback, DownLoadStatus status)
			{
				// The status is reset and pointed at this queue's URL before being registered.
				if(status != null)
				{
					status.clear();
					status.url = url;
				}

				// Ids come from one static counter shared by all queues and skip 0 on wraparound
				// (uint.MaxValue + 1 gives 1), so a handle is nonzero even when the key is 0.
				var callbackID = uniqueId_g = (uint)Math.Max(1, uniqueId_g + 1);
				
				isValid = true;
				callbackList.Add( callbackID, new CallbackData(callback, status));
				refCount++;
				
				/// Handleでコールバックを解除する
				var handle = ((ulong) hash << 32) | callbackID ;

				return handle ;
			}

			/// <summary>
			/// ロードキューのコールバックの削除
			/// </summary>
			/// <param name="handle"></param>
			/// <returns></returns>
			public bool removeCallback(ulong handle)
			{
				// Ids issued by other queues are not found, so the call returns false and changes
				// nothing.
				var callbackListKey = (uint)(handle & uint.MaxValue);
				CallbackData target;
				if (!callbackList.TryGetValue(callbackListKey, out target))
				{
					return false;
				}

				if (target.Status != null)
				{
					// completeしないとキャンセル円セッターが止まらない
					target.Status.complete();
				}

				callbackList.Remove(callbackListKey);

				refCount = Math.Max(0, refCount - 1);

				if (refCount == 0)
					isValid = false;

				return true;
			}

			/// <summary>
			/// ダウンロード/ロード完了
			/// </summary>
			/// <param name="name"></param>
			/// <param name="value"></param>
			public void callback(string name, object value)
			{
				// Callbacks run in dictionary order; one that throws skips those after it, since
				// process catches outside this loop.
				foreach(var i in callbackList)
				{
					var callbackData = i.Value;
					callbackData.Callback(name, value);
				}
			}

			public void updateStatus(float progress, string url, string error)
			{
				foreach(var i in callbackList)
				{
					var status = i.Value.Status;
					if(status == null)
						continue;

					status.url   = url;
					status.error = error;
					status.update(progress);
				}
			}

			/// <summary>
			/// With isDispose the pending AssetCache registration is cancelled; Unload(false) keeps
			/// objects already loaded from the bundle.
			/// </summary>
			public void clearAssetBundle(bool isDispose = true)
			{
				if(isDispose)
					cacheCancelDisposable?.Dispose();
				cacheCancelDisposable = null;

				if(www != null && null != www.AssetBundle)
				{
					www.AssetBundle.Unload(false);
				}
			}

			///<summary> status_.completeをするとUIキャンセルになる。</summary>
			/// <remarks> ダウンロード済/ロード完了後にはstatus_.completeの処理が来ない。</remarks>
			public void disposeStatus(bool isCancel)
			{
				// With isCancel subscribers receive OnCompleted before disposal; otherwise they
				// only lose the subject.
				foreach(var i in callbackList)
				{
					var status = i.Value.Status;
					if(status != null)
					{
						if(isCancel)
						{
							status.complete();
						}
						status.dispose();
					}
				}
			}
			
			/// <param name="isDispose"></param> 
			/// <remarks>[isDispose]: true:callback呼び出し後の処理・false:AddTo()デフォルト</remarks>
			public void clearRequest(bool isDispose = true)
			{
				// true stops the process subscription; process itself passes false because it is
				// that subscription and only drops the reference.
				if(isDispose)
					disposable?.Dispose();
				disposable = null;
				
				//completeしないとキャンセル円セッターが止まらない
				if( this.isValid )	/// ダウンロード済/ロード完了後はstatus_.completeの処理が不要
				foreach(var i in callbackList)
				{
					i.Value.Status?.complete();
				}

				if(www != null)
				{
					/// 外部でキャンセルされた
					try{
						www.Dispose();
					}finally{
						www = null;
					}
				}
			}

			
			/// <summary>
			/// Adapts the queue's validity to ICancelable for CancellationToken.
			/// </summary>
			public sealed class CancelDisposable : IDisposable, ICancelable
			{
				private LoadQueue queue_;
				
				public CancelDisposable(LoadQueue queue)
				{
					queue_ = queue;
				}

				public bool IsDisposed
				{
					get { return !queue_.isValid; }
				}

				public void Dispose()
				{
				}
			}
		}
	}
}
