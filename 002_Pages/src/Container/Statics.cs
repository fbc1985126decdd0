using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Container
{
    public static class Statics
    {
        public static T[] empAry<T>()
        {
            return Enumerable.Empty<T>() as T[];
        }

        /// <summary>
        /// UnityEngine.Random.Range with int arguments excludes the upper bound, so j covers every
        /// index from i onward. The shuffle uses Unity's global random state.
        /// </summary>
        public static void shuffle<T>(T[] ary)
        {
            for(int i = 0; i < ary.Length; ++i)
            {
                int j = UnityEngine.Random.Range(i, ary.Length);
                T work = ary[ i ];
                ary[ i ] = ary[ j ];
                ary[ j ] = work;
            }
        }

        public static void shuffle<T>(List<T> lst)
        {
            for(int i = 0; i < lst.Count; ++i)
            {
                int j = UnityEngine.Random.Range(i, lst.Count);
                T work = lst[ i ];
                lst[ i ] = lst[ j ];
                lst[ j ] = work;
            }
        }
    }
}
