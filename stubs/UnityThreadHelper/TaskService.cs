// Stand-in for UnityThreadHelper's task service: its Distributor runs the coroutines handed to it, one step a frame, on
// the main thread (the Unity stand-in's EngineLoop).
using System.Collections;

namespace UnityThreadHelper
{
    public static class TaskService
    {
        public static readonly TaskDistributor Distributor = new TaskDistributor();
    }

    public sealed class TaskDistributor
    {
        /// <summary>Steps the routine once a frame until it ends or the returned handle is disposed.</summary>
        public System.IDisposable Dispatch(IEnumerator routine)
        {
            var cancel = new UniRx.BooleanDisposable();
            UnityEngine.EngineLoop.Updated += step;
            void step()
            {
                if (cancel.IsDisposed || !routine.MoveNext())
                {
                    UnityEngine.EngineLoop.Updated -= step;
                }
            }
            return cancel;
        }
    }
}
