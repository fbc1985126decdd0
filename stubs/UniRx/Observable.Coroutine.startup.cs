// Stand-in for UniRx's Observable.ToYieldInstruction(IEnumerator): waits in a coroutine for another coroutine run on
// the MainThreadDispatcher (Login.cs waits so for its account check).
using System.Collections;

namespace UniRx
{
    public static partial class Observable
    {
        public static ObservableYieldInstruction<Unit> ToYieldInstruction(this IEnumerator coroutine)
        {
            return coroutine.ToObservable().ToYieldInstruction();
        }
    }
}
