// Stand-in for the Cosmos library's coroutine helpers: waitForGet runs a getter on a pool thread, yields until it has
// finished, then hands the value on (rethrowing the getter's exception).
using System;
using System.Collections;
using System.Threading;

namespace Cosmos
{
    public static class __Coroutine
    {
        public static IEnumerator waitForGet<T>(Func<T> get, Action<T> then)
        {
            T value = default(T);
            Exception error = null;
            var done = new ManualResetEvent(false);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try { value = get(); } catch (Exception e) { error = e; }
                done.Set();
            });
            while (!done.WaitOne(0)) yield return null;
            if (error != null) throw error;
            then(value);
        }
    }
}
