/*
 * Extension method: returns the value for the key, or elseValue (by default, default(T2)) when the
 * key is absent.
 */
using System.Collections.Generic;

namespace Container
{
    public static class DictionaryHelper
    {
        public static T2 getOrElse<T1, T2>(this IDictionary<T1, T2> self, T1 key, T2 elseValue = default(T2))
        {
            T2 value;
            if (self.TryGetValue(key, out value)) return value;
            else return elseValue;
        }
    }
}
