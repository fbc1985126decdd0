/*
 * Keeps loaded bundles in a dictionary keyed by "group:asset", where asset is the file name
 * without folder or extension, each mapped to a reference-counted Cache around an
 * AssetBundleAccessor. Loading first tries addRef, which reuses a Cache found under the same key
 * or under any key with the same asset part, so groups can share one Cache while keyRefCount_
 * records each key's share. Releases only lower counts. Actual unloading waits for
 * unloadFlushForce, which Update runs after a flush request and which drops entries whose count is
 * zero or below. clear and clearAsync unload everything and empty both dictionaries.
 */
using System;
using System.IO;

using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace IO
{
    /// <summary>
    /// アセット管理コンポーネント.
    /// Stream処理でありアセットキャッシュはMemory量使うだけで
    /// データアクセスストリームキャッシングしているだけ
    /// </summary>
    public sealed class AssetCache : MonoBehaviour
    {
        /// <summary>キャッシュコンテンツ群</summary>
        private Dictionary<string, Cache> cache_ = new Dictionary<string, Cache>();

        /// <summary>
        /// Each key's share of its Cache's count: a Cache shared by keys of several groups keeps one
        /// count for all, so a group's release takes back only its own keys' references.
        /// </summary>
        private Dictionary<string, int> keyRefCount_ = new Dictionary<string, int>();


        /// <summary>
        /// Set by unloadFlush, by unloadGroup when a key matches, and by unloadAll; Update consumes
        /// it, so removal happens on a later frame rather than inside the release call, and unload
        /// alone never sets it.
        /// </summary>
        private bool isUnloadFlush_ = false;

         /// <summary>変遷が発生した.</summary>
        private void OnDestroy()
        {
            // Destroying the component unloads every cached accessor through clearAll and empties
            // both dictionaries.
            clear();
        }

        private string getKeyName(string groupName, string assetName)
        {
            // For group "ui" and asset "Title" the key is "ui:Title"; findCache and unloadGroup
            // both rely on this ':' layout.
            return groupName + ":" + assetName;
        }

        public bool IsLoading
        {
            get
            {
                foreach (var iter in cache_)
                {
                    if (iter.Value.IsLoading)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// キャッシュあるか.
        /// </summary>
        public bool addRef(string groupName, string assetName)
        {
            var isAllSearch = false;
            // findCache tries the exact key first, then the first key in any group whose asset
            // part matches; null means the asset is cached nowhere.
            var cache = findCache(groupName, assetName, ref isAllSearch);

            if (cache == null)
            {
                return false;
            }

            // 見つかったグループファイルが違う場合は
            // 対象ファイルから参照と不整合が起きる為
            // 古いファイルに参照を増やす : ファイルが違う場合はファイル内のアセットの参照カウント違し対象ファイルは別に削除が行われる
            // An exact-key hit and a cross-group hit alike gain a reference, counted under the
            // new key too, so each group's release lowers the shared count by its own part.
            cache.addRef();

            var name = getKeyName(groupName, assetName);
            int keyRef;
            keyRefCount_.TryGetValue(name, out keyRef);
            // TryGetValue leaves keyRef at 0 for an unknown key, so a key new to this group starts
            // its share at 1.
            keyRefCount_[name] = keyRef + 1;

            // The key is pointed at the found Cache, so a cross-group hit makes this group's key
            // share that Cache.
            if (cache_.ContainsKey(name))
            {
                cache_[name] = cache;
            }
            else
            {
                cache_.Add(name, cache);
            }

            return true;
        }

        /// <summary>アセットロード</summary>
        public void load(string groupName, string assetName, AssetBundleAccessor value)
        {
            if (value == null)
            {
                return;
            }

            // Only the bare file name is kept: "Assets/ui/Title.prefab" and "Other/Title.asset"
            // both become "Title" and land on the same key.
            var name = Path.GetFileNameWithoutExtension(assetName);

            // キャッシュが存在する
            if (addRef(groupName, name))
            {
                return;
            }

            var eName = getKeyName(groupName, name);
            // A new Cache starts at count 1, matching the key's share of 1 set next.
            cache_.Add(eName, new Cache(value, name));
            keyRefCount_[eName] = 1;
        }

        /// <summary>アセットロード</summary>
        public IObservable<Unit> loadAsync(string groupName, string assetName, AssetBundle value, bool isDisableEmulation = false, bool isForceSync = false)
        {
            if (null == value)
            {
                // A null bundle completes at once with a Unit and caches nothing.
                return Observable.ReturnUnit();
            }

            var name = Path.GetFileNameWithoutExtension(assetName);

            // キャッシュが存在する
            if (addRef(groupName, name))
            {
                return Observable.ReturnUnit();
            }

            var eName = getKeyName(groupName, name);
            var cache = new Cache();
            // The entry is added before setup runs, so a second loadAsync for the same name hits
            // addRef and returns a finished Unit while the first setup may still be in progress.
            cache_.Add(eName, cache);
            keyRefCount_[eName] = 1;

            // Cache.setupAsync builds its accessor now but starts the accessor's setup only when
            // the returned observable is subscribed.
            return cache.setupAsync(value, name, isDisableEmulation, isForceSync);
        }

        /// <summary>アセットリリース</summary>
        public void unload(string groupName, string assetName)
        {
            // An empty name is ignored, and so is a name with no entry under this group's key.
            if (string.Empty == assetName)
            {
                return;
            }

            var name = Path.GetFileNameWithoutExtension(assetName);
            var eName = getKeyName(groupName, name);

            Cache cache;
            if (cache_.TryGetValue(eName, out cache) == false)
            {
                return;
            }
            // This only lowers the counts; the Cache stays in cache_ until a flush, and unload
            // does not request one.
            cache.release();
            keyRefCount_[eName]--;
        }

        /// <summary>リリース</summary>
        public void unloadGroup(string groupName)
        {
            // The prefix includes the ':', so group "ui" matches "ui:Title" but not "ui2:Title".
            var name = getKeyName(groupName, string.Empty);

            foreach (var i in cache_)
            {
                if (!i.Key.ToString().StartsWith(name)){
                    continue;
                }

                var cache = i.Value;
                // Only this group's references go; another group's key on the same Cache keeps its
                // own.
                for (var n = keyRefCount_[i.Key]; 0 < n; --n)
                {
                    cache.release();
                }
                // Zeroing the share keeps a second unloadGroup call from releasing the same
                // references again.
                keyRefCount_[i.Key] = 0;
                isUnloadFlush_ = true;
            }
        }

        /// <summary>リリース</summary>
        public void unloadAll()
        {
            foreach (var i in cache_)
            {
                var cache = i.Value;
                // releaseAll sets the shared count straight to zero, whatever shares the keys
                // held.
                cache.releaseAll();
                keyRefCount_[i.Key] = 0;
            }
            isUnloadFlush_ = true;
        }

        /// <summary>クリア(完全解放)</summary>
        public void clear()
        {
            foreach (var i in cache_)
            {
                var cache = i.Value;
                // clearAll passes true to the accessor's Unload, where clear passes false; a Cache
                // shared by several keys is unloaded on its first key and has a null asset for the
                // rest.
                cache.clearAll();
            }
            cache_.Clear();
            keyRefCount_.Clear();
        }

        /// <summary>クリア(非同期,完全解放)</summary>
        public System.Collections.IEnumerator clearAsync()
        {
            foreach (var i in new List<KeyValuePair<string, Cache>>(cache_))
            {
                var cache = i.Value;
                cache.clearAll();

                // One entry per frame; the loop walks a copy, so cache_ may change meanwhile.
                yield return null;
            }

            // The final clear catches entries added while the loop was yielding and empties both
            // dictionaries.
            clear();
        }

        /// <summary>変遷が発生した.</summary>
        private void OnApplicationQuit()
        {
            // The flush is forced here because Update may not run again before the application
            // exits.
            unloadAll();
            unloadFlushForce();
        }

        /// <summary>フレーム更新.</summary>
        private void Update()
        {
            if (isUnloadFlush_)
            {
                unloadFlushForce();
            }
        }

        /// <summary>
        /// 未使用リソース解放プッシュ。
        /// </summary>
        public void unloadFlush()
        {
            isUnloadFlush_ = true;
        }

        /// <summary>
        /// 未使用リソース解放プッシュ。
        /// </summary>
        public void unloadFlushForce()
        {
            var removes = new List<string>();

            foreach (var i in cache_)
            {
                var cache = i.Value;

                // Zero or below counts as unused; release can drive a count negative when unload
                // is called more often than references were added.
                if (cache.RefCount <= 0)
                {
                    // Every key pointing to the same unused Cache is removed; clear nulls the
                    // asset on the first key, so later keys find nothing to unload.
                    cache.clear();
                    removes.Add(i.Key);
                }
            }

            // Removal waits until the enumeration ends, since changing a Dictionary while
            // iterating over it throws.
            foreach (var i in removes)
            {
                cache_.Remove(i);
                keyRefCount_.Remove(i);
            }

            removes.Clear();

            isUnloadFlush_ = false;
        }

        public void dump()
        {
            foreach (var i in cache_)
            {
                var cache = i.Value;
            }
        }

        /// <summary>名称を指定しキャッシュアセットを検索する</summary>
        public AssetBundleAccessor getCache(string groupName, string assetName)
        {
            var isAllSearch = false;
            var cache = findCache(groupName, assetName, ref isAllSearch);

            if (cache != null)
            {
                // This is a lookup only: the count is not raised, so the caller gains no
                // reference.
                return cache.asset;
            }

            return null;
        }

        /// <summary>名称を指定しキャッシュアセットを検索する</summary>
        public Cache findCache(string groupName, string assetName, ref bool isAllSearch)
        {
            var name = Path.GetFileNameWithoutExtension(assetName);
            var eName = getKeyName(groupName, name);

            Cache retCache;
            if (cache_.TryGetValue(eName, out retCache))
            {
                return retCache;
            }

            // Set whenever the exact key misses, even when the scan below also finds nothing.
            isAllSearch = true;

            // The scan returns the first match in dictionary enumeration order and compares only
            // the second ':'-separated part of each key.
            foreach (var i in cache_)
            {
                var key = ((string)i.Key);
                var keys = key.Split(':');
                if (keys.Length < 2){
                    continue;
                }

                if (keys[1] == name )
                {
                    var cache = i.Value;
                    return cache;
                }
            }

            return null;
        }

        /// <summary> アセットキャッシュコンテンツ.
        /// AssetIOを隠蔽する
        /// AssetIO使用しない初期化パターン
        /// </summary>
        public sealed class Cache
        {
            /// <summary>デバッグ用IDカウンタ</summary>
            static private uint uniqueIdCounter_g = 0;

            /// <summary>
            /// Taken from the static counter at construction, so each Cache gets a distinct number
            /// until the uint wraps.
            /// </summary>
            public uint uniqueId = 0;

            /// <summary>アセットコンテンツ</summary>
            public AssetBundleAccessor asset;

            /// <summary>名称</summary>
            public string name;

            /// <summary>参照カウント</summary>
            private int refCount_ = 1;

            /// <summary>コンストラクタ</summary>
            public Cache()
            {
                refCount_ = 1;
                uniqueId = uniqueIdCounter_g++;
            }

            /// <summary>コンストラクタ</summary>
            public Cache(AssetBundleAccessor value, string assetName)
            {
                // データアクセスストリーム

                asset = value;
                name = assetName;
                refCount_ = 1;
                uniqueId = uniqueIdCounter_g++;
            }

            /// <summary>コンストラクタ</summary>
            public IObservable<Unit> setupAsync(AssetBundle value, string assetName, bool isDisableEmulation = false, bool isForceSync = false)
            {
                // The name and accessor are set when this is called; the accessor's own setup
                // starts only on subscription, and each subscription starts it again.
                name = assetName;

                asset = new AssetBundleAccessor();

                return Observable.Create<Unit>(
                     obs =>
                     {
                         return asset.setupAsync(value, isDisableEmulation, isForceSync).Subscribe(obs);
                     });
            }

            public int RefCount
            {
                get { return refCount_; }
            }

            /// <summary>参照カウント加算</summary>
            public void addRef()
            {
                refCount_++;
            }
            /// <summary>参照カウント減算</summary>
            public void release()
            {
                // There is no lower bound, so repeated releases go below zero, which
                // unloadFlushForce still treats as unused.
                refCount_--;
            }

            /// <summary>参照カウントをゼロにする</summary>
            public void releaseAll()
            {
                refCount_ = 0;
            }

            /// <summary>クリア(アセット情報解放)</summary>
            public void clear()
            {
                if (asset != null)
                {
                    asset.Unload(false);
                }

                name = string.Empty;
                asset = null;
            }

            /// <summary>クリア(アセット情報解放:即完全解放)</summary>
            public void clearAll()
            {
                if (asset != null)
                {
                    asset.Unload(true);
                }

                name = string.Empty;
                asset = null;
            }

            public bool IsLoading
            {
                get
                {
                    // Returns false once the asset has been cleared, since a null accessor counts
                    // as not loading.
                    return asset != null && asset.IsLoading;
                }
            }
        }
    }
}
