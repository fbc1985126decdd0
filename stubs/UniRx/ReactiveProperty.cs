// Stand-in for UniRx's UniRx.ReactiveProperty<T>: a value whose subscribers get the current value at once
// and then each change (setting an equal value notifies nobody).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        readonly Subject<T> changed = new Subject<T>();
        T value;

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                changed.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return changed.Subscribe(observer);
        }

        public void Dispose() { changed.OnCompleted(); }
    }
}
