/*
 * Static helpers over IList<T>: bounds-checked reads with fallbacks, in-place shuffle, filter and
 * rotation, predicate searches, and weighted random selection driven by a caller-supplied
 * Xorshift. Mutating helpers change the passed list itself. circularShift borrows a scratch list
 * from TemporaryListPool and returns it when done. Search helpers return -1 or default(T) when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using PMath;

namespace Container
{
    public static class ListHelper
    {
        public static T getOrElse<T>(IList<T> self, int index, T elseValue = default(T))
        {
            // The index is tested against 0 and Count by PMath.Statics.isIn before reading, so a
            // failed test yields elseValue instead of an indexer exception.
            if (PMath.Statics.isIn(index, 0, self.Count)) return self[ index ];
            return elseValue;
        }

        public static T firstOrElse<T>(IList<T> self, T elseValue = default(T))
        {
            return getOrElse<T>(self, 0, elseValue);
        }
        
        public static T lastOrElse<T>(IList<T> self, T elseValue = default(T))
        {
            return getOrElse<T>(self, self.Count - 1, elseValue);
        }
        
        public static void shuffle<T>(IList<T> list, Xorshift random)
        {
            for(int i = 0; i < list.Count - 1; ++i)
            {
                // j is drawn by random.range between i and the value Count - 1, so position i is
                // only swapped with itself or a later element, and earlier positions are never
                // revisited.
                int j = random.range(i, list.Count - 1);
                T work = list[i];
                list[i] = list[j];
                list[j] = work;
            }
        }
        
        public static void addRange<T>(IList<T> self, IList<T> other)
        {
            for(int i = 0; i < other.Count; ++i)
            {
                self.Add(other[i]);
            }
        }

        public static void copyFrom<T>(IList<T> self, IList<T> other)
        {
            self.Clear();
            addRange<T>(self, other);
        }

        public static void filter<T>(IList<T> self, Predicate<T> matcher)
        {
            // Walks backward so RemoveAt does not shift elements not yet visited. Items for which
            // matcher returns true are kept and the rest are removed.
            for(int i = self.Count - 1; 0 <= i; --i)
            {
                var item = self[ i ];
                if(matcher(item)) continue;
                self.RemoveAt(i);
            }
        }

        public static void findAll<T>(IList<T> self, IList<T> other, Predicate<T> matcher)
        {
            // other is cleared before self is read, so passing the same list would empty the
            // source; that case is rejected with ArgumentException.
            if(object.ReferenceEquals(self, other))
            {
                var text = string.Format("self と other は別にしないとけない.");
                throw new ArgumentException(text);
            }
            
            other.Clear();
            for(int i = 0; i < self.Count; ++i)
            {
                var item = self[ i ];
                if(!matcher(item)) continue;
                other.Add(item);
            }
        }

        /// <summary>
        /// prm is handed to matcher with each element so the comparison value travels alongside it.
        /// Returns the first matching index, or -1.
        /// </summary>
        public static int findIndex<T1, T2>(IList<T1> self, T2 prm, Func<T1, T2, bool> matcher)
        {
            for(int i = 0; i < self.Count; ++i)
            {
                T1 element = self[ i ];
                if(matcher(element, prm)) return i;
            }
            return -1;
        }

        public static T1 find<T1, T2>(IList<T1> self, T2 prm, Func<T1, T2, bool> matcher)
        {
            for(int i = 0; i < self.Count; ++i)
            {
                T1 element = self[ i ];
                if(matcher(element, prm)) return element;
            }
            return default(T1);
        }
        
        public static void circularShift<T>(IList<T> self, int shiftCount)
        {
            // The scratch list goes back to the pool when the using block disposes the container.
            using(var container = TemporaryListPool.alloc<T>())
            {
                circularShift<T>(self, shiftCount, container.List);
            }
        }

        private static void circularShift<T>(IList<T> self, int shiftCount, IList<T> workList)
        {
            // 空のリストの場合はなにもしない.
            if(self.Count == 0) return;
            
            // シフト数が0ならなにもしない.
            if(shiftCount == 0) return;

            workList.Clear();

            // 先に元のリストをコピーしないでシフト予定すると
            // self を汚してしまうため、ここでダミーの場所にコピーをとっておいて
            // 必要な場所へのコピーはその後に行う.
            int index = self.Count - shiftCount % self.Count;
            // Example: Count 4 and shiftCount 1 give index 3, so workList becomes self[3],
            // self[0], self[1], self[2], a rotation right by one. shiftCount -1 gives index 5 and
            // a rotation left by one, and a shift equal to Count leaves the order unchanged.
            for(int i = 0; i < self.Count; ++i)
            {
                int j = (index + i) % self.Count;
                workList.Add(self[ j ]);
            }

            // Copies the rotated order back, replacing the contents of self.
            copyFrom(self, workList);
        }

        // ウエイトによる重み付きランダム取得関数.
        // リストの先頭から指定ウエイトの間を範囲として連結し、
        // rndで見つかった値の範囲にいるindexを返す.
        // リスト上であたり判定を連続的にチェックして、
        // 見つかったらbreak的に返すイメージ.

        public delegate int GetWeightFromListItem<T>(T item, int index);

        public static int findIndexByWeightAndRandom<T>(IList<T> self, Xorshift rnd, GetWeightFromListItem<T> getWeight)
        {
            // An empty list yields -1 without drawing a random value.
            if(self.Count <= 0) return -1;
            
            // The first pass sums all weights. getWeight is called again in the second pass, so it
            // must return the same value for the same item and index.
            int totalWeight = 0;
            {
                int weight = 0;
                for(int i = 0; i < self.Count; ++i) // Listをアクセスするための index.
                {
                    weight      = getWeight(self[ i ], i);
                    totalWeight += weight;
                }
            }
            
            // rndはtotalWeightに対しての変量になっているので
            // totalWeightで検索した時点で見つかることはない.
            var rndValue = rnd.range(0, totalWeight - 1);

            {
                // Example: weights 2, 0, 3 give totalWeight 5. rndValue 0 or 1 returns index 0, 2
                // through 4 returns index 2, and the zero-weight item is never chosen.
                int accWeight = 0; // weight の累積値.
                for(int i = 0; i < self.Count; ++i) // Listをアクセスするための index.
                {
                    int weight = getWeight(self[ i ], i);
                    if(weight == 0) continue; // 重みが0なら何もしなくていい.

                    accWeight += weight;
                    if(rndValue < accWeight) // rndを指定するための累積ウエイトよりrndが小さければrndがヒットした.
                    {
                        return i;
                    }
                }
            }
            // Falls through to -1 when no accumulated weight exceeds rndValue.
            return -1;
        }
        
        public static T findByWeightAndRandom<T>(IList<T> self, Xorshift rnd, GetWeightFromListItem<T> weightGetter, T defaultValue)
        {
            int index = findIndexByWeightAndRandom<T>(self, rnd, weightGetter);
            // A -1 from the index search, whether from an empty list or no hit, maps to
            // defaultValue.
            if(index == -1) return defaultValue;
            return self[ index ];
        }
    }
}
