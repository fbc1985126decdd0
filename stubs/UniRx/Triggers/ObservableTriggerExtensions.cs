// Stand-in for UniRx's UniRx.Triggers.ObservableTriggerExtensions: the trigger streams of a component or a
// GameObject (the trigger component is added on first use); a missing or destroyed object gives an empty stream
// (OnDestroyAsObservable: one value at once).
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public static partial class ObservableTriggerExtensions
    {
        /// <summary>
        /// Update and enable streams come from a trigger component that Trigger fetches or adds, so
        /// repeated calls on one object share it; the Component overloads go through the
        /// component's gameObject.
        /// </summary>
        static T Trigger<T>(GameObject gameObject) where T : Component
        {
            var trigger = gameObject.GetComponent<T>();
            if (trigger == null) trigger = gameObject.AddComponent<T>();
            return trigger;
        }

        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return Observable.Return(Unit.Default);
            return ObservableDestroyTrigger.Of(gameObject).OnDestroyAsObservable();
        }

        public static IObservable<Unit> OnDestroyAsObservable(this Component component)
        {
            if (component == null) return Observable.Return(Unit.Default);
            return OnDestroyAsObservable(component.gameObject);
        }

        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            if (component == null) return Observable.Empty<Unit>();
            return Trigger<ObservableUpdateTrigger>(component.gameObject).UpdateAsObservable();
        }

        public static IObservable<Unit> OnEnableAsObservable(this Component component)
        {
            if (component == null) return Observable.Empty<Unit>();
            return OnEnableAsObservable(component.gameObject);
        }

        public static IObservable<Unit> OnEnableAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return Observable.Empty<Unit>();
            return Trigger<ObservableEnableTrigger>(gameObject).OnEnableAsObservable();
        }
    }
}
