/*
 * Wraps one AssetBundle and gives it synchronous loaders plus UniRx-based asynchronous loaders for
 * single assets, assets with sub-assets and whole-bundle loads. The synchronous Load* methods
 * return null once Bundle is null, and most overloads funnel into a few virtual methods that a
 * subclass can override. Each public async loader picks a path by Loader.LoadingPriority. At High
 * it waits one frame and loads synchronously. Otherwise it runs a micro-coroutine that polls an
 * AssetBundleRequest, reports progress to an optional DownLoadStatus and signals the observer.
 * Those coroutines raise and lower a per-instance counter behind IsLoading and the static
 * TotalAsyncLoadCount shared by all instances.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using UniRx;


namespace IO
{
    /// <summary>
    /// アセットバンドル操作.
    /// Assetsを取得するのはここで行う
    /// </summary>
    public class AssetBundleOperator
    {
        /// <summary>コンストラクタ</summary>
        public AssetBundleOperator(AssetBundle assets)
        {
            Bundle = assets;
            asyncLoadCount_ = 0;
        }

        //------------------------------------------------------------------------------
        #region Property
        public AssetBundle Bundle { get; private set; }
        /// <summary>
        /// True while at least one low-priority coroutine of this instance sits between its
        /// increment and decrement; the High-priority paths load synchronously and never touch the
        /// counter, so they never make this true.
        /// </summary>
        public bool IsLoading { get { return asyncLoadCount_ > 0; } }

        /// <summary>
        /// Static, so it sums the in-flight coroutine loads of all instances; each coroutine adds
        /// one before polling and takes one off when its request is done, clamping at zero.
        /// </summary>
        static public int TotalAsyncLoadCount
        {
            get;
            set;
        }
        #endregion
        //------------------------------------------------------------------------------
        #region Function

        /// <summary>解放</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (null != Bundle)
            {
                // @info 解放できない可能性がある(ファイルオープン中ならアンロードは待つべきである)
                if (IsLoading)
                {
                    Diagnostics.Error.stop("It was opened during reading.");
                }

                // unloadAllLoadedObjects is passed straight to AssetBundle.Unload; with true Unity
                // also destroys objects already loaded from the bundle, with false they stay
                // alive.
                Bundle.Unload(unloadAllLoadedObjects);
                // Clearing Bundle makes the guarded Load* methods return null afterwards instead
                // of touching a released bundle.
                Bundle = null;
            }
            // Reset even when Bundle was already null; a coroutine still running afterwards
            // decrements from zero, and its Mathf.Max clamp keeps the count from going to -1.
            asyncLoadCount_ = 0;
        }

        /// <summary>アセット取得</summary>
        public virtual UnityEngine.Object[] LoadAllAssets(Type type)
        {
            // A missing bundle yields null rather than an exception, so callers must check the
            // result.
            if (null == Bundle)
            {
                return null;
            }

            return Bundle.LoadAllAssets(type);
        }

        public UnityEngine.Object[] LoadAllAssets()
        {
            // typeof(UnityEngine.Object) is the base of every Unity asset type, so this asks for
            // all assets in the bundle.
            return LoadAllAssets(typeof(UnityEngine.Object));
        }

        public virtual T[] LoadAllAssets<T>() where T : UnityEngine.Object
        {
            if (null == Bundle)
            {
                return null;
            }

            return Bundle.LoadAllAssets<T>();
        }

        /// <summary>非同期アセット取得</summary>
        /// <summary>すべてのアセットを読み込む</summary>
        public AssetBundleRequest LoadAllAssetsAsync()
        {
            // The untyped and generic overloads both end in the virtual Type overload, so a
            // subclass overriding that one method changes all three.
            return LoadAllAssetsAsync(typeof(UnityEngine.Object));
        }
        /// <summary>すべてのアセットを読み込む(型付)</summary>
        public AssetBundleRequest LoadAllAssetsAsync<T>()
        {
            return LoadAllAssetsAsync(typeof(T));
        }
        /// <summary>すべてのアセットを読み込む(型付)</summary>
        public virtual AssetBundleRequest LoadAllAssetsAsync(Type type)
        {
            if (null == Bundle)
            {
                return null;
            }

            return Bundle.LoadAllAssetsAsync(type);
        }

        /// <summary>名称指定アセットを読み込む</summary>
        public UnityEngine.Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(UnityEngine.Object));
        }
        /// <summary>名称指定アセットを読み込む(型付)</summary>
        public T LoadAsset<T>(string name) where T : UnityEngine.Object
        {
            // A null result casts to null; a non-null result that is not a T makes this cast throw
            // InvalidCastException.
            return (T)LoadAsset(name, typeof(T));
        }
        /// <summary>名称指定アセットを読み込む(型付)</summary>
        public virtual UnityEngine.Object LoadAsset(string name, Type type)
        {
            if (null == Bundle)
            {
                return null;
            }

            return Bundle.LoadAsset(name, type);
        }

        /// <summary>名称指定非同期アセットを読み込む</summary>
        public virtual AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            if (null == Bundle)
            {
                return null;
            }

            return Bundle.LoadAssetAsync(name, type);
        }

        /// <summary>名称指定非同期アセットを読み込む(型付)</summary>
        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            // T has no constraint here, unlike LoadAsset<T>, so any type can be passed; it only
            // becomes the Type argument.
            return LoadAssetAsync(name, typeof(T));
        }

        /// <summary>名称指定非同期アセットを読み込む(型付)</summary>
        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, typeof(UnityEngine.Object));
        }


        //------------------------------------------------------------------------------
        #region Utility
        /// <summary>コンテンツ名検索.</summary>
        public virtual bool Contains(string name)
        {
            return Bundle.Contains(name);
        }
        /// <summary>AssetBundle内にあるAssetの名前を取得する.</summary>
        public virtual string[] GetAllAssetNames()
        {
            return Bundle.GetAllAssetNames();
        }

        /// <summary>中身を吐き出す.</summary>
        public virtual string dumpAllAssetNames()
        {
            if (Bundle == null)
            {
                return string.Empty;
            }

            var builder = new System.Text.StringBuilder();
            // Each name is followed by a line break; a bundle with no assets gives an empty
            // string, just like a missing bundle above.
            GetAllAssetNames().ToList().ForEach(i =>
            {
                builder.AppendLine(i);
            });

            return builder.ToString();
        }

        #endregion
        #endregion
        //------------------------------------------------------------------------------

        #region Function Async

        /// <summary>コールバックを使って非同期に読み込み</summary>
        public virtual IDisposable loadAsync(string name, Type type, Action<UnityEngine.Object> callback, Loader.DownLoadStatus status = null)
        {
            // At High priority no AssetBundleRequest is made: the asset is loaded synchronously
            // one frame later, status jumps straight to 1 and complete with no progress in
            // between, and the instance counter is never raised.
            if (Loader.LoadingPriority == Loader.LoadingPriorityType.High)
            {
                // NextFrame emits once and then completes, so callback runs once with the loaded
                // object (null when Bundle is gone) before the completion handler updates status.
                return Observable.NextFrame()
                    .Select(_ =>
                    {
                        return LoadAsset(name, type);
                    })
                    .Subscribe(
                    r =>
                    {
                        if (callback != null)
                        {
                            callback(r);
                        }
                    },
                    () =>
                    {
                        if (status != null)
                        {
                            status.update(1.0f);
                        }

                        if (status != null)
                        {
                            status.complete();
                        }
                    }
                );
            }

            // Otherwise a micro-coroutine polls the request; Subscribe starts it right here, so
            // LoadAssetAsync runs before this method returns, and disposing the returned
            // IDisposable sets the cancel token, which the coroutine checks only after the request
            // is done.
            return Observable.FromMicroCoroutine<UnityEngine.Object>(
                (obs, cancel) =>
                    loadAsync<UnityEngine.Object>(obs, cancel, LoadAssetAsync(name, type), this, name, status))
                        .Subscribe(
                        r =>
                        {
                            // Unlike the high-priority path, callback is not null-checked here,
                            // and an error hands null to the callback.
                            callback(r);
                        },
                        ex =>
                        {
                            if (callback != null)
                            {
                                callback(null);
                            }
                        }
            );
        }

        /// <summary>
        /// Unlike the callback overload, both paths here are wrapped in Observable.Create, so
        /// nothing loads until the result is subscribed and each subscription starts its own load.
        /// </summary>
        public virtual IObservable<T> loadAsync<T>(string name, Loader.DownLoadStatus status = null) where T : UnityEngine.Object
        {
            if (Loader.LoadingPriority == Loader.LoadingPriorityType.High)
            {
                return Observable.Create<T>(
                    obs =>
                    {
                        return Observable.NextFrame()
                             .Select<Unit, T>(_ =>
                             {
                                 return (T)LoadAsset(name, typeof(T));
                             })
                            .Subscribe(
                            r =>
                            {
                                obs.OnNext(r);
                            },
                            () =>
                            {
                                if (status != null)
                                {
                                    status.update(1.0f);
                                }

                                if (status != null)
                                {
                                    status.complete();
                                }

                                // Completion goes to the status before obs, so status.complete has
                                // already run when subscribers see OnCompleted.
                                obs.OnCompleted();
                            }
                        );
                    }
                );
            }

            return Observable.Create<T>(
                obs =>
                {
                    // Subscribe(obs) forwards the coroutine's OnNext, OnError and OnCompleted to
                    // the outer observer; disposing the outer subscription disposes this inner
                    // one.
                    return Observable.FromMicroCoroutine<T>(
                        (obs2, cancel) => loadAsync<T>(obs2, cancel, LoadAssetAsync(name, typeof(T)), this, name, status))
                            .Subscribe(obs);
                }
            );
        }

        /// <summary>
        /// Sub-asset loads call Bundle directly instead of the guarded virtual loaders, so subclass
        /// overrides of LoadAsset and LoadAssetAsync are not consulted on either path.
        /// </summary>
        public virtual IObservable<T[]> loadAssetWithSubAssetsAsync<T>(string name, Loader.DownLoadStatus status = null) where T : UnityEngine.Object
        {
            if (Loader.LoadingPriority == Loader.LoadingPriorityType.High)
            {
                return Observable.Create<T[]>(
                    obs =>
                    {
                        return Observable.NextFrame()
                             .Select(_ =>
                             {
                                 return Bundle.LoadAssetWithSubAssets<T>(name);
                             })
                            .Subscribe(
                            r =>
                            {
                                obs.OnNext(r);
                            },
                            () =>
                            {
                                if (status != null)
                                {
                                    status.update(1.0f);
                                }

                                if (status != null)
                                {
                                    status.complete();
                                }

                                obs.OnCompleted();
                            }
                        );
                    }
                );
            }

            return Observable.Create<T[]>(
                obs =>
                {
                    // The request comes from AssetBundle.LoadAssetWithSubAssetsAsync but is read
                    // by the array coroutine, which takes request.allAssets, the main asset
                    // together with its sub-assets.
                    return Observable.FromMicroCoroutine<T[]>(
                       (obs2, cancel) => loadAllAsync<T>(
                           obs2, cancel, Bundle.LoadAssetWithSubAssetsAsync<T>(name), this, status))
                        .Subscribe(obs);
                }
            );
        }


        /// <summary>アセット全体読み込み(型付)</summary>
        public virtual IObservable<T[]> loadAllAsync<T>(Loader.DownLoadStatus status = null) where T : UnityEngine.Object
        {
            if (Loader.LoadingPriority == Loader.LoadingPriorityType.High)
            {
                return Observable.Create<T[]>(
                    obs =>
                    {
                        return Observable.NextFrame()
                             .Select(_ =>
                             {
                                 // LoadAllAssets<T> returns null when Bundle is gone, and that
                                 // null is passed to obs as the value.
                                 return LoadAllAssets<T>();
                             })
                            .Subscribe(
                            r =>
                            {
                                obs.OnNext(r);
                            },
                            () =>
                            {
                                if (status != null)
                                {
                                    status.update(1.0f);
                                }

                                if (status != null)
                                {
                                    status.complete();
                                }

                                obs.OnCompleted();
                            }
                        );
                    }
                );
            }

            return Observable.Create<T[]>(
                obs =>
                {
                    // LoadAllAssetsAsync<T> is routed through the virtual Type overload, so
                    // overriding that overload changes this path too.
                    return Observable.FromMicroCoroutine<T[]>(
                        (obs2, cancel) => loadAllAsync<T>(
                            obs2, cancel, LoadAllAssetsAsync<T>(), this, status))
                        .Subscribe(obs);
                }
            );
        }
        #endregion
        //------------------------------------------------------------------------------


        #region Function Private

        /// <summary>ロード</summary>
        static private IEnumerator loadAsync<T>(IObserver<T> observer, CancellationToken cancel, AssetBundleRequest request, AssetBundleOperator op, string name, Loader.DownLoadStatus status) where T : UnityEngine.Object
        {
            // Order of a low-priority single load: status 0, both counters up, a one-frame wait,
            // progress every frame until done, status 1, counters down, then either a silent stop
            // on cancel or one of OnNext or OnError, followed in the finally block by
            // status.complete and OnCompleted.
            if (status != null)
            {
                status.update(0.0f);
            }

            ++op.asyncLoadCount_;
            ++TotalAsyncLoadCount;
            // This frame passes before the first isDone check, so even a request that is already
            // done finishes no earlier than the next frame; loadAllAsync has no such wait.
            yield return null;

            while (request.isDone == false)
            {
                if (status != null)
                {
                    status.update(request.progress);
                }

                yield return null;
            }

            if (status != null)
            {
                status.update(1.0f);
            }

            // The clamp covers Unload resetting the counter mid-load: with the count reset to 0,
            // the decrement gives -1 and Mathf.Max puts it back to 0.
            --op.asyncLoadCount_;
            op.asyncLoadCount_ = Mathf.Max(op.asyncLoadCount_, 0);

            --TotalAsyncLoadCount;
            TotalAsyncLoadCount = Mathf.Max(TotalAsyncLoadCount, 0);

            // Cancellation is only seen here, after the request has finished: the status is
            // disposed, the observer gets no signal, and the finally below is not reached because
            // the try has not begun.
            if (cancel.IsCancellationRequested)
            {
                if (status != null)
                {
                    status.dispose();
                }

                yield break;
            }

            try
            {
                // A non-null asset that is not a T throws InvalidCastException here, which the
                // catch turns into onError and OnError.
                var r = (T)request.asset;

                // A null asset, as for a name the bundle lacks, is reported as an error whose
                // message carries the name and the type.
                if (r == null)
                {
                    var ex_ = new System.Exception(
                        "リクエスト結果がnull : " + name + " type:" + typeof(T).Name);

                    if (status != null)
                    {
                        status.onError(ex_);
                    }

                    observer.OnError(ex_);
                }
                else
                {
                    observer.OnNext(r);
                }
            }
            // ローダエラー発生時
            catch (System.Exception ex)
            {
                if (status != null)
                {
                    status.onError(ex);
                }

                observer.OnError(ex);

                // After the status and observer are told, the exception propagates out of the
                // coroutine, with the finally block running first.
                throw ex;
            }
            finally
            {
                if (status != null)
                {
                    // Runs on success, on the null-result error and on a caught exception alike,
                    // so the status is completed and OnCompleted is sent after either OnNext or
                    // OnError.
                    status.complete();
                }

                observer.OnCompleted();
            }
        }

        /// <summary>ロード</summary>
        static private IEnumerator loadAllAsync<T>(IObserver<T[]> observer, CancellationToken cancel, AssetBundleRequest request, AssetBundleOperator op, Loader.DownLoadStatus status) where T : UnityEngine.Object
        {
            // Here the counters go up before status is set to 0, and polling starts without the
            // one-frame wait of the single-asset coroutine.
            ++op.asyncLoadCount_;
            ++TotalAsyncLoadCount;

            if (status != null)
            {
                status.update(0.0f);
            }

            while (request.isDone == false)
            {
                if (status != null)
                {
                    status.update(request.progress);
                }

                yield return null;
            }

            if (status != null)
            {
                status.update(1.0f);
            }

            --op.asyncLoadCount_;
            op.asyncLoadCount_ = Mathf.Max(op.asyncLoadCount_, 0);

            --TotalAsyncLoadCount;
            TotalAsyncLoadCount = Mathf.Max(TotalAsyncLoadCount, 0);

            if (cancel.IsCancellationRequested)
            {
                if (status != null)
                {
                    status.dispose();
                }

                yield break;
            }

            try
            {
                // For T equal to UnityEngine.Object the array is used as it is; for any other T,
                // Cast<T> casts each element, and the first element that is not a T throws into
                // the catch below.
                T[] ret = (typeof(T).Equals(typeof(UnityEngine.Object)))
                ? (request.allAssets as T[])
                : request.allAssets.Cast<T>().ToArray();

                // An empty array counts as failure too: a bundle with no assets of T gives Length
                // 0, and the observer receives an error instead of an empty array.
                if (ret == null || ret.Length == 0)
                {
                    var ex_ = new System.Exception("リクエスト結果がnull :  type:" + typeof(T).Name);

                    if (status != null)
                    {
                        status.onError(ex_);
                    }

                    observer.OnError(ex_);
                }
                else
                {
                    observer.OnNext(ret);
                }
            }
            // ローダエラー発生時
            catch (System.Exception ex)
            {
                if (status != null)
                {
                    status.onError(ex);
                }

                observer.OnError(ex);

                throw ex;
            }
            finally
            {
                if (status != null)
                {
                    status.complete();
                }

                observer.OnCompleted();
            }
        }
        #endregion
// ==================================================================

        /// <summary>実行中のロード数</summary>
        protected int asyncLoadCount_ = 0;
    }

}
