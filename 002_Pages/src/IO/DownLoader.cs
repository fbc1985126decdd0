/*
 * Resolves local paths for remote or packaged files and asset bundles, decides whether a local
 * copy can be reused, and otherwise downloads it, all exposed as UniRx observables of WWWAccessor.
 * Public entry points build Observable.Create pipelines that run micro-coroutines. Those
 * coroutines pick UnityWebRequest for URLs starting with "http" and the WWW API otherwise, and
 * share the polling loops in the Process region, which push the same accessor through OnNext
 * whenever progress changes. Binary downloads stream into a temporary file through StoreHandler
 * and FileWriter and are moved onto the destination only when complete. Asset bundle downloads put
 * the hash string in front of the data, so AssetBundleUpdateChecker can compare it later and file
 * loading can skip it with a 32-byte offset.
 */
using UniRx;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Container;

namespace IO
{
    /// <summary>
    /// All state is static and shared by every caller: the buffer pool, BufferSize,
    /// IsAssetBundleAsyncLoad and the in-flight counter.
    /// </summary>
    public static class DownLoader
    {
        /// <summary>
        /// Receive buffer handed to Unity's DownloadHandlerScript through StoreHandler; instances
        /// are recycled through bufferPool_g.
        /// </summary>
        private class DownloadBuffer
        {
            public DownloadBuffer()
            {
                // On low-memory devices this writes the shared static BufferSize down to 256 KB
                // (262144 bytes), so every later buffer and any reader of BufferSize also sees
                // that size; otherwise BufferSize keeps its current value.
                BufferSize = AppInfo.IsLowCapacitySystemMemory
                    ? 256 * 1024
                    : BufferSize;

                Buffer = new byte[BufferSize];
            }

            public byte[] Buffer { get; private set; }
        }

        /// <summary>
        /// The default is 2048 * 256 = 524288 bytes. It is read when each DownloadBuffer is built,
        /// so a change affects only buffers created afterwards.
        /// </summary>
        public static uint BufferSize { get; set; } = 0x800 * 0x100;  // 512KB

        /// <summary>
        /// Created on the first allocDownloadBuffer call, so nothing is pooled before the first web
        /// download.
        /// </summary>
        static FlexibleObjectPool<DownloadBuffer> bufferPool_g;

        static DownloadBuffer allocDownloadBuffer()
        {
            if(bufferPool_g == null) {
                // Built with the arguments 4 and null plus a factory that makes a fresh
                // DownloadBuffer. Callers must still handle a null result; processWebReqBinary
                // does so by allocating its own buffer.
                bufferPool_g = new FlexibleObjectPool<DownloadBuffer>(
                    4, null, (i) => new DownloadBuffer());
            }
            return bufferPool_g != null ? bufferPool_g.alloc() : null;
        }

        static void freeDownloadBuffer(DownloadBuffer buffer)
        {
            // Freeing before any allocation does nothing, because there is no pool to return the
            // buffer to.
            if(bufferPool_g == null) {
                return;
            }
            bufferPool_g.free(buffer);
        }


        public static string getOutputPath(string src, string dst = null)
        {
            if(!string.IsNullOrEmpty(dst)) {
                return dst;
            }
            var url = new Uri(src.Replace("jar:", string.Empty));
            var fileName = Path.GetFileName(url.AbsolutePath);
            return Configs.PersistentDataPath + "/" + fileName;
        }

        /// <summary>
        /// Works like getOutputPath but is rooted at Application.persistentDataPath, and a suffix
        /// after ".unity3d" is dropped. "ui.unity3d.ab12" becomes "ui.unity3d" because its name
        /// without extension ends in unity3d. "ui.unity3d" stays as it is, since its extension-less
        /// form "ui" does not end that way.
        /// </summary>
        public static string getOutputPathNOhash(string src, string dst)
        {
            if(!string.IsNullOrEmpty(dst)) {
                return dst;
            }
            var url = new Uri(src.Replace("jar:", string.Empty));
            var fileName = Path.GetFileName(url.AbsolutePath);
            var fileNameNOExt = Path.GetFileNameWithoutExtension(fileName);
            fileName = fileNameNOExt.EndsWith("unity3d") ? fileNameNOExt : fileName;
            return UnityEngine.Application.persistentDataPath + "/" + fileName;
        }

        /// <summary>
        /// Uses the same name derivation as getOutputPath but under
        /// Application.streamingAssetsPath; it does not check whether the file exists.
        /// </summary>
        public static string getOutputStreamingAssetsPath(string src, string dst = null)
        {
            if(!string.IsNullOrEmpty(dst)) {
                return dst;
            }
            var url = new Uri(src.Replace("jar:", string.Empty));
            var fileName = Path.GetFileName(url.AbsolutePath);
            return UnityEngine.Application.streamingAssetsPath + "/" + fileName;
        }

        /// <summary>
        /// Prefers an existing persistent-data copy, then an existing streaming-assets copy. When
        /// neither exists it falls back to the persistent path, so a download always targets
        /// persistent data.
        /// </summary>
        public static string getOutputAssetsPath(string src, string dst)
        {
            if(!string.IsNullOrEmpty(dst)) {
                return dst;
            }
            var path = getOutputPath(src, dst);
            var fileInfo = new FileInfo(path);
            if(fileInfo.Exists) {
                return path;
            }

            var retPath = path;
            path = getOutputStreamingAssetsPath(src, dst);
            fileInfo = new FileInfo(path);
            if(fileInfo.Exists) {
                return path;
            }
            return retPath;
        }

        /// <summary>
        /// Builds the persistent path using the unity3d suffix rule from getOutputPathNOhash and
        /// returns it if that file exists. Otherwise it returns an existing streaming-assets
        /// bundle, and failing that the persistent path as the place to download to.
        /// </summary>
        public static string getOutputAssetBundlePath(string src, string dst)
        {
            if(!string.IsNullOrEmpty(dst)) {
                return dst;
            }
            var url = new Uri(src.Replace("jar:", string.Empty));
            var fileName = Path.GetFileName(url.AbsolutePath);
            var fileNameNOExt = Path.GetFileNameWithoutExtension(fileName);
            fileName = fileNameNOExt.EndsWith("unity3d") ? fileNameNOExt : fileName;
            //nameの中に記号が含まれていたら失敗する為
            var path = string.Empty;

            path = Configs.PersistentDataPath + "/" + fileName;

            var fileInfo = new FileInfo(path);
            if(fileInfo.Exists) {
                return path;
            }

            var perfAssetPath = getstreamingAssetBundlePath(src);
            if(!string.IsNullOrEmpty(perfAssetPath)) {
                return perfAssetPath;
            }
            return path;
        }

