/*
 * Wraps downloads, file reads, asset bundle loads and Resources loads as UniRx observables, and
 * most of them do no work until subscribed. Installs ask the Loader service on the main thread to
 * fetch a URL and emit its result as a string, which the PNG and binary helpers then use as a file
 * path to read from disk. Asset bundle loads first look in a static dictionary keyed by the URL's
 * hash code, then in the AssetCache service, and only then go to the Loader. The Loader path
 * registers a new reference-counted entry in the dictionary, and that entry's release action
 * removes it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UniRx;
using Container;

namespace IO
{
    /// <summary>
    /// 非同期アセットローダー
    /// </summary>
    public static class AsyncAssetLoader
    {
        // キャッシュ
        private static Dictionary<int, RefCountDisposable<AssetBundleAccessor>> assetBundleCache_g
            = new Dictionary<int, RefCountDisposable<AssetBundleAccessor>>();

        // ダウンロードしてアセットを更新する
        public static IObservable<string> installAssetAsync(string url, Loader.DownLoadStatus status = null, bool isForce = false, AssetBundleManifestAccessor.Param? manifest = null)
        {
            // The work starts only when subscribed, and disposing the subscription disposes the
            // core's disposable, which cancels the Loader request.
            return Observable.Create<string>(obs =>
            {
                // メインスレッドでキャッシュを操作する
                return Observable.ReturnUnit().ObserveOnMainThread()
                    .SelectMany(_ => installAssetAsyncCore(url, isForce, status, manifest))
                    .Subscribe(obs);
            });
        }

        // キャッシュされていないリストを作る
        // スレッドプールで起動
        public static IObservable<List<KeyValuePair<string, AssetBundleManifestAccessor.Param?>>> createUncachedList(
            List<KeyValuePair<string, AssetBundleManifestAccessor.Param?>> list,
            bool isUpdateOnly,
            bool isUseManifest = true)
        {
            // The filter runs once per subscription, and the resulting list reaches the subscriber
            // as one value on the main thread.
            return Observable.Create<List<KeyValuePair<string, AssetBundleManifestAccessor.Param?>>>(obs =>
            {
                Observable.Start(() =>
                {
                    return list.Where(i =>
                    {
                        // Only the file name of each key is kept and joined onto AppInfo.DiskPath,
                        // so "bundles/ui.bundle" is checked as DiskPath plus "ui.bundle", and keys
                        // in different folders with the same file name map to one file.
                        var path = Path.Combine(AppInfo.DiskPath, Path.GetFileName(i.Key));
                        // An entry stays in the list when isUpdate returns true; the manifest hash
                        // is passed only if isUseManifest is set and the entry has a Param,
                        // otherwise null.
                        return DownLoader.AssetBundleUpdateChecker.isUpdate(
                            path, isUseManifest ? i.Value?.HashString : null, isUpdateOnly);
                    }).ToList();
                }, Scheduler.ThreadPool).ObserveOnMainThread().Subscribe(obs); // メインスレッドで通知する

                // Disposable.Empty is returned, so disposing the subscription does not stop the
                // filter once it has started.
                return Disposable.Empty;
            });
        }

        // アセットリストをダウンロードする
        public static IObservable<double> installAssetsAsync(IEnumerable<KeyValuePair<string, AssetBundleManifestAccessor.Param?>> paramList, bool isUseManifest = true)
        {
            // count sets the number of status objects and the final value emitted; paramList is
            // enumerated again below, so both passes must see the same items in the same order.
            var count = paramList.Count();
            // One status per entry, in the same order as paramList, so statusList[i] belongs to
            // the i-th install below.
            var statusList = Enumerable.Range(0, count).Select(_ => new Loader.DownLoadStatus()).ToList();
            // CombineLatest emits only after every status has reported once, then sums the latest
            // values; with three items at 0.5, 1 and 0 the stream emits 1.5.
            var statusStrem = statusList.Select(i => i.OnUpdateAsObservable().Select(j => (double)j)).CombineLatest().Select(i => i.Sum());
            // installAssetAsync is lazy, so building this array starts no download; they all begin
            // when WhenAll is subscribed.
            var loadStrm = paramList.Select((p,i) => AsyncAssetLoader.installAssetAsync(p.Key, statusList[i], false, isUseManifest ? p.Value : null)).ToArray();

            return Observable.Create<double>(obs =>
            {
                // The progress subscription is not kept, so it cannot be disposed through this
                // observable.
                statusStrem.Subscribe(i => obs.OnNext((double)i));
                // When every install has finished, the emitted value is count itself, which
                // matches the summed progress when each item reports 1; any install error goes to
                // OnError.
                loadStrm.WhenAll().Subscribe(_ => { obs.OnNext((double)count); obs.OnCompleted(); }, obs.OnError);

                // Disposing the subscription cancels neither the downloads nor the progress
                // forwarding.
                return Disposable.Empty;
            });
        }

        // png画像のダウンロード
        public static IObservable<UnityEngine.Texture2D> downloadPNGAsync(string url, Loader.DownLoadStatus status = null, bool isForce = true)
        {
            // isForce defaults to true here, unlike installAssetAsync, and the string the install
            // emits is passed on as the path of the PNG to read.
            return Observable.Create<UnityEngine.Texture2D>(obs =>
            {
                return installAssetAsync(url, status, isForce)
                    .SelectMany(loadPNGFileAsync)
                    .Subscribe(obs);
            });
        }

        // バイナリアセットのダウンロード
        public static IObservable<byte[]> downloadBinaryAssetAsync(string url, Loader.DownLoadStatus status = null, bool isForce = true)
        {
            // Same chain as the PNG download, but the installed file at the emitted path is
            // returned as raw bytes.
            return Observable.Create<byte[]>(obs =>
            {
                return installAssetAsync(url, status, isForce)
                    .SelectMany(loadBinaryFileAsync)
                    .Subscribe(obs);
            });
        }

        // バイナリファイルを読み込み
        public static IObservable<byte[]> loadBinaryFileAsync(string path)
        {
            return Observable.Create<byte[]>(obs =>
            {
                // The read runs on the thread pool, and subscribers receive the single value,
                // an error or the completion from there.
                return Observable.Start(() => File.ReadAllBytes(path)).Subscribe(obs);
            });
        }

        // PNGファイルテクスチャを読み込み
        public static IObservable<UnityEngine.Texture2D> loadPNGFileAsync(string path)
        {
            // The bytes are read through Observable.Start and brought back with
            // ObserveOnMainThread, because Unity textures have to be created on the main thread.
            return Observable.Create<UnityEngine.Texture2D>(obs =>
            {
                return Observable.Start( () => File.ReadAllBytes(path) ).ObserveOnMainThread().Subscribe(bin =>
                {
                    // A PNG file needs at least 24 bytes to hold the width and height: an 8-byte
                    // signature, 4 bytes of chunk length, 4 bytes of chunk type, then 4 bytes each
                    // for width and height.
                    if(bin.Length < 24)
                    {
                        obs.OnError(new System.SystemException("invalid png file") );
                        return;
                    }

                    // Offset 16 is where the IHDR width starts in a standard PNG.
                    var pos = 16;
                    var w = 0;
                    var h = 0;

                    // Both values are read big-endian, so the bytes 00 00 01 00 give w = 256.
                    for (var i = 0;i < 4;i++)
                        w = (w << 8) + bin[pos++];
                    for (var i = 0;i < 4;i++)
                        h = (h << 8) + bin[pos++];

                    // The texture is created at the header's size, and LoadImage then decodes the
                    // whole file into it.
                    var tex = new UnityEngine.Texture2D(w, h);
                    tex.LoadImage(bin);

                    obs.OnNext(tex);
                    obs.OnCompleted();
                }, obs.OnError);
            });
        }

        /// <summary>
        /// Each URL that the source emits starts its own bundle load on the main thread, and every
        /// result goes to this one subscriber.
        /// </summary>
        public static IObservable<RefCountDisposable<AssetBundleAccessor>> loadAssetBundleAsync(IObservable<string> url, Loader.DownLoadStatus status = null, bool isUseMemoryCache = false)
        {
            return Observable.Create<RefCountDisposable<AssetBundleAccessor>>(obs =>
            {
                return url.ObserveOnMainThread().SelectMany(r => loadAssetBundleAsync(r, status, isUseMemoryCache)).Subscribe(obs);
            });
        }

        // キャッシュタイプのAssetBundleをロード
        public static IObservable<RefCountDisposable<AssetBundleAccessor>> loadAssetBundleAsync(string url, Loader.DownLoadStatus status = null, bool isUseMemoryCache = false)
        {
            // The key is the hash code of the URL string, the same key that
            // loadAssetBundleAsyncCore uses to register entries.
            var cache = getCache(url.GetHashCode());
            // On a hit the count is raised when this method is called, before the returned
            // observable is subscribed.
            if(cache != null)
            {
                // キャッシュ有り
                cache.addRef(); // キャッシュを参照カウントアップ
                // No download happens here: setupAsync runs on the cached accessor, status jumps
                // straight to 1.0, and the cached entry itself is emitted.
                return Observable.Create<RefCountDisposable<AssetBundleAccessor>>(observer =>
                {
                    // キャッシュをオブザーバーに伝播
                    return Observable.ReturnUnit()
                        .SelectMany(_ => cache.getDisposableWeakReference().setupAsync())
                        .Do(_ =>
                        {
                            if (status != null) status.update(1.0f);
                        })
                        .Subscribe(_ => observer.OnNext(cache), observer.OnError, observer.OnCompleted);
                });
            }
            else
            {
                // キャッシュ無し
                var assetBundleCache = ServiceLocator<AssetCache>.Instance.getCache("", url);
                // The AssetCache service is asked second, with an empty first argument; an entry
                // made from its result is not put into assetBundleCache_g, so the next call asks
                // AssetCache again.
                if (assetBundleCache != null)
                {
                    cache = new RefCountDisposable<AssetBundleAccessor>(assetBundleCache).addRef();
                    return Observable.Create<RefCountDisposable<AssetBundleAccessor>>(observer =>
                    {
                        // キャッシュをオブザーバーに伝播
                        return cache.getDisposableWeakReference().setupAsync()
                            .Subscribe(_ => observer.OnNext(cache), observer.OnError, observer.OnCompleted);
                    });
                }
                // Neither cache has the bundle, so the Loader fetches it through
                // loadAssetBundleAsyncCore.
                return Observable.Create<RefCountDisposable<AssetBundleAccessor>>(obs =>
                {
                    // 参照カウント管理
                    var subscription = new SingleAssignmentDisposable();
                    // Disposing the result disposes the core load and releases the reference taken
                    // at delivery.
                    return new CompositeDisposable(
                        Observable.ReturnUnit()
                            .SelectMany(_ => loadAssetBundleAsyncCore(url, status, isUseMemoryCache))
                            .Subscribe(r =>
                            {
                                // Each delivered entry gets one more reference, held until the
                                // subscription is disposed; SingleAssignmentDisposable takes one
                                // assignment, so this expects one result per subscription.
                                subscription.Disposable = r.addRef();
                                obs.OnNext(r);
                            }, obs.OnError, obs.OnCompleted),
                        subscription
                        );
                });
            }
        }

        // アセットバンドルからアセットを取得
        public static IObservable<T[]> loadAssetBundleAssetsAsync<T>(IObservable<string> url, List<string> assetNames) where T : UnityEngine.Object
        {
            // An empty name list returns an empty array at once and never touches the bundle.
            if (assetNames.Count == 0)
            {
                return Observable.Return<T[]>(Enumerable.Empty<T>().ToArray());
            }

            return Observable.Create<T[]>(obs =>
            {
                // 解放しない
                var subj = loadAssetBundleAsync(url);
                // Publish and RefCount share one bundle subscription among all asset loads, so the
                // bundle is requested once per outer subscription. Null or empty names are
                // dropped, so the result can hold fewer items than assetNames.
                var strm = Observable.Publish(subj).RefCount();

                // アセットをロード
                var subjs = assetNames
                    .Where(i => !string.IsNullOrEmpty(i))
                    .Select(i => strm.loadAsync<T>(i))
                    .ToArray();

                // 結合イベント
                return subjs.WhenAll().ObserveOnMainThread().Subscribe(obs);
            });
        }
        /// <summary>
        /// Same as the stream overload but for a single URL; the bundle load, and on a cache hit
        /// its reference count, starts inside Create, once per subscription.
        /// </summary>
        public static IObservable<T[]> loadAssetBundleAssetsAsync<T>(string url, List<string> assetNames) where T : UnityEngine.Object
        {
            if(assetNames.Count == 0)
            {
                return Observable.Return<T[]>(Enumerable.Empty<T>().ToArray());
            }

            return Observable.Create<T[]>(obs =>
            {
                // 解放しない
                var subj = loadAssetBundleAsync(url);
                var strm = Observable.Publish(subj).RefCount();

                // アセットをロード
                var subjs = assetNames
                    .Where(i => !string.IsNullOrEmpty(i))
                    .Select(i => strm.loadAsync<T>(i))
                    .ToArray();

                // 結合イベント
                return subjs.WhenAll().ObserveOnMainThread().Subscribe(obs);
            });
        }

        /// <summary>
        /// Each subscription loads the bundle behind each emitted URL and reads one named asset
        /// from it.
        /// </summary>
        public static IObservable<T> loadAssetBundleAssetAsync<T>(IObservable<string> url, string assetName) where T : UnityEngine.Object
        {
            return Observable.Create<T>(obs =>
            {
                return loadAssetBundleAsync(url).loadAsync<T>(assetName).Subscribe(obs);
            });
        }

        /// <summary>
        /// Because loadAssetBundleAsync is called inside Create, each subscription does its own
        /// cache lookup and reference count.
        /// </summary>
        public static IObservable<T> loadAssetBundleAssetAsync<T>(string url, string assetName) where T : UnityEngine.Object
        {
            return Observable.Create<T>(obs =>
            {
                return loadAssetBundleAsync(url).loadAsync<T>(assetName).Subscribe(obs);
            });
        }

        // AssetBundle内のアセットを全てロード
        public static IObservable<T[]> loadAssetBundleAllAssetAsync<T>(IObservable<string> url) where T : UnityEngine.Object
        {
            // Loads every asset of type T from each bundle the URL stream yields.
            return Observable.Create<T[]>(obs =>
            {
                return loadAssetBundleAsync(url).loadAllAsync<T>().Subscribe(obs);
            });
        }
        /// <summary>
        /// Single-URL form, again doing its bundle lookup per subscription.
        /// </summary>
        public static IObservable<T[]> loadAssetBundleAllAssetAsync<T>(string url) where T : UnityEngine.Object
        {
            return Observable.Create<T[]>(obs =>
            {
                return loadAssetBundleAsync(url).loadAllAsync<T>().Subscribe(obs);
            });
        }

        // リソースからのロード
        public static IObservable<T> loadResourcesAsync<T>(string name, Loader.DownLoadStatus status = null) where T : UnityEngine.Object
        {
            return Observable.Create<T>(obs =>
            {
                // Resources.LoadAsync is started inside the coroutine factory, so the request
                // begins at subscription, and the coroutine is stepped on the Update frame loop.
                return Observable.FromMicroCoroutine<T>((obs2, cancel) => _loadResourcesAsync<T>(obs2, cancel, Resources.LoadAsync<T>(name), status), FrameCountType.Update).Subscribe(obs);
            });
        }
        private static IEnumerator _loadResourcesAsync<T>(IObserver<T> obs, CancellationToken cancel, ResourceRequest request, Loader.DownLoadStatus status = null) where T : UnityEngine.Object
        {
            // Progress is reset to 0 before polling so a reused status object does not show an old
            // value.
            if (status != null)
            {
                status.update(0.0f);
            }

            // The request is polled once per frame, and its progress is passed on while it runs.
            while (!request.isDone)
            {
                if (cancel.IsCancellationRequested)
                {
                    break;
                }
                if (status != null)
                {
                    status.update(request.progress);
                }
                yield return null;
            }

            // A cancelled load emits nothing at all, neither a value nor completion nor an error.
            if (cancel.IsCancellationRequested)
            {
                yield break;
            }

            try
            {
                // A name with no matching resource gives a null asset, which the cast lets
                // through, so null is emitted as the value; exceptions from the observer's calls
                // are turned into OnError.
                var assetBundle = (T)request.asset;

                if (status != null)
                {
                    status.update(1.0f);
                }

                obs.OnNext(assetBundle);
                obs.OnCompleted();
            }
            catch (System.Exception ex)
            {
                obs.OnError(ex);
            }
        }

        // 読み込んだアセットバンドルを省配置しているキャッシュから探す
        private static RefCountDisposable<AssetBundleAccessor> getCache(int urlHash)
        {
            // A missed lookup leaves cache null, which callers take as "not cached".
            RefCountDisposable<AssetBundleAccessor> cache = null;
            assetBundleCache_g.TryGetValue(urlHash, out cache);
            return cache;
        }

        // アセットバンドル読み込みの実行
        private static IObservable<RefCountDisposable<AssetBundleAccessor>> loadAssetBundleAsyncCore(string url, Loader.DownLoadStatus status, bool isUseMemoryCache)
        {
            // The Loader calls back with the loaded object, which is cast to AssetBundle and
            // attached to a cached or new accessor.
            return Observable.Create<RefCountDisposable<AssetBundleAccessor>>(obs =>
            {
                System.IDisposable cancelDispose = null;
                var handle = ServiceLocator<Loader>.Instance.load(string.Empty, url, (name, res) =>
                {
                    try
                    {
                        // The dictionary is checked again inside the callback because an entry for
                        // the same URL may have been added while the download ran.
                        var urlHash = url.GetHashCode();
                        var ab = getCache(urlHash);
                        var isUnityAssets = false;

                        if (ab == null) // キャッシュが無ければ新規作成
                        {
                            var res_ = new AssetBundleAccessor();

                            // The release action disposes the accessor only when memory caching is
                            // off, but it always removes the dictionary entry.
                            ab = new RefCountDisposable<AssetBundleAccessor>(res_, r =>
                            {
                                if (!isUseMemoryCache)
                                {
                                    r.Dispose();
                                }
                                assetBundleCache_g.Remove(urlHash);
                            });
                            // Add is safe from duplicates only because the lookup just above found
                            // no entry for urlHash.
                            assetBundleCache_g.Add(urlHash, ab);

                            // 参照カウント管理
                            var subscription = new SingleAssignmentDisposable();
                            // A temporary reference keeps the new entry alive while setup runs,
                            // and it is released on completion or error.
                            subscription.Disposable = ab.addRef();

                            cancelDispose = new CompositeDisposable(
                                res_.setupAsync((AssetBundle)res, isUnityAssets, !DownLoader.IsAssetBundleAsyncLoad).Subscribe(_ => obs.OnNext(ab),
                                e =>
                                {
                                    // On a setup error the entry is removed first, so later loads
                                    // do not get a half-built accessor.
                                    assetBundleCache_g.Remove(urlHash);
                                    subscription.Dispose();
                                    obs.OnError(e);
                                },
                                () =>
                                {
                                    subscription.Dispose();
                                    obs.OnCompleted();
                                }),
                                subscription
                                );
                        }
                        else
                        {
                            // 参照カウント管理
                            var subscription = new SingleAssignmentDisposable();
                            // An existing entry gets the same temporary reference while setupAsync
                            // runs again on its accessor with the new bundle.
                            subscription.Disposable = ab.addRef();

                            cancelDispose = new CompositeDisposable(
                                ab.getDisposableWeakReference().setupAsync((AssetBundle)res, isUnityAssets, !DownLoader.IsAssetBundleAsyncLoad).Subscribe(_ => obs.OnNext(ab),
                                () =>
                                {
                                    subscription.Dispose();
                                    obs.OnCompleted();
                                }),
                                subscription
                                );
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Anything already built is disposed before the exception is passed to the
                        // subscriber.
                        if(cancelDispose != null)
                        {
                            cancelDispose.Dispose();
                        }
                        obs.OnError(ex);
                    }
                }, status, isUseMemoryCache, true);

                // Disposing this composite also cancels the Loader request by its handle.
                return new CompositeDisposable(
                    cancelDispose ,
                    Disposable.Create(() =>
                    {
                        // InstanceOrNull is used so that disposal still works once the Loader
                        // service is gone.
                        var loader = ServiceLocator<Loader>.InstanceOrNull;
                        if (null != loader)
                        {
                            loader.cancelRequest(handle);
                        }
                    })); // キャンセル処理直結
            });
        }

        // Installの中心
        // 戻りはご自由に
        private static IObservable<string> installAssetAsyncCore(string url, bool isForce, Loader.DownLoadStatus status, AssetBundleManifestAccessor.Param? manifest)
        {
            return Observable.Create<string>(obs =>
            {
                // A forced install passes !isForce, that is false, in the flag after the 0
                // argument, and the manifest Param goes along with the status.
                var handle = ServiceLocator<Loader>.Instance.load(typeof(AsyncAssetLoader).Name, string.Empty, url, 0, !isForce, false, false, false, (_, res) =>
                {
                    try
                    {
                        // The result object's ToString is what subscribers get; the PNG and binary
                        // helpers read it as a file path.
                        obs.OnNext(res.ToString());
                        obs.OnCompleted();
                    }
                    catch (System.Exception ex)
                    {
                        // An exception thrown while notifying is passed on as OnError instead of
                        // escaping into the Loader's callback.
                        obs.OnError(ex);
                    }
                }, status, manifest);

                // キャンセルが呼ばれた際のハンドラ
                return Disposable.Create(() => { if (null != ServiceLocator<Loader>.InstanceOrNull) { ServiceLocator<Loader>.Instance.cancelRequest(handle); } });
            });
        }
    }
}
