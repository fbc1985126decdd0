// Stand-in for UniRx's ToReadOnlyReactiveProperty: keeps the last value of a stream it subscribes to at once.
using System;

namespace UniRx
{
    public static class ReactivePropertyExtensions
    {
        public static IReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source)
        {
            var property = new ReactiveProperty<T>();
            source.Subscribe(x => property.Value = x);
            return property;
        }
    }
}
