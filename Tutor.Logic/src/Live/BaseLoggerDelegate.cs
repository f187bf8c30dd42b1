/*
 * Declares the engine's log hook. Any subclass converts into the engine LoggerDelegate struct,
 * whose LogDelegateMethod points at that subclass's Log override.
 */
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    public abstract class BaseLoggerDelegate
    {
        public abstract void Log(int logLevel, CppString logMsg);

        public static implicit operator EngineWrapper.LoggerDelegate(BaseLoggerDelegate delegates)
        {
            return new EngineWrapper.LoggerDelegate
            {
                LogDelegateMethod = delegates.Log
            };
        }
    }
}
