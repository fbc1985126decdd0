// Stand-in for UniRx's UniRx.Disposable: Create (runs an action once on Dispose) and Empty.
using System;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = new AnonymousDisposable(null);

        public static IDisposable Create(Action disposeAction) { return new AnonymousDisposable(disposeAction); }

        sealed class AnonymousDisposable : IDisposable
        {
            Action action;
            public AnonymousDisposable(Action action) { this.action = action; }
            public void Dispose()
            {
                var a = action;
                action = null;
                if (a != null) a();
            }
        }
    }
}
