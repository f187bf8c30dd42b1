/*
 * Declares the engine's network-status hooks: ping, current network type and signal strength. A
 * subclass converts into the engine NetstatExecutorDelegates struct, whose three fields point at
 * its overrides.
 */
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    public abstract class BaseNetstatExecutorDelegates
    {
        public abstract PingResultWpf OnPingDelegateMethod(PingConfigWpf config);

        public abstract EngineNetworkType OnCurrentNetworkTypeDelegateMethod();

        public abstract EngineSignalStrength OnCurrentSignalStrengthDelegateMethod();


        public static implicit operator EngineWrapper.NetstatExecutorDelegates(BaseNetstatExecutorDelegates delegates)
        {
            return new EngineWrapper.NetstatExecutorDelegates
            {
                OnPingDelegateMethod = delegates.OnPingDelegateMethod,
                OnCurrentNetworkTypeDelegateMethod = delegates.OnCurrentNetworkTypeDelegateMethod,
                OnCurrentSignalStrengthDelegateMethod = delegates.OnCurrentSignalStrengthDelegateMethod
            };
        }
    }
}
