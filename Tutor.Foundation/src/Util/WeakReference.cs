/*
 * Holds its target through a weak GCHandle wrapped in SafeGCHandle, so the object can still be
 * collected. Target turns null once it is gone.
 */
using System;
using System.Runtime.InteropServices;

namespace Tutor.Foundation.Util
{
    public sealed class WeakReference<T> : IDisposable where T : class
    {
        private SafeGCHandle safeHandle;

        public WeakReference(T target)
        {
            safeHandle = new SafeGCHandle(target, GCHandleType.Weak);
        }

        public T Target => safeHandle.Handle.Target as T;

        /// <summary>
        /// The target can be collected between this check and a later Target read, so test the
        /// value Target returns instead.
        /// </summary>
        public bool IsAlive => safeHandle.Handle.Target != null;

        public void Dispose()
        {
            safeHandle.Dispose();
        }
    }
}
