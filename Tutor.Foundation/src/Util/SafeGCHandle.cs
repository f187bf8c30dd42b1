/*
 * Owns a GCHandle and frees it once, on Dispose or, failing that, on finalization.
 */
using System;
using System.Runtime.InteropServices;

namespace Tutor.Foundation.Util
{
    public sealed class SafeGCHandle : IDisposable
    {
        private GCHandle _handle;

        public SafeGCHandle(object target, GCHandleType type)
        {
            _handle = GCHandle.Alloc(target, type);
        }

        ~SafeGCHandle()
        {
            Free();
        }

        public GCHandle Handle => _handle;

        public void Dispose()
        {
            Free();
            GC.SuppressFinalize(this);
        }

        private void Free()
        {
            if (_handle.IsAllocated)
            {
                _handle.Free();
            }
        }
    }
}
