// Stand-in for UniRx's UniRx.Triggers.ObservableTransformHasChangedTrigger: tells, once a frame, that its
// Transform changed (Transform.hasChanged), and clears that flag.
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableTransformHasChangedTrigger : MonoBehaviour
    {
        Subject<Unit> onChanged;

        void Update()
        {
            if (!transform.hasChanged) return;
            transform.hasChanged = false;
            if (onChanged != null) onChanged.OnNext(Unit.Default);
        }

        void OnDestroy() { if (onChanged != null) onChanged.OnCompleted(); }

        public IObservable<Unit> OnChangedAsObservable() { return onChanged ?? (onChanged = new Subject<Unit>()); }
    }
}
