// Stand-in for UniRx's UniRx.Triggers.ObservableDestroyTrigger: tells its GameObject's OnDestroy and disposes
// what AddTo gave it then.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        Subject<Unit> onDestroy;
        CompositeDisposable disposables;

        bool called;

        internal static ObservableDestroyTrigger Of(GameObject gameObject)
        {
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            return trigger;
        }

        void OnDestroy()
        {
            if (called) return;
            called = true;
            if (disposables != null) disposables.Dispose();
            if (onDestroy != null)
            {
                onDestroy.OnNext(Unit.Default);
                onDestroy.OnCompleted();
            }
        }

        /// <summary>
        /// Internal here, while UniRx makes OnDestroyAsObservable and AddDisposableOnDestroy
        /// public, so code outside this assembly cannot call them.
        /// </summary>
        internal IObservable<Unit> OnDestroyAsObservable()
        {
            if (this == null || called) return Observable.Return(Unit.Default);
            return onDestroy ?? (onDestroy = new Subject<Unit>());
        }

        internal void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (called) { disposable.Dispose(); return; }
            if (disposables == null) disposables = new CompositeDisposable();
            disposables.Add(disposable);
        }
    }
}
