/*
 * A pool that pre-creates items through a factory and moves them between a free list and an active
 * list. alloc takes the most recently freed item, and free and freeAll put items back. setup must
 * run before use, since the parameterless constructor leaves both lists null. With no free item
 * left, alloc returns the default item given to setup without tracking it.
 */
using System;
using System.Collections.Generic;

namespace Container
{
    public class ObjectPool<T>
    {
        private List<T> frees_;
        private List<T> actives_;

        public ObjectPool() {}

        public ObjectPool(int capacity, T defaultItem, Func<int, T> newFunc)
        {
            setup(capacity, defaultItem, newFunc);
        }

        public virtual void setup(int capacity, T defaultItem, Func<int, T> newFunc)
        {
            DefaultItem = defaultItem;
            frees_      = new List<T>(capacity);
            actives_    = new List<T>(capacity);
            Capacity    = 0;
            addCapacity(capacity, newFunc);
        }
        
        protected void addCapacity(int size, Func<int, T> newFunc)
        {
            // newFunc receives the current Capacity, so items get indices 0, 1, 2 and so on across
            // successive calls.
            for(int i = size - 1; 0 <= i; --i)
            {
                var item = newFunc(Capacity);
                frees_.Add(item);
                ++Capacity;
            }
        }

        public virtual T alloc()
        {
            if(frees_.Count <= 0) return DefaultItem;
            int last = frees_.Count - 1;
            T item = frees_[ last ];
            frees_.RemoveAt(last);
            actives_.Add(item);
            return item;
        }

        public void free(T item)
        {
            // A null item is ignored, so handing back a null default item has no effect.
            if(item == null) return;
            frees_.Add(item);
            actives_.Remove(item);
        }

        public void freeAll(Action<T> onFree)
        {
            // onFree sees each active item, newest first, before it returns to the free list.
            for(int i = actives_.Count - 1; 0 <= i; --i)
            {
                var item = actives_[ i ];
                if(onFree != null)
                {
                    onFree(item);
                }
                frees_.Add(item);
            }
            actives_.Clear();
        }

        public void freeAll()
        {
            freeAll(null);
        }

        public T DefaultItem { get; private set; }
        /// <summary>
        /// Both properties hand out the live internal lists, not copies.
        /// </summary>
        public IList<T> Actives { get { return actives_; } }
        public IList<T> Frees { get { return frees_; } }
        public int Capacity { get; private set; }
    }
}
