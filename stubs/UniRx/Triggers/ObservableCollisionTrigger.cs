// Stand-in for UniRx's UniRx.Triggers.ObservableCollisionTrigger: tells each OnCollisionEnter of its GameObject.
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableCollisionTrigger : MonoBehaviour
    {
        Subject<Collision> onCollisionEnter;

        void OnCollisionEnter(Collision collision) { if (onCollisionEnter != null) onCollisionEnter.OnNext(collision); }

        void OnDestroy() { if (onCollisionEnter != null) onCollisionEnter.OnCompleted(); }

        public IObservable<Collision> OnCollisionEnterAsObservable() { return onCollisionEnter ?? (onCollisionEnter = new Subject<Collision>()); }
    }
}