        /// <summary>
        /// Returns the streaming-assets location only when a file is there, and null otherwise;
        /// getOutputAssetBundlePath relies on that null to fall back.
        /// </summary>
        public static string getstreamingAssetBundlePath(string src)
        {
            var url = new Uri(src.Replace("jar:", string.Empty));
            var fileName = Path.GetFileName(url.AbsolutePath);
            var fileNameNOExt = Path.GetFileNameWithoutExtension(fileName);
            fileName = fileNameNOExt.EndsWith("unity3d") ? fileNameNOExt : fileName;
            var path = UnityEngine.Application.streamingAssetsPath + "/" + fileName;

            var fileInfo = new FileInfo(path);
            if(fileInfo.Exists) {
                return path;
            }

            return null;
        }

        /// <summary>
        /// A null param means a plain binary file, checked by size and HTML content. A param means
        /// an asset bundle, checked against its hash.
        /// </summary>
        public static IObservable<WWWAccessor> loadOrDownloadBinaryOrAssetBundle(string src, string dst,
            AssetBundleManifestAccessor.Param? param)
        {
            return param != null ? loadOrDownloadAssetBundle(src, dst, param) : loadOrDownload(src, dst);

        }


        /// <summary>
        /// Always downloads, skipping the local-copy checks made by the loadOrDownload variants.
        /// </summary>
        public static IObservable<WWWAccessor> downloadBinaryOrAssetBundle(string src, string dst, AssetBundleManifestAccessor.Param? param)
        {
            return Observable.Create<WWWAccessor>((obs) => {
                // ダウンロード待ちと捨てられるリクエストが大量にあると最初から捨てられているリクエストをスキップする間に処理が追いつかなくなるので
                // ダウンロード開始を1フレーム遅らせる
                return (param != null ? download(src, dst, param) : download(src, dst))
                .DelayFrame(1).Subscribe(obs);
            });
        }

        /// <summary>
        /// The micro-coroutine pushes the accessor on each progress step and then finishes the
        /// stream. The whole transfer is bounded by Configs.FileDownloadTimeOut, after which
        /// Timeout raises an error. No header is written before the data.
        /// </summary>
        public static IObservable<WWWAccessor> download(string src, string dst = null)
        {
            return Observable.Create<WWWAccessor>((obs2) => {
                return Observable.FromMicroCoroutine<WWWAccessor>((obs, cancel) =>
                    loadBinaryFunc(src).Invoke(src, getOutputAssetsPath(src, dst), null, obs, cancel))
                .Timeout(TimeSpan.FromSeconds(Configs.FileDownloadTimeOut)).Subscribe(obs2);
            });
        }

        /// <summary>
        /// Writes to the hash-free persistent path; dst is not used to pick the destination. The
        /// file is prefixed with the UTF-8 bytes of the bundle's hash string, which
        /// AssetBundleUpdateChecker.isUpdate reads back later. Items and errors are forwarded
        /// directly, but completion is forwarded only when verifyAssetbundle accepts dst.
        /// </summary>
        static IObservable<WWWAccessor> download(string src, string dst, AssetBundleManifestAccessor.Param? param)
        {
            return Observable.Create<WWWAccessor>((obs2) =>
            {
                return Observable.FromMicroCoroutine<WWWAccessor>((obs, cancel) =>
                    loadBinaryFunc(src).Invoke(src, getOutputPathNOhash(src, string.Empty),
                    System.Text.Encoding.UTF8.GetBytes(param.Value.HashString), obs, cancel))
                    .Timeout(TimeSpan.FromSeconds(Configs.FileDownloadTimeOut))
                    .Subscribe(obs2.OnNext, obs2.OnError
                        , () => {
                            if(verifyAssetbundle(dst, param.Value.CRC, 32L/*sizeof(header)*/, obs2)) {
                                obs2.OnCompleted();
                            }
                        }
                    );
                   
            });
        }

        /// <summary>
        /// Returns a finished accessor at once when the persistent copy, or else the
        /// streaming-assets copy, exists and is larger than 1024 bytes. Otherwise it checks off the
        /// main thread whether the persistent file starts with "&lt;html&gt;". When it does not,
        /// and fileInfo (by then the streaming-assets candidate) exists, the persistent path is
        /// returned; in every other case the file is downloaded to the persistent path.
        /// </summary>
        public static IObservable<WWWAccessor> loadOrDownload(string src, string dst = null)
        {
            var localPath = getOutputPath(src, dst);
            var fileInfo = new FileInfo(localPath);
            if((!string.IsNullOrEmpty(localPath)) && fileInfo.Exists && fileInfo.Length > 1024) {
                return Observable.Return(new WWWAccessor(localPath));
            }
            var localPath2 = getOutputStreamingAssetsPath(src, dst);
            fileInfo = new FileInfo(localPath2);
            if((!string.IsNullOrEmpty(localPath2)) && fileInfo.Exists && fileInfo.Length > 1024) {
                return Observable.Return(new WWWAccessor(localPath2));
            }

            return Observable.Create<WWWAccessor>((obs) => {
                return AssetBundleUpdateChecker.isHTMLAsync(localPath).SelectMany((i) => !i && fileInfo.Exists
                    ? Observable.Return(new WWWAccessor(localPath)) : download(src, localPath)).Subscribe(obs);
            });
        }

        /// <summary>
        /// isUpdateAsync compares the hash header of the local file on a pool thread. An up-to-date
        /// file yields an accessor holding only the path; anything else triggers the hash-prefixed
        /// download.
        /// </summary>
        private static IObservable<WWWAccessor> loadOrDownloadAssetBundle(string src, string dst,
            AssetBundleManifestAccessor.Param? param)
        {
            var localPath = getOutputAssetBundlePath(src, dst);
            return Observable.Create<WWWAccessor>((obs) => {
                return AssetBundleUpdateChecker.isUpdateAsync(localPath, param.Value.HashString)
                .SelectMany((i) => !i ? Observable.Return(new WWWAccessor(localPath)) : download(src, localPath, param))
                .Subscribe(obs);
            });
        }



