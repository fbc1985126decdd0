/*
 * An object pool that grows on demand. When alloc finds no free item, it adds a batch through the
 * creation function kept from setup and then defers to the base pool. Growth stops at the
 * configured maximum, after which alloc returns the default item.
 */
using System;
using UnityEngine;

namespace Container
{
    public class FlexibleObjectPool<T> : ObjectPool<T>
    {
        private Func<int, T> newFunc_ = null;
        private int          capacityMax_;

        public FlexibleObjectPool() {}

        public FlexibleObjectPool(int capacity, T defaultItem, Func<int, T> newFunc)
        {
            setup(capacity, defaultItem, newFunc);
        }

        public override void setup(int capacity, T defaultItem, Func<int, T> newFunc)
        {
            setup(capacity, int.MaxValue, defaultItem, newFunc);
        }

        public void setup(int capacity, int capacityMax, T defaultItem, Func<int, T> newFunc)
        {
            base.setup(capacity, defaultItem, newFunc);
            newFunc_     = newFunc;
            capacityMax_ = capacityMax;
        }

        public override T alloc()
        {
            if(Frees.Count <= 0)
            {
                // The batch doubles the pool but stays within the maximum: with Capacity 4 and
                // maximum 10 it adds 4, then 2, then 0, and an empty pool adds 1.
                int size = Mathf.Min(capacityMax_ - Capacity, (0 < Capacity) ? Capacity : 1);
                addCapacity(size, newFunc_);
            }

            return base.alloc();
        }
    }
}
