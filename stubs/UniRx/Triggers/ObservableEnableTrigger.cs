// Stand-in for UniRx's UniRx.Triggers.ObservableEnableTrigger: tells each OnEnable of its GameObject.
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableEnableTrigger : MonoBehaviour
    {
        Subject<Unit> onEnable;

        void OnEnable() { if (onEnable != null) onEnable.OnNext(Unit.Default); }

        void OnDestroy() { if (onEnable != null) onEnable.OnCompleted(); }

        public IObservable<Unit> OnEnableAsObservable() { return onEnable ?? (onEnable = new Subject<Unit>()); }
    }
}
