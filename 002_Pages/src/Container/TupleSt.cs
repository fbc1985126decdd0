/*
 * A mutable value type pairing two public fields, both set by its constructor.
 */
using System.Collections.Generic;

namespace Container
{
    /// KeyValuePair の struct 版
    public struct TupleSt<T1, T2>
    {
        public T1 item1;
        public T2 item2;

        public TupleSt(T1 item1, T2 item2)
        {
            this.item1 = item1;
            this.item2 = item2;
        }
    }
}
