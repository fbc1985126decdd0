/*
 * A fixed-size pool of Holder slots addressed by integer handles. issue takes a free slot index
 * and returns a handle combining it with a rising counter, release frees the slot, and getByHandle
 * resolves a handle to its Holder. A handle resolves only while the slot still stores that exact
 * value, so one kept after release, or after the slot is issued again, resolves to nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace Container
{
    public class StructPool<T>
    {
        // @note int は 32bit なので 16 : 16 に分ける
        public class Holder
        {
            /// <summary>
            /// -1 marks a free slot; an issued slot stores its full handle for getIndex to compare.
            /// </summary>
            public int handle;
            public T   element;

            public Holder()
            {
                handle = -1;
            }
        }

        protected int                  counter_;
        protected Holder[]             holders_;
        protected List<int>            freeList_;
        protected List<int>            activeList_;

        public StructPool(int count)
        {
            counter_ = 0;
            holders_ = new Holder[ count ];
            freeList_ = new List<int>(count);
            activeList_ = new List<int>(count);

            for(int i = 0; i < count; ++i)
            {
                holders_[ i ] = new Holder();
                // Reversed so that issue, which pops from the end, hands out index 0 first.
                freeList_.Add(count - 1 - i); //逆順になるようにpush
            }
        }

        public int Length
        {
            get { return holders_.Length; }
        }
        
        public IList<int> ActiveList { get { return activeList_; } }

        public void clear()
        {
            freeList_.Clear();
            activeList_.Clear();
            // Refills the free list in ascending order, so after clear the highest index is issued
            // first. counter_ is kept, so new handles differ from earlier ones.
            for(int i = 0, max = Length; i < max; ++i)
            {
                holders_[ i ].handle = -1;
                freeList_.Add(i);
            }
        }

        public int issue()
        {
            if(freeList_.Count == 0)
            {
                // -1 signals that every slot is in use.
                return -1;
            }

            ++counter_;
            int last = freeList_.Count - 1;
            int index = freeList_[ last ];
            // The index sits in the low 16 bits and the counter above: index 3 with counter 5
            // gives 3 | (5 << 16) = 327683.
            int handle = (index | (counter_ << 16));
            freeList_.RemoveAt(last);
            activeList_.Add(index);
            holders_[ index ].handle = handle;
            return handle;
        }

        public bool release(int handle)
        {
            int index = getIndex(handle);
            if(index == -1)
            {
                return false;
            }
            activeList_.Remove(index);
            holders_[ index ].handle = -1;
            freeList_.Add(index);
            return true;
        }

        public Holder getByHandle(int handle)
        {
            int index = getIndex(handle);
            if(index == -1)
            {
                return null;
            }
            return holders_[ index ];
        }

        protected int getIndex(int handle)
        {
            // Masking recovers the slot index, and the equality test rejects handles whose counter
            // part no longer matches the slot.
            int index = handle & 0xffff;
            if(holders_.Length <= index || holders_[ index ].handle != handle)
            {
                return -1;
            }
            return index;
        }
    }
}
