/*
 * Subclasses override the empty Enter, Update and Leave hooks and release their own resources in
 * DisposeResource, which runs at most once and only through an explicit Dispose call.
 */
using System;
using Tutor.Logic.Message;

namespace Tutor.Logic.Unit
{
    public class BaseLogicUnit : ILogicUnit, IDisposable
    {
        protected bool _disposed = false;

        public BaseLogicUnit()
        { }

        ~BaseLogicUnit()
        {
            // Passing false skips DisposeResource, so the finalizer releases nothing.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (disposing && !_disposed )
            {
                DisposeResource();

                _disposed = true;
            }
        }

        protected virtual void DisposeResource()
        { }

        public object Context { get; set; }

        public UnitId UnitId { get; set; }

        public Action<BaseMessage> CompleteHandler { get; set; }

        public Action<BaseMessage> ErrorHandler { get; set; }

        public virtual void Enter(object args, object extra = null) { }

        public virtual void Update(object args) { }

        public virtual void Leave(object args) { }
    }
}
