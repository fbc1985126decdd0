using System;
using UnityEngine;
using UniRx;

namespace IO
{
	/// <summary>
	/// A loaded asset bundle as the caches and async loaders hand it around: set up from the bundle, loads assets
	/// from it, unloads it.
	/// </summary>
	public sealed class AssetBundleAccessor : IDisposable
	{
		AssetBundle bundle_;
		bool isForceSync_;
		int loadingCount_;

		/// <summary>
		/// True while an asset load from this bundle is running.
		/// </summary>
		public bool IsLoading
		{
			get { return loadingCount_ > 0; }
		}

		/// <summary>
		/// The bundle's operator (asset names, loads); null before setup.
		/// </summary>
		public AssetBundleOperator Operator
		{
			get { return bundle_ == null ? null : new AssetBundleOperator(bundle_); }
		}

		/// <summary>
		/// Takes the bundle; with isForceSync, later loads read synchronously. isDisableEmulation concerns editor
		/// emulation only.
		/// </summary>
		public IObservable<Unit> setupAsync(AssetBundle bundle, bool isDisableEmulation, bool isForceSync)
		{
			bundle_ = bundle;
			isForceSync_ = isForceSync;
			return setupAsync();
		}

		/// <summary>
		/// Ends once the bundle is ready; errors when it has none (already unloaded).
		/// </summary>
		public IObservable<Unit> setupAsync()
		{
			if (bundle_ == null)
			{
				return Observable.Throw<Unit>(new InvalidOperationException("asset bundle is not loaded"));
			}
			return Observable.ReturnUnit();
		}

		public IObservable<T> loadAsync<T>(string name, Loader.DownLoadStatus status) where T : UnityEngine.Object
		{
			return load(() => isForceSync_ ? null : bundle_.LoadAssetAsync(name, typeof(T)), () => bundle_.LoadAsset<T>(name),
				r => r.asset as T, status);
		}

		public IObservable<T[]> loadAllAsync<T>(Loader.DownLoadStatus status) where T : UnityEngine.Object
		{
			return load(() => isForceSync_ ? null : bundle_.LoadAllAssetsAsync(typeof(T)), () => bundle_.LoadAllAssets<T>(),
				r => Array.ConvertAll(r.allAssets, i => i as T), status);
		}

		IObservable<R> load<R>(Func<AssetBundleRequest> async, Func<R> sync, Func<AssetBundleRequest, R> result, Loader.DownLoadStatus status)
		{
			return setupAsync().SelectMany(_ =>
			{
				var request = async();
				if (request == null)
				{
					return Observable.Return(sync());
				}
				loadingCount_++;
				return Observable.FromCoroutine<R>((obs, cancel) => wait(request, result, status, obs, cancel))
					.Finally(() => loadingCount_--);
			});
		}

		static System.Collections.IEnumerator wait<R>(AssetBundleRequest request, Func<AssetBundleRequest, R> result, Loader.DownLoadStatus status, IObserver<R> obs, CancellationToken cancel)
		{
			while (!request.isDone && !cancel.IsCancellationRequested)
			{
				if (status != null) status.update(request.progress);
				yield return null;
			}
			if (cancel.IsCancellationRequested) yield break;
			if (status != null) status.update(1f);
			obs.OnNext(result(request));
			obs.OnCompleted();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (bundle_ != null)
			{
				bundle_.Unload(unloadAllLoadedObjects);
				bundle_ = null;
			}
		}

		public void Dispose()
		{
			Unload(false);
		}
	}
}
