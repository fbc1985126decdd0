using System;

namespace Core
{
    /// <summary>
    /// Disposable 系のヘルパークラス
    /// </summary>
    public static class DisposableHelper
    {
        /// <summary>
        /// 破棄記述のヘルパー
        /// </summary>
        public static void disposeAndNullSafe<T> (ref T self) where T : class, IDisposable
        {
            // Null is a no-op, so calling this twice is fine.
            if (self == null) return;

            self.Dispose ();
            // Clears the caller's field through ref so a later call does not dispose it again.
            self = null;
        }


        /// <summary>
        /// IDisposable.Dispose() を null チェック付きで呼び出す
        /// </summary>
        public static void disposeSafe (IDisposable self)
        {
            if (self == null) return;

            self.Dispose ();
        }
    }
}
