/*
 * Mutable reference-type pair and triple with public fields; because they are classes, every
 * holder of one instance sees any change to its items.
 */
namespace Container
{
    /// TupleSt の class 版 (要素は書き換えられる)
    public class Tuple<T1, T2>
    {
        public T1 item1;
        public T2 item2;

        public Tuple(T1 item1, T2 item2)
        {
            this.item1 = item1;
            this.item2 = item2;
        }
    }

    public class Tuple<T1, T2, T3>
    {
        public T1 item1;
        public T2 item2;
        public T3 item3;

        public Tuple(T1 item1, T2 item2, T3 item3)
        {
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
        }
    }
}