        //++++++++++++++++++++++++++++++++
        public static IObservable<WWWAccessor> loadAssetBundleFromFile(string src, uint crc, ulong offset, CancellationToken cancel)
        {
            // The micro-coroutine's own token is ignored; the caller's cancel token is what drives
            // processFileAssetBundle.
            return Observable.Create<WWWAccessor>((obs2) => {
                return Observable.FromMicroCoroutine<WWWAccessor>((obs, _) =>
                    processFileAssetBundle(src, crc, offset, obs, cancel))
                .Subscribe(obs2);
            });
        }


        /// <summary>
        /// Without a valid param the bundle is fetched directly from src. With one, Concat first
        /// makes sure the persistent file is current, downloading it if needed. Only after that
        /// stream completes is the bundle loaded from disk with the CRC check, skipping the 32-byte
        /// hash header. Subscribers see accessors from both phases, in order.
        /// </summary>
        public static IObservable<WWWAccessor> downloadAssetBundleFromFile(string src, AssetBundleManifestAccessor.Param? param, CancellationToken cancel)
        {
            if(param == null || !param.Value.IsValid) {
                return loadAssetBundle(src, cancel);
            }
            var dst = getOutputAssetBundlePath(src, null);
            return Observable.Create<WWWAccessor>((obs) => {
                return Observable.Concat(loadOrDownloadAssetBundle(src, dst, param)
                    , loadAssetBundleFromFile(src, param.Value.CRC, 32L, cancel))
                    .Subscribe(obs);
            });
        }
        //++++++++++++++++++++++++++++++++

        static IObservable<WWWAccessor> loadAssetBundle(string src, Hash128 hash, uint crc, CancellationToken cancel)
        {
            // Routes to the cached-bundle loaders, which pass the hash and crc to Unity's bundle
            // cache; Timeout applies as for file downloads.
            return Observable.Create<WWWAccessor>((obs2) => {
                return Observable.FromMicroCoroutine<WWWAccessor>((obs, _) =>
                    loadAssetBundleCacheFunc(src).Invoke(src, hash, crc, obs, cancel))
                .Timeout(TimeSpan.FromSeconds(Configs.FileDownloadTimeOut)).Subscribe(obs2);
            });
        }

        /// <summary>
        /// Loads a bundle straight from src with no hash, crc or local file; Timeout applies as for
        /// file downloads.
        /// </summary>
        public static IObservable<WWWAccessor> loadAssetBundle(string src, CancellationToken cancel)
        {
            return Observable.Create<WWWAccessor>((obs2) => {
                return Observable.FromMicroCoroutine<WWWAccessor>((obs, _) =>
                    loadAssetBundleFunc(src).Invoke(src, obs, cancel))
                .Timeout(TimeSpan.FromSeconds(Configs.FileDownloadTimeOut)).Subscribe(obs2);
            });
        }

        /// <summary>
        /// When true, processFileAssetBundle uses LoadFromFileAsync and yields until it is done;
        /// when false, it loads synchronously within one frame.
        /// </summary>
        public static bool IsAssetBundleAsyncLoad { get; set; }

        /// <summary>
        /// Shared signature of the binary loader coroutines: url, destination path, optional header
        /// bytes, observer and cancel token.
        /// </summary>
        delegate IEnumerator F5TypeBinary(string _1, string _2, byte[] _3, IObserver<WWWAccessor> _4, CancellationToken _5);
        /// <summary>
        /// Same shape for the cached-bundle loaders, with the hash and crc in place of the path and
        /// header.
        /// </summary>
        delegate IEnumerator F5Type(string _1, Hash128 _2, uint _3, IObserver<WWWAccessor> _4, CancellationToken _5);

        /// <summary>
        /// Any URL not starting with "http" counts as local and goes through WWW, for example one
        /// starting with file: or jar:. "https" starts with "http", so it counts as remote.
        /// </summary>
        static bool isLocalFile(string url)
        {
            return !url.StartsWith("http");
        }

        /// <summary>
        /// The web-or-WWW choice is made from the url captured here, not from the first argument of
        /// the returned delegate; callers pass the same string to both.
        /// </summary>
        static F5TypeBinary loadBinaryFunc(string url)
        {
            return (_1, _2, _3, _4, _5) =>
            {
                return !isLocalFile(url) ? processWebReqBinary(_1, _2, _3, _4, _5) : processWWWBinary(_1, _2, _3, _4, _5);
            };
        }

        static F5Type loadAssetBundleCacheFunc(string url)
        {
            return (_1, _2, _3, _4, _5) =>
            {
                return !isLocalFile(url) ? processWebReqAssetBundleCache(_1, _2, _3, _4, _5) : processWWWAssetBundleCache(_1, _2, _3, _4, _5);
            };
        }

        static Func<string, IObserver<WWWAccessor>, CancellationToken, IEnumerator> loadAssetBundleFunc(string url)
        {
            return (_1, _2, _3) =>
            {
                return !isLocalFile(url) ? processWebReqAssetBundle(_1, _2, _3) : processWWWAssetBundle(_1, _2, _3);
            };
        }

        static IEnumerator processWebReqBinary(string url, string dst, byte[] header, IObserver<WWWAccessor> obs,
            CancellationToken cancel)
        {
            // Checked before anything is created, so a cancelled request allocates no handler and
            // no temporary file.
            if(cancel.IsCancellationRequested) {
                yield break;
            }

            var req = new UnityEngine.Networking.UnityWebRequest(url);
            var www = new WWWAccessor(req, dst);
            // The buffer comes from the shared pool and is returned at the end; StoreHandler
            // receives data through it.
            var tmp = allocDownloadBuffer();
            if(tmp == null) {
                tmp = new DownloadBuffer();
            }

            // For file: URLs the length is read from disk and given to StoreHandler as the content
            // length. StoreHandler's close needs that length to match the received byte count
            // before it keeps the file.
            var fileSize = 0;
            if(url.StartsWith("file:")) {
                var local = new Uri(url);
                var fileInfo = new FileInfo(local.AbsolutePath);
                fileSize = (int)fileInfo.Length;
            }

            // StoreHandler opens its temporary file at once and writes the header first, so the
            // downloaded data follows the header in the final file.
            var handler = new StoreHandler(dst, tmp.Buffer, fileSize, header, obs);
            req.downloadHandler = handler;

            // On success, process calls handler.close(). That moves the temporary file onto dst
            // only when every expected byte arrived, and a false result becomes an error on obs.
            var ie = process(req, www, obs, cancel, () => handler.close());
            while(ie.MoveNext()) {
                yield return null;
            }

            if(cancel.IsCancellationRequested) {
                req.Dispose();
            }

            // Closing with false never moves the file. It only disposes the writer, which deletes
            // the temporary file unless it has already been moved.
            handler.close(false);

            freeDownloadBuffer(tmp);
        }

