/*
 * Creates objects lazily by name and caches them under the CRC32 hash of the name, so the factory
 * runs once per name until clear. clear passes every cached object to the release callback before
 * emptying the cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Container
{
    public class ObjectCache<T> where T : class
    {
        private Func<string, T>  create_;
        private Action<T>        release_;
        private Dictionary<uint, T> cache_ = new Dictionary<uint, T>();

        public ObjectCache()
        {
            create_  = null;
            release_ = null;
        }

        public ObjectCache(Func<string, T> create, Action<T> release)
        {
            create_  = create;
            release_ = release;
        }

        public T this[string name]
        {
            get
            {
                T obj = null;
                // Without a create callback nothing is cached, and the indexer always returns
                // null.
                if(create_ != null)
                {
                    uint key = PMath.CRC32.compute(name);
                    if(cache_.TryGetValue(key, out obj))
                    {
                        return obj;
                    }
                    obj = create_(name);
                    // Whatever create_ returns, including null, is stored and returned for later
                    // lookups of the name.
                    cache_.Add(key, obj);
                }
                return obj;
            }
        }

        public void clear()
        {
            if(release_ != null)
            {
                foreach(var data in cache_)
                {
                    release_(data.Value);
                }
            }
            cache_.Clear();
        }
    }
}
