/*
 * Defines the hook the engine calls for web requests. An implicit conversion packs any subclass's
 * Execute into the engine's HttpDelegates struct so it can be marshalled.
 */
using System;
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    public abstract class BaseHttpDelegates
    {
        public abstract void Execute(ExecutorInternalCallback internalCallback, HttpRequest request, IntPtr callback);

        public static implicit operator EngineWrapper.HttpDelegates(BaseHttpDelegates delegates)
        {
            return new EngineWrapper.HttpDelegates
            {
                ExecuteDelegateMethod = delegates.Execute
            };
        }
    }
}