        private static bool verifyAssetbundle(string path, uint crc, ulong offset, IObserver<WWWAccessor> obs)
        {

            return true;
        }

        static IEnumerator processWebReqAssetBundleCache(string url, Hash128 hash, uint crc, IObserver<WWWAccessor> obs,
            CancellationToken cancel)
        {
            // Uses Unity's bundle cache keyed by hash, with crc checked by Unity. No file is
            // written, so the accessor has no output path.
            var req = UnityEngine.Networking.UnityWebRequest.GetAssetBundle(url, hash, crc);
            var www = new WWWAccessor(req, string.Empty);

            var ie = process(req, www, obs, cancel);

            while(ie.MoveNext()) {
                yield return null;
            }
        }

        static IEnumerator processWebReqAssetBundle(string url, IObserver<WWWAccessor> obs, CancellationToken cancel)
        {
            var req = UnityEngine.Networking.UnityWebRequest.GetAssetBundle(url);
            var www = new WWWAccessor(req, string.Empty);

            var ie = process(req, www, obs, cancel);

            while(ie.MoveNext()) {
                yield return null;
            }
        }

        /// <summary>
        /// Number of loads currently inside process or processFileAssetBundle; it is decremented,
        /// never below zero, as they finish.
        /// </summary>
        public static int IsAsyncLoadingCount { get { return asyncProcessCount_g; } }

        /// <summary>
        /// Sets the counter back to zero regardless of any loads still running.
        /// </summary>
        public static void resetAsyncProcessCount()
        {
            asyncProcessCount_g = 0;
        }

        static int asyncProcessCount_g = 0;

        /// <summary>
        /// Drives one UnityWebRequest. It emits the accessor, then waits until a subscriber sets
        /// IsDownloadStart, re-emitting every frame so the subscriber can do so. Then it sends and
        /// polls, reporting completion, error or cancellation through obs. When callback is given,
        /// it runs after a successful transfer and must return true, or the stream errors.
        /// </summary>
        static IEnumerator process(UnityEngine.Networking.UnityWebRequest req, WWWAccessor www, IObserver<WWWAccessor> obs,
            CancellationToken cancel, Func<bool> callback = null)
        {
            obs.OnNext(www);

            // Counted before the wait, so requests still queued behind IsDownloadStart are
            // included in IsAsyncLoadingCount.
            ++asyncProcessCount_g;
            while(!www.IsDownloadStart) {
                if(cancel.IsCancellationRequested) {
                    yield break;
                }
                obs.OnNext(www);
                yield return null;
            }
            // Set before Send, because request options cannot change once the request has started.
            req.chunkedTransfer = false;

            var asyncOp = req.Send();

            // Baseline for the change check, so OnNext fires only when downloadProgress moves.
            var progress = req.downloadProgress;

            var isDone = false;

            do {
                yield return null;

                var isEx = false;
                try {
                    if(progress != req.downloadProgress) {
                        progress = req.downloadProgress;
                        obs.OnNext(www);
                    }

                    // Done requires both isDone and full progress. An exception thrown while
                    // reading the request is reported as an error and ends the coroutine.
                    isDone = req != null && asyncOp != null && asyncOp.isDone && asyncOp.progress >= 1f;
                } catch(Exception ex) {
                    obs.OnError(ex);
                    isEx = true;
                }

                if(isEx) {
                    asyncProcessCount_g = Math.Max(asyncProcessCount_g = asyncProcessCount_g - 1, 0);
                    yield break;
                }

                // Cancellation leaves the loop early; the cancel branch below then disposes the
                // request and completes without an error.
                if(cancel.IsCancellationRequested) {
                    break;
                }
            } while(!isDone);

            if(req == null || asyncOp == null) {
                asyncProcessCount_g = Math.Max(asyncProcessCount_g = asyncProcessCount_g - 1, 0);
                yield break;
            }
            if(cancel.IsCancellationRequested || req == null) {

                if(req != null) {
                    req.Dispose();
                }
                obs.OnCompleted();
                asyncProcessCount_g = Math.Max(asyncProcessCount_g = asyncProcessCount_g - 1, 0);
                yield break;
            }


            var isError = false;
            var isDeleted = false;
            // ローカルファイルの場合NullReferenceExceptionがappendHeaderで発生するときがある
            try {
                // Any status other than HTTP 200 counts as failure; a 404, for example, produces
                // an error whose text ends in "responseCode:404".
                isError = req.isError || req.responseCode != 200;
            } catch(Exception) {
                // When reading the result throws, the transfer is not treated as failed. The final
                // OnNext and the callback are skipped, and the stream simply completes.
                isDeleted = true;
            }
            if(isError) {
                asyncProcessCount_g = Math.Max(asyncProcessCount_g = asyncProcessCount_g - 1, 0);
                obs.OnError(new Exception((!string.IsNullOrEmpty(req.error) ? req.error : string.Empty) + string.Format("responseCode:{0}", req.responseCode)));
            } else {
                if(!isDeleted) {
                    obs.OnNext(www);
                    if(callback != null) {
                        // The callback result decides the outcome: false ends the stream with
                        // "download faild" and no OnCompleted.
                        var ret = callback();
                        yield return null;
                        if(!ret) {
                            obs.OnError(new Exception("download faild"));
                            yield break;
                        }

                    }
                }
                obs.OnCompleted();
                asyncProcessCount_g = Math.Max(asyncProcessCount_g = asyncProcessCount_g - 1, 0);
            }
        }

