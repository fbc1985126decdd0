/*
 * Wraps a GCHandle so that it is freed once, either by free or by disposal, and exposes the
 * handle's IntPtr and pinned-address conversions. The constructor is private, so alloc and
 * fromIntPtr are the only ways to build one.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// オブジェクト参照管理
/// </summary>
public class GCHandleEx : IDisposable {
    bool isAlreadyFree_ = false;
    GCHandle handle_;

    GCHandleEx(GCHandle handle) {
        handle_ = handle;
    }

    public bool IsAllocated {
        get {
            return handle_.IsAllocated;
        }
    }

    /// <summary>
    /// オブジェクト参照管理開始
    /// </summary>
    public static GCHandleEx alloc(object value) {
        return new GCHandleEx(GCHandle.Alloc(value));
    }
    public static GCHandleEx alloc(object value, GCHandleType type) {
        return new GCHandleEx(GCHandle.Alloc(value, type));
    }
    /// <summary>
    /// オブジェクト参照管理終了
    /// </summary>
    public void free() {
        if (isAlreadyFree_) {
            // A second free throws InvalidOperationException instead of freeing the GCHandle
            // again.
            throw new System.InvalidOperationException();
        }

        handle_.Free();

        isAlreadyFree_ = true;
    }

    public static GCHandleEx fromIntPtr(IntPtr value) {
        return new GCHandleEx(GCHandle.FromIntPtr(value));
    }
    public IntPtr toIntPtr() {
        return GCHandle.ToIntPtr(handle_);
    }
    public IntPtr addrOfPinnedObject() {
        return handle_.AddrOfPinnedObject();
    }

    /// <summary>
    /// Skips free when the handle is already freed, so a using block after an explicit free does
    /// not throw.
    /// </summary>
    void IDisposable.Dispose() {
        if (!isAlreadyFree_) {
            free();
        }
    }
}
