/*
 * Base of the lark delegate set handed to the live client. A subclass converts into the engine
 * EngineLarkDelegates struct that LiveClientFactory marshals into the client config.
 */
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    public abstract class BaseLarkDelegates
    {
        public static implicit operator EngineLarkDelegates(BaseLarkDelegates delegates)
        {
            return new EngineLarkDelegates();
        }
    }
}