        static IEnumerator processWWWBinary(string url, string dst, byte[] header, IObserver<WWWAccessor> obs, CancellationToken cancel)
        {
            var req = new UnityEngine.WWW(url);
            var www = new WWWAccessor(req, dst);
            var ie = process(req, www, obs, cancel);

            while(ie.MoveNext()) {
                yield return null;
            }

            // The retry uses processTW, which reports WWW errors; the first attempt's process
            // ignores them.
            if(!cancel.IsCancellationRequested && req.assetBundle == null) { // assetBundloProxy
                req.Dispose();
                url = url.Replace(Configs.LocalHostDownloadBase, Configs.AssetHostName);

                req = new UnityEngine.WWW(url);
                www = new WWWAccessor(req, dst);
                ie = processTW(req, www, obs, cancel);

                while(ie.MoveNext()) {
                    yield return null;
                }
            }

            // The bundle Unity built from the response is used only for the check above. It is
            // unloaded after the bytes are saved, or on cancellation.
            var assetBundle = req.assetBundle;
            if(cancel.IsCancellationRequested) {
                if(assetBundle != null) {
                    assetBundle.Unload(true);
                }

                obs.OnCompleted();
                yield break;
            }

            var tmpPath = Configs.ApplicationTemporaryCachePath;
            var wwwBytes = req.bytes;

            // The bytes are taken from the request on the main thread first. The pool-thread
            // writer moves its temporary file onto dst in complete(), and any exception is sent to
            // obs. Disposing the writer deletes any leftover temporary file.
            var wait = Observable.Start(() => {
                using(var writer = new FileWriter()) {
                    try {
                        writer.open(dst, tmpPath);
                        if(header != null && header.Length > 0) {
                            writer.write(header, 0, header.Length);
                        }

                        writer.write(wwwBytes, 0, wwwBytes.Length);
                        writer.complete();
                    } catch(Exception ex) {
                        obs.OnError(ex);
                    }
                }
                return;
            }, Scheduler.ThreadPool).ToYieldInstruction(cancel);

            // Waits frame by frame; ToYieldInstruction ties the wait to cancel.
            while(!wait.IsDone) {
                yield return null;
            }

            if(assetBundle != null) {
                assetBundle.Unload(true);
            }

            if(cancel.IsCancellationRequested) {
                yield break;
            }


            obs.OnCompleted();
        }

        /// <summary>
        /// Opens the bundle at the path chosen by getOutputAssetBundlePath, starting offset bytes
        /// into the file and checked against crc.
        /// </summary>
        static IEnumerator processFileAssetBundle(string path, uint crc, ulong offset, IObserver<WWWAccessor> obs, CancellationToken cancel)
        {
            if(cancel.IsCancellationRequested) {
                // When cancelled before starting, it emits an accessor with isCancel set and
                // completes, instead of raising an error.
                obs.OnNext(new WWWAccessor());
                obs.OnCompleted();
                yield break;
            }

            var dst = getOutputAssetBundlePath(path, null);
            AssetBundle asset = null;
            Exception exception = null;

            ++asyncProcessCount_g;
            if(IsAssetBundleAsyncLoad) {
                var op = AssetBundle.LoadFromFileAsync(dst, crc, offset);
                while(!op.isDone || op.progress < 1f) {
                    yield return null;
                }

                try {
                    asset = op.assetBundle;
                } catch(Exception ex) {
                    exception = ex;
                }
            } else {
                try {
                    asset = AssetBundle.LoadFromFile(dst, crc, offset);
                } catch(Exception ex) {
                    exception = ex;
                }
            }

            // A null bundle with no exception, as from a CRC mismatch, becomes a "broken
            // assetbundle" error.
            if(asset == null && exception == null) {
                exception = new Exception("broken assetbundle:" + dst);
            }

            if(asset == null) {
                try {
                    // The unreadable file is deleted, so the next isUpdate check finds it missing
                    // and downloads it again. If the delete fails, its exception replaces the one
                    // reported.
                    if(!string.IsNullOrEmpty(dst) && File.Exists(dst)) {
                        File.Delete(dst);
                    }
                } catch(Exception ex) {
                    exception = ex;
                }
                obs.OnError(exception);
                asyncProcessCount_g = Math.Max(asyncProcessCount_g = asyncProcessCount_g - 1, 0);
                yield break;
            }

            // This accessor owns the bundle and unloads it on Dispose, until its AssetBundle
            // property is read.
            var www = new WWWAccessor(asset, string.Empty);
            obs.OnNext(www);
            obs.OnCompleted();
            asyncProcessCount_g = Math.Max(asyncProcessCount_g = asyncProcessCount_g - 1, 0);
        }

        static IEnumerator processWWWAssetBundleCache(string url, Hash128 hash, uint crc, IObserver<WWWAccessor> obs,
            CancellationToken cancel)
        {
            // Unity's cache is consulted before downloading. process never completes the stream,
            // so completion is sent here unless the load was cancelled.
            var req = WWW.LoadFromCacheOrDownload(url, hash, crc);
            var www = new WWWAccessor(req, string.Empty);

            var ie = process(req, www, obs, cancel);

            while(ie.MoveNext()) {
                yield return null;
            }

            if(cancel.IsCancellationRequested) {
                yield break;
            }

            obs.OnCompleted();
        }

        static IEnumerator processWWWAssetBundle(string url, IObserver<WWWAccessor> obs, CancellationToken cancel)
        {
            var req = new UnityEngine.WWW(url);
            var www = new WWWAccessor(req, string.Empty);

            var ie = process(req, www, obs, cancel);

            while(ie.MoveNext()) {
                yield return null;
            }

            // Completes even when cancelled, unlike processWWWAssetBundleCache.
            obs.OnCompleted();
        }

        #region Process
        /// <summary>
        /// Polls a WWW until it is done, emitting on each progress change. It never completes or
        /// raises an error itself; the callers decide. A WWW error only skips the final OnNext, as
        /// the note below explains.
        /// </summary>
        static IEnumerator process(WWW req, WWWAccessor www, IObserver<WWWAccessor> obs, CancellationToken cancel)
        {
            obs.OnNext(www);

            var progress = 0f;
            while(!req.isDone) {
                if(progress != req.progress) {
                    progress = req.progress;

                    obs.OnNext(www);
                }

                yield return null;
            }

            if(cancel.IsCancellationRequested) {
                req.Dispose();
                yield break;
            }

            if(!string.IsNullOrEmpty(req.error)) {
                // Note : proxyの場合errorがあっても正規のデータが返ってくるので、一旦無視
                yield return null; 
            } else {
                obs.OnNext(www);
            }

        }

        /// <summary>
        /// Same polling as process for WWW, but an error is sent to obs; it is used for the retry
        /// against the asset host.
        /// </summary>
        static IEnumerator processTW(WWW req, WWWAccessor www, IObserver<WWWAccessor> obs, CancellationToken cancel)
        {
            obs.OnNext(www);

            var progress = 0f;
            while(!req.isDone) {
                if(progress != req.progress) {
                    progress = req.progress;

                    obs.OnNext(www);
                }

                yield return null;
            }

            if(cancel.IsCancellationRequested) {
                req.Dispose();
                yield break;
            }

            if(!string.IsNullOrEmpty(req.error)) {
                obs.OnError(new Exception(req.error));
            } else {
                obs.OnNext(www);
            }

        }

