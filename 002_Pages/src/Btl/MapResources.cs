/*
 * Loads a battle map through a cache sized by device memory, plus up to three optional shared
 * effect objects, and returns them together as a Result. load waits on Update until no background
 * load is pending, then runs the map load and the optional-item load in parallel. touch touches
 * the map's cache entry and, on Hi memory or above, starts a background load of the optional items
 * so later load calls reuse them; below Hi they are cleared after each load.
 */
using System;
using UnityEngine;
using UniRx;

namespace Btl
{
    public sealed class MapResources : MonoBehaviourEx
	{
		public struct Result
		{
			public GameObject map;
			public GameObject auraSky;
			public GameObject exteriorMarker;
			public GameObject alertMarker;
		}

		private sealed class MapCache : ResourcesCache<MapCache>
		{
			override public int CacheCntMax
			{
				get {
					// Middle keeps 3 maps, Hi 7 and Amazing 12; any other tier yields 0.
					switch(AppInfo.SystemMemorySizeType)
					{
					case AppInfo.MemorySizeType.Middle:  return  3;
					case AppInfo.MemorySizeType.Hi:      return  7;
					case AppInfo.MemorySizeType.Amazing: return 12;
					}
					return 0;
				}
			}
		}

		private sealed class OtherItemCaches
		{
			private const string AURASKY_FNAME = "sfx1_AuraBattleSky_001";
			private const string EXT_MKR_FNAME = "MoveRange_02";
			private const string ALT_MKR_FNAME = "MoveRange_01";
			

			public GameObject AuraSky { get; private set; }
			public GameObject ExtMkr { get; private set; }
			public GameObject AltMkr { get; private set; }


			public IObservable<Unit> load(bool useAuraSky, bool useExtMkr, bool useAltMkr)
			{
				var pass = new[] {
					(useAuraSky ?       loadCore(AuraSky, AURASKY_FNAME, r=> AuraSky=r) : Observable.ReturnUnit()),
					(useExtMkr  ? loadCore(ExtMkr, EXT_MKR_FNAME, r=> ExtMkr=r) : Observable.ReturnUnit()),
					(useAltMkr  ?    loadCore(AltMkr, ALT_MKR_FNAME, r=> AltMkr=r) : Observable.ReturnUnit()),
				};
				return Observable.WhenAll(pass).Select(_=> Unit.Default);
			}


			public void clear()
			{
				AuraSky = null;
				ExtMkr = null;
				AltMkr = null;
			}

			private IObservable<Unit> loadCore(GameObject tgt, string name, Action<GameObject> cb)
			{
				// An already loaded object is reused without a new request.
				if(tgt != null) return Observable.ReturnUnit();

				return SceneResources.loadAsync<GameObject>(name).Do(cb).Select(_=> Unit.Default);
			}
		}

		private IDisposable       loadingHdl_;
		private OtherItemCaches      caches_ = new OtherItemCaches();

		public IObservable<Result> load(string mapCode, bool useAuraSky, bool useExtMkr, bool useAltMkr)
		{
			// Waiting for the first Update with no loadingHdl_ keeps this from running alongside a
			// touch-started load of the same fields.
			return UpdateAsObservable()
				.First(_=> (null == loadingHdl_))
				.SelectMany(_=> Observable.WhenAll(
					ResourcesCache<MapCache> .Instance.load(Configs.AssetPathConverter.convertAssetBundlePath(mapCode, false), mapCode),
					caches_.load(useAuraSky, useExtMkr, useAltMkr).Select(__=> (GameObject)null))
				)
				.Select(r=> new Result { map=r[0], auraSky=caches_.AuraSky, exteriorMarker=caches_.ExtMkr, alertMarker=caches_.AltMkr, })
				.Do(_=>
				{
					if(!IsCacheOtherItem)
					{
						caches_.clear();
					}
				})
			;
		}

		public void touch(string mapCode, bool useAuraSky, bool useExtMkr, bool useAltMkr)
		{
			ResourcesCache<MapCache>.Instance.touch(Configs.AssetPathConverter.convertAssetBundlePath(mapCode, false), mapCode);
            if(IsCacheOtherItem)
			{
				if(null != loadingHdl_)
				{
					// A second touch while a load is still pending is reported as an error and
					// skipped.
					Diagnostics.Error.stop(string.Empty, null);
					return;
				}
				var hdl = new SingleAssignmentDisposable();
				loadingHdl_ = hdl;
				// Finally clears the handle only if it still belongs to this load, so a newer
				// handle is not wiped.
				hdl.Disposable = caches_.load(useAuraSky, useExtMkr, useAltMkr).Finally(()=> { if(loadingHdl_ == hdl) loadingHdl_ = null; }).Subscribe();
			}
		}


		private static bool IsCacheOtherItem { get { return (AppInfo.MemorySizeType.Hi<=AppInfo.SystemMemorySizeType ); } }


		private void OnDestroy()
		{
			if(null != loadingHdl_)
			{
				loadingHdl_.Dispose();
			}
			loadingHdl_ = null;
			caches_.clear();
		}
	}
}
