/*
 * Holds a value with a reference count and runs a dispose action on it once the count drops to
 * zero. getDisposable, the explicit cast and addRef raise the count, Dispose lowers it, and
 * Dispose(true) forces it to zero. After the action runs, the value and action are cleared, so
 * getDisposable returns default and further Dispose calls return early.
 */
using System;

namespace Container
{
    public sealed class RefCountDisposable<T> : IDisposable
    {
        private Action<T> disposeAction_;
        private T         disposable_;
        private bool      isDisposed_;
        private int       count_;

        // disposableにはアプリ実行中ずっと存在するものを設定してはならない.
        public RefCountDisposable(T disposable, Action<T> disposeAction = null)
        {
            if(disposable == null)
            {
                throw new ArgumentNullException("disposable");
            }
            disposable_    = disposable;
            disposeAction_ = disposeAction;
            isDisposed_    = false;
            count_         = 0;
        }

        public bool IsDisposed { get { return disposable_ == null; } }

        public static explicit operator T(RefCountDisposable<T> value)
        {
            return value.getDisposable();
        }

        public T getDisposable()
        {
            if(disposable_ == null)
            {
                return default(T);
            }
            ++count_;

            return disposable_;
        }

        /// <summary>
        /// Returns the value without raising the count, so no matching Dispose is needed.
        /// </summary>
        public T getDisposableWeakReference()
        {
            return disposable_ != null ? disposable_ : default(T);
        }

        public RefCountDisposable<T> addRef()
        {
            ++count_;
            return this;
        }

        public int RefCount { get { return count_; } }

        public void Dispose(bool force)
        {
            if(disposable_ == null)
            {
                return;
            }
            if(isDisposed_)
            {
                return;
            }
            // Example: after two getDisposable calls the count is 2. One Dispose leaves 1, and the
            // second reaches 0 and runs the action. A Dispose with no prior reference also reaches
            // 0, since the count is clamped at zero.
            count_ = (force) ? 0 : Math.Max(count_ - 1, 0);

            if(count_ == 0)
            {
                isDisposed_ = true;

                if(disposeAction_ != null)
                {
                    disposeAction_(disposable_);
                }
                disposable_    = default(T);
                disposeAction_ = null;
            }
        }

        public void Dispose()
        {
            Dispose(false);
        }
    }
}