        /// <summary>
        /// On cancellation the loaded bundle is unloaded with false, which keeps objects already
        /// taken from it. Otherwise the accessor is emitted once more and the stream completes.
        /// </summary>
        static IEnumerator process(AssetBundleCreateRequest req, WWWAccessor www, IObserver<WWWAccessor> obs, CancellationToken cancel)
        {
            obs.OnNext(www);

            var progress = 0f;
            while(!req.isDone) {
                if(progress != req.progress) {
                    progress = req.progress;

                    obs.OnNext(www);
                }

                yield return null;
            }

            if(cancel.IsCancellationRequested) {
                req.allowSceneActivation = false;
                if(req.isDone) {
                    if(req.assetBundle != null) {
                        req.assetBundle.Unload(false);
                    }
                }
                yield break;
            }

            obs.OnNext(www);
            obs.OnCompleted();
        }

        /// <summary>
        /// Writes to a randomly named file in a temporary directory and moves it onto the real path
        /// only in complete(), so the destination never holds a half-written file. Dispose removes
        /// the temporary file if it still exists; the finalizer path does nothing.
        /// </summary>
        class FileWriter : IDisposable
        {
            FileStream file_;
            Stream streamSync_;
            BinaryWriter bw_;

            string tmpPath_;
            string realPath_;
            SingleAssignmentDisposable disposable_;

            public FileWriter()
            {
            }

            ~FileWriter() { Dispose(false); }

            protected virtual void Dispose(bool disposing)
            {
                if(!disposing) {
                    return;
                }

                try {
                    close();

                    if(!string.IsNullOrEmpty(tmpPath_) && File.Exists(tmpPath_)) {
                        File.Delete(tmpPath_);
                    }
                } catch(Exception) {
                }
            }

            public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

            bool isComplete_ = false;
            bool isWriteComplete_ = false;
            /// <summary>
            /// Opening again closes the previous stream first. The application-quit subscription
            /// disposes the writer, so no temporary file is left if the app exits mid-write. If
            /// creating the file fails, the writer is closed and the exception rethrown.
            /// </summary>
            public bool open(string path, string tmpPath)
            {
                close();
                try {
                    realPath_ = path;
                    tmpPath_ = tmpPath + "/" + Path.GetRandomFileName();
                    
                    file_ = new FileStream(tmpPath_, System.IO.FileMode.Create, System.IO.FileAccess.Write);

                    disposable_ = new SingleAssignmentDisposable();
                    disposable_.Disposable = MainThreadDispatcher.OnApplicationQuitAsObservable().Subscribe(_ => {
                       
                        // 名称変更されている可能性があるので、変更先の名称とExceptionの発生有無に関係なく
                        // ファイルを削除する
                        // Dispose(true)だと二重でErrorが出るので注意
                        Dispose();
                    });
                } catch(Exception ex) {
                    close();
                    throw ex;
                }

                return  true;
            }

            /// <summary>
            /// Also ends the quit subscription. It neither deletes nor moves any file, and every
            /// step checks for null, so it can be called repeatedly.
            /// </summary>
            public void close()
            {
                if(disposable_ != null) {
                    disposable_.Dispose();
                }
                disposable_ = null;
                if(file_ != null) {
                    file_.Flush();
                }
                if(file_ != null) {
                    file_.Close();
                }
                if(file_ != null) {
                    file_.Dispose();
                }
                bw_ = null;
                streamSync_ = null;
                file_ = null;
            }

            /// <summary>
            /// Runs only once; later calls return the first result. An existing file at the real
            /// path is deleted before the move. An empty or missing temporary file is not moved and
            /// gives false, as does any I/O exception.
            /// </summary>
            public bool complete()
            {
                if(isComplete_) {
                    return isWriteComplete_;
                }

                try {
                    isComplete_ = true;
                    close();

                    if(!string.IsNullOrEmpty(realPath_) && File.Exists(realPath_)) {
                        File.Delete(realPath_);
                    }

                    var fileInfo = new FileInfo(tmpPath_);
                    isWriteComplete_ = fileInfo.Exists && fileInfo.Length > 0;
                    if(isWriteComplete_) {
                        File.Move(tmpPath_, realPath_);
                    }
                } catch(Exception) {
                    isWriteComplete_ = false;
                }

                return isWriteComplete_;
            }

            /// <summary>
            /// Writes nothing after close or before open, because file_ is null then.
            /// </summary>
            public void write(byte[] buf, int offset, int len)
            {
                if(file_ != null) {
                    file_.Write(buf, offset, len);
                }
            }
        }

        /// <summary>
        /// Download handler that streams received bytes into a FileWriter and counts them, so close
        /// can tell whether the expected length arrived.
        /// </summary>
        class StoreHandler : UnityEngine.Networking.DownloadHandlerScript
        {
            FileWriter writer_;

            int offset_ = 0;
            /// <summary>
            /// Stays -1 until a content length is known; close never keeps the file in that state,
            /// because it requires a positive length.
            /// </summary>
            int length_ = -1;

                IObserver<WWWAccessor> observer_;
            /// <summary>
            /// 10 MB of free space required beyond the content length.
            /// </summary>
            const int DISL_SPACE_MARGIN = (10 * 1024 * 1024);

            public StoreHandler(string path, int fileSize = 0, byte[] header = null,
                IObserver<WWWAccessor> obs = null
            ) : base()
            {
                open(path, fileSize, header, obs);
            }

            /// <summary>
            /// Passing a pooled buffer lets Unity reuse it for every ReceiveData call instead of
            /// allocating per chunk.
            /// </summary>
            public StoreHandler(string path, byte[] buffer, int fileSize = 0, byte[] header = null,
                IObserver<WWWAccessor> obs = null) : base(buffer)
            {
                open(path, fileSize, header, obs);
            }

