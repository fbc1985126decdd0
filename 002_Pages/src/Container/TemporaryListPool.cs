/*
 * Hands out reusable List<T> scratch lists. The static alloc<T> finds the per-type pool, whose
 * alloc returns a Container that goes back to that pool, emptied, when disposed. The first lookup
 * of each type registers a disposer, and the static clear runs all disposers in reverse order to
 * reset the per-type singletons. Pool operations lock the per-type list, and registration and
 * clear lock the shared disposer list.
 */
using System;
using System.Collections.Generic;

namespace Container
{
    public static class TemporaryListPool
    {
        private static readonly List<Action> disposerList_g_ = new List<Action>();

        public static TemporaryListPool<T>.Container alloc<T>()
        {
            return getInstance<T>().alloc();
        }

        public static void clear()
        {
            lock(disposerList_g_)
            {
                for(int i = disposerList_g_.Count - 1; 0 <= i; --i)
                {
                    var disposer = disposerList_g_[ i ];
                    disposer();
                }
                disposerList_g_.Clear();
            }
        }

        private static TemporaryListPool<T> getInstance<T>()
        {
            // A present instance is returned directly. Otherwise the instance is obtained and
            // clearInstance<T> is registered, so clear can reset it later.
            var ret = Singleton<TemporaryListPool<T>>.InstanceOrNull;
            if(ret != null) return ret;
            ret = Singleton<TemporaryListPool<T>>.Instance;
            createInstance<T>();
            return ret;
        }

        private static TemporaryListPool<T> createInstance<T>()
        {
            lock(disposerList_g_)
            {
                var ret = Singleton<TemporaryListPool<T>>.Instance;
                disposerList_g_.Add(clearInstance<T>);
                return ret;
            }
        }

        private static void clearInstance<T>()
        {
            Singleton<TemporaryListPool<T>>.clear();
        }
    }

    public sealed class TemporaryListPool<T>
    {
        public        sealed class Container : IDisposable
        {
            private TemporaryListPool<T>       owner_;
            public readonly List<T> List = new List<T>();

            internal void attachOwner(TemporaryListPool<T> owner)
            {
                owner_ = owner;
            }
            
            public void Dispose()
            {
                // owner_ is cleared before the container returns to the pool, so a second Dispose
                // does nothing and the container is not pooled twice.
                if(owner_ == null) return;
                var poolOwner = owner_;
                owner_ = null;
                poolOwner.free(this);
            }
        }

        private List<Container> pool_;

        public TemporaryListPool()
        {
            pool_ = new List<Container>(1);
        }

        public Container alloc()
        {
            Container ret;
            lock(pool_)
            {
                // Reuses the most recently returned container. New ones are created only when the
                // pool is empty, and the pool has no upper bound.
                if(0 < pool_.Count)
                {
                    var lastIndex = pool_.Count - 1;
                    ret = pool_[ lastIndex ];
                    pool_.RemoveAt(lastIndex);
                }
                else
                {
                    ret = new Container();
                }
                // Attaching the owner is what lets Dispose return this container to this pool.
                ret.attachOwner(this);
            }
            return ret;
        }

        private void free(Container list)
        {
            if(list == null) return;
            // The list is cleared on return, so its contents are not visible to the next borrower.
            list.List.Clear();
            lock(pool_)
            {
                pool_.Add(list);
            }
        }
    }
}
