using System;

namespace Restart
{
    /// <summary>
    /// Marks code that must run to its end without the game restarting; sections nest. Inside one,
    /// a failed API call answers its responder with null at once (WebApi/Client.cs notiferError).
    /// </summary>
    public static class CriticalSection
    {
        static int depth_g;

        public static bool IsInside
        {
            get { return 0 < depth_g; }
        }

        public static IDisposable enter()
        {
            ++depth_g;
            return new Exit();
        }

        sealed class Exit : IDisposable
        {
            bool isDone_;

            public void Dispose()
            {
                if (isDone_) return;
                isDone_ = true;
                --depth_g;
            }
        }
    }
}
