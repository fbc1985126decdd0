// Stand-in for Unity's UnityEngine.AsyncOperation: a background job a coroutine can wait on; finished on the main thread.
using System;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_Completed;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        // Marks the operation done (main thread) and calls the completed handlers.
        internal void Complete()
        {
            if (isDone) return;
            progress = 1f;
            isDone = true;
            var c = m_Completed;
            m_Completed = null;
            if (c != null) c(this);
        }
    }
}