            /// <summary>
            /// A fileSize above 0 is reported directly as the content length, for local files where
            /// no response header supplies it. Header bytes go into the file before any data but do
            /// not count toward offset_.
            /// </summary>
            void open(string path, int fileSize, byte[] header, IObserver<WWWAccessor> obs)
            {
                if(writer_ != null) {
                    writer_.Dispose();
                }
                writer_ = new FileWriter();
                writer_.open(path, Configs.ApplicationTemporaryCachePath);

                if(fileSize > 0) {
                    base.ReceiveContentLength(fileSize);
                }

                if(header != null && header.Length > 0) {
                    if(writer_ != null) { writer_.write(header, 0, header.Length); }
                }

                observer_ = obs;
            }

            /// <summary>
            /// Keeps the file only when completing and the received byte count equals a positive
            /// length_. For example, length_ 1000 with offset_ 1000 moves the file, while 999 does
            /// not. The writer is always disposed, which deletes any temporary file that was not
            /// moved.
            /// </summary>
            public bool close(bool isComplete = true)
            {
                var isSuccess = false;
                if(isComplete && length_ == offset_ && length_ > 0 && writer_ != null) {
                     isSuccess = writer_.complete();
                }
                if(writer_ != null) {
                    writer_.Dispose();
                }

                return isSuccess;
            }

            /// <summary>
            /// Data goes only to disk, so the request's in-memory data is null.
            /// </summary>
            protected override byte[] GetData()
            {
                return null;
            }

            /// <summary>
            /// Returning false for an empty chunk tells Unity to stop receiving.
            /// </summary>
            protected override bool ReceiveData(byte[] data, int dataLength)
            {
                if(data == null || data.Length < 1) {
                    return false;
                }
                if(writer_ != null) {
                    writer_.write(data, 0, dataLength);
                }
                offset_ += dataLength;
                return true;
            }

            protected override void CompleteContent()
            {
            }

            /// <summary>
            /// Example: a 50 MB length with 40 MB free gives 10 + 50 - 40 = 20, reported to
            /// observer_ as "lackOfDislSpace:20".
            /// </summary>
            protected override void ReceiveContentLength(int contentLength)
            {
                length_ = contentLength;

                // ダウンロードに必要なサイズよりディスク容量が足りなければ処理を中断する
                var freeSpace = AppInfo.FreeDiskSpace;
                if(DISL_SPACE_MARGIN + length_ > freeSpace) {
                    var extraDislSpace = (long)((DISL_SPACE_MARGIN + length_ - freeSpace) / 1024 / 1024);
                    if(observer_ != null) { observer_.OnError(new Exception("lackOfDislSpace:" + extraDislSpace)); }
                }
            }

            /// <summary>
            /// Stays 0 until a length is known; for example, 256 KB received of 1 MB gives 0.25.
            /// </summary>
            protected override float GetProgress()
            {
                return length_ > 0 ? (float)offset_ / (float)length_ : 0f;
            }
        }

        /// <summary>
        /// Decides from file contents whether a local copy must be fetched again.
        /// </summary>
        public static class AssetBundleUpdateChecker
        {
            /// <summary>
            /// Files written with a hash start with the hash string followed by a bundle signature
            /// beginning "Unity", so the first 37 bytes are compared with hashStr + "Unity" (37
            /// bytes for a 32-character hash). A missing file, or one too short to hold that, needs
            /// updating unless isUpdateOnly is set. Without a hash, the file needs updating only if
            /// it starts with "&lt;html&gt;". A null or empty path means no update.
            /// </summary>
            public static bool isUpdate(string path, string hashStr, bool isUpdateOnly)
            {
                if(string.IsNullOrEmpty(path)) {
                    return false;
                }
                var fileInfo = new FileInfo(path);

                if(!fileInfo.Exists || (!string.IsNullOrEmpty(hashStr) && fileInfo.Length <= 37)) {
                    return isUpdateOnly ? false : true;
                }


                if(string.IsNullOrEmpty(hashStr)) {
                    return isHTMLHeader(path);
                }

                var buf = new byte[37];
                using(FileStream file = System.IO.File.OpenRead(path)) {
                    file.Read(buf, 0, buf.Length);
                }

                return (System.Text.Encoding.UTF8.GetString(buf) != hashStr + "Unity");
            }

            /// <summary>
            /// Reads up to 6 bytes and compares them with "&lt;html&gt;"; opening a missing file
            /// throws.
            /// </summary>
            public static bool isHTMLHeader(string path)
            {
                if(string.IsNullOrEmpty(path)) {
                    return false;
                }

                var buf = new byte[6];
                using(FileStream file = System.IO.File.OpenRead(path)) {
                    file.Read(buf, 0, buf.Length);
                }

                return (System.Text.Encoding.UTF8.GetString(buf) == "<html>");

            }

            /// <summary>
            /// Unlike isHTMLHeader, a missing file or one of 6 bytes or fewer is simply reported as
            /// not HTML.
            /// </summary>
            public static bool isHTML(string path)
            {
                if(string.IsNullOrEmpty(path)) {
                    return false;
                }

                var fileInfo = new FileInfo(path);

                if(!fileInfo.Exists || fileInfo.Length <= 6) {
                    return false;
                }

                return isHTMLHeader(path);
            }

            public static IObservable<bool> isUpdateAsync(string name, Hash128 hash)
            {
                return isUpdateAsync(name, hash.ToString());
            }

            /// <summary>
            /// The file read runs on the thread pool, and the result is delivered on the main
            /// thread.
            /// </summary>
            public static IObservable<bool> isUpdateAsync(string name, string hashStr)
            {
                return Observable.Create<bool>((obs) => {
                    return Observable.ObserveOnMainThread(Observable.Start(() => isUpdate(name, hashStr, false), Scheduler.ThreadPool))
                    .Subscribe(obs);
                });
            }

            public static IObservable<bool> isHTMLAsync(string name)
            {
                return Observable.Create<bool>((obs) => {
                    return Observable.ObserveOnMainThread(Observable.Start(() => isHTML(name), Scheduler.ThreadPool))
                    .Subscribe(obs);
                });
            }
        }
        #endregion

        /// <summary>
        /// Gives one view over whichever source produced a result: a path only, a UnityWebRequest,
        /// a WWW, an AssetBundleCreateRequest or a loaded AssetBundle. isUpdate is true for the
        /// request-based constructors and false for the path-only and loaded-bundle ones.
        /// </summary>
        public class WWWAccessor : IDisposable
        {
            /// <summary>
            /// True only while an accessor built around a loaded bundle still owns it; reading
            /// AssetBundle clears it and passes ownership to the caller.
            /// </summary>
            bool isEnableUnloadAssetBundle_ = false;

