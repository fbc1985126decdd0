// Stand-in for UniRx's UniRx.Observable (with UnityThreadHelper): FromCoroutine on a task distributor hands the
// coroutine to the distributor and gives back the handle that stops it.
using System;
using System.Collections;

namespace UniRx
{
    public static partial class Observable
    {
        public static IDisposable FromCoroutine(Func<IEnumerator> coroutine, UnityThreadHelper.TaskDistributor distributor)
        {
            return distributor.Dispatch(coroutine());
        }
    }
}
