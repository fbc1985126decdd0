// Stand-in for UniRx's UniRx.Triggers.ObservableUpdateTrigger: tells every Update of its GameObject.
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableUpdateTrigger : MonoBehaviour
    {
        Subject<Unit> update;

        void Update() { if (update != null) update.OnNext(Unit.Default); }

        void OnDestroy() { if (update != null) update.OnCompleted(); }

        public IObservable<Unit> UpdateAsObservable() { return update ?? (update = new Subject<Unit>()); }
    }
}