            AssetBundle assetBundle_;
            UnityEngine.Networking.UnityWebRequest webRequest_;
            WWW www_;
            AssetBundleCreateRequest assetBundleRequest_;
            public WWWAccessor(string outPath)
            {
                OutPutPath = outPath;
                isUpdate = false;
            }

            /// <summary>
            /// Marks a cancelled result, for which the getters return an empty string, null, 0 or
            /// false.
            /// </summary>
            public WWWAccessor()
            {
                this.isCancel = true;
            }

            public WWWAccessor(UnityEngine.Networking.UnityWebRequest webRequest, string outPath = "")
            {
                webRequest_ = webRequest;
                OutPutPath = outPath;
                isUpdate = true;
            }

            public WWWAccessor(WWW www, string outPath = "")
            {
                www_ = www;
                OutPutPath = outPath;
                isUpdate = true;
            }
            
            public WWWAccessor(AssetBundleCreateRequest req, string outPath = "")
            {
                assetBundleRequest_ = req;
                OutPutPath = outPath;
                isUpdate = true;
            }

            public WWWAccessor(AssetBundle req, string outPath = "")
            {
                assetBundle_ = req;
                this.isEnableUnloadAssetBundle_ = true;
                OutPutPath = outPath;
                isUpdate = false;
            }

            ~WWWAccessor()
            {
                Dispose(false);
            }

            /// <summary>
            /// Disposes the request objects and unloads an owned bundle together with its loaded
            /// objects, swallowing any errors. The finalizer path does nothing.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposing) { return; }

                try {
                    if(webRequest_ != null) {
                        webRequest_.Dispose();
                    }
                    this.webRequest_ = null;

                    if(this.www_ != null) {
                        this.www_.Dispose();
                    }
                    this.www_ = null;

                    this.assetBundleRequest_ = null;

                    if(this.isEnableUnloadAssetBundle_) {
                        if(this.assetBundle_ != null) {
                            this.assetBundle_.Unload(true);
                        }
                    }
                    this.assetBundle_ = null;
                } catch(Exception) {
                }
            }

			public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

            public string Url
            {
                get
                {
                    return this.isCancel ? string.Empty
                        : (this.webRequest_ != null ? this.webRequest_.url : (this.www_ != null ? this.www_.url : null));
                }
            }

            public string OutPutPath { get; private set; }
            public bool isCancel { get; private set; }
            public bool isUpdate { get; private set; }

            /// <summary>
            /// Reading this on a loaded-bundle accessor hands the bundle to the caller, who must
            /// then unload it.
            /// </summary>
            public AssetBundle AssetBundle
            {
                get
                {
                    if (this.isCancel) { return null; }
                    if(this.assetBundle_ != null) { this.isEnableUnloadAssetBundle_ = false;  return this.assetBundle_; }
                    if(this.assetBundleRequest_ != null) { return this.assetBundleRequest_.assetBundle; }
                    if(this.webRequest_ != null) {
                        // Only a UnityWebRequest using DownloadHandlerAssetBundle yields a bundle;
                        // binary downloads through StoreHandler give null.
                        var downloadHandler = this.webRequest_ != null ? this.webRequest_.downloadHandler as UnityEngine.Networking.DownloadHandlerAssetBundle : null;
                        return downloadHandler != null ? downloadHandler.assetBundle : null;
                    }

                    return this.www_ != null ? this.www_.assetBundle : null;
                }
            }

            public string Error
            {
                get
                {
                    if (this.isCancel) { return string.Empty; }

                    var s = string.Empty;

                    // Reading error can throw, so the exception message is returned in its place.
                    try {
                        s = this.webRequest_ != null ? this.webRequest_.error : (this.www_ != null ? this.www_.error : null);
                    } catch(Exception ex) {
                         s = ex.Message;
                    }

                    return s;
                }
            }

            public byte[] Bytes
            {
                get
                {
                    if (this.isCancel) { return null; }

                    if(this.webRequest_ != null) {
                        var downloadHandler = this.webRequest_ != null ? this.webRequest_.downloadHandler : null;
                        // StoreHandler-backed requests give null here, because their bytes go to
                        // disk.
                        return downloadHandler != null ? downloadHandler.data : null;
                    }

                    return this.www_ != null ? this.www_.bytes : null;
                }
            }

            public string Text
            {
                get
                {
                    if (this.isCancel) { return string.Empty; }

                    if(this.webRequest_ != null) {
                        var downloadHandler = this.webRequest_ != null ? this.webRequest_.downloadHandler : null;
                        return downloadHandler != null ? downloadHandler.text : null;
                    }

                    return this.www_ != null ? this.www_.text : null;
                }
            }

            public Texture2D Texture
            {
                get
                {
                    if (this.isCancel) { return null; }

                    if(this.webRequest_ != null) {
                        var downloadHandler = this.webRequest_ != null ? this.webRequest_.downloadHandler as UnityEngine.Networking.DownloadHandlerTexture : null;
                        return downloadHandler != null ? downloadHandler.texture : null;
                    }

                    return this.www_ != null ? this.www_.texture : null;
                }
            }

            public Dictionary<string, string> ResponseHeaders
            {
                get {
                    Dictionary<string, string> responseHeaders = null;
                    try {
                        // Any exception yields null.
                        responseHeaders = this.webRequest_ != null ? this.webRequest_.GetResponseHeaders() : (this.www_ != null ? this.www_.responseHeaders : null);
                    } catch {
                    }

                    return responseHeaders;
                }
            }

            public float Progress
            {
                get
                {
                    if (this.isCancel) { return 0f; }

                    if(this.assetBundle_ != null) {
                        return 1f;
                    }

                    if(this.assetBundleRequest_ != null) {
                        return 1f;
                    }
                    // Bundle sources report 1, and request sources report their own progress. An
                    // accessor with no request, such as a path-only one, reports 1 as already
                    // finished.
                    var progress = this.webRequest_ != null ? (float?)this.webRequest_.downloadProgress : (this.www_ != null ? (float?)this.www_.progress : null);
                    return progress != null ? progress.Value : 1f;
                }
            }

            public bool IsNewFile
            {
                get
                {
                    if (this.isCancel) { return false; }

                    // True only for results backed by a UnityWebRequest.
                    return null != this.webRequest_;
                }
            }

            /// <summary>
            /// process waits for this to become true before sending, so a subscriber can hold
            /// requests back by leaving it false.
            /// </summary>
            public bool IsDownloadStart { get; set; }
        }
    }
}
