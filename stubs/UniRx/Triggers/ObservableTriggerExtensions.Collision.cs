// Stand-in for UniRx's UniRx.Triggers.ObservableTriggerExtensions (physics): OnCollisionEnterAsObservable.
using UnityEngine;

namespace UniRx.Triggers
{
    public static partial class ObservableTriggerExtensions
    {
        public static IObservable<Collision> OnCollisionEnterAsObservable(this Component component)
        {
            if (component == null) return Observable.Empty<Collision>();
            return Trigger<ObservableCollisionTrigger>(component.gameObject).OnCollisionEnterAsObservable();
        }
    }
}
