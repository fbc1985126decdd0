// Stand-in for UniRx's UniRx.Scheduler: ThreadPool (a pool thread) and MainThread (the frame loop's next frame).
using System;
using System.Threading;

namespace UniRx
{
    public static class Scheduler
    {
        public static readonly IScheduler ThreadPool = new ThreadPoolScheduler();
        public static readonly IScheduler MainThread = new MainThreadScheduler();

        sealed class ThreadPoolScheduler : IScheduler
        {
            public IDisposable Schedule(Action action)
            {
                var cancel = new BooleanDisposable();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => { if (!cancel.IsDisposed) action(); });
                return cancel;
            }
        }

        sealed class MainThreadScheduler : IScheduler
        {
            public IDisposable Schedule(Action action)
            {
                var cancel = new BooleanDisposable();
                UnityEngine.EngineLoop.Post(() => { if (!cancel.IsDisposed) action(); });
                return cancel;
            }
        }
    }
}
