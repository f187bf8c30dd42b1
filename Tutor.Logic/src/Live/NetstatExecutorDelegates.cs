/*
 * Answers the engine's network-status queries from the local machine. It sends an ICMP ping built
 * from the engine's config, reads the network type from DeviceUtil, and sorts Wi-Fi signal quality
 * into the engine's strength levels.
 */
using System;
using System.Net.NetworkInformation;
using Tutor.EngineWrapper;
using Tutor.Foundation.Util;
using Tutor.Foundation.Interface;

namespace Tutor.Logic.Live
{
    public class NetstatExecutorDelegates : BaseNetstatExecutorDelegates
    {
        public override PingResultWpf OnPingDelegateMethod(PingConfigWpf config)
        {
            Ping pingSender = new Ping();
            // A TTL of 64 sends with no PingOptions; any other TTL is set explicitly, with
            // don't-fragment on.
            PingOptions pingOptions = config.ttl == 64 ? null : new PingOptions(config.ttl, true);

            string host = config.dest_host.str;
            // The config gives seconds but Ping takes milliseconds, so a timeout_s of 3 becomes
            // 3000.
            int timeout = config.timeout_s * 1000;
            byte[] buffer = new byte[32];

            try
            {
                PingReply reply = pingSender.Send(host, timeout, buffer, pingOptions);
                if (reply == null)
                {
                    return new PingResultWpf { timeout = true, host = (CppString)host };
                }
                // TtlExpired means a router on the path answered, so it counts as a reply just
                // like Success. The reply address is used when present; otherwise the requested
                // host is reported.
                return new PingResultWpf
                {
                    timeout = (reply.Status != IPStatus.Success) && (reply.Status != IPStatus.TtlExpired),
                    host = (CppString)(reply.Address?.ToString() ?? host),
                    rtt_ms = (int)reply.RoundtripTime
                };
            }
            catch (Exception)
            {
                // Any failure, such as an unresolvable host, is reported as a timeout rather than
                // thrown back to the engine.
                Logger.CommonLogger.Info("NetstatExecutor ping failed timeout");
                return new PingResultWpf { timeout = true, host = (CppString)host };
            }
            finally
            {
                pingSender.Dispose();
            }
        }

        public override EngineNetworkType OnCurrentNetworkTypeDelegateMethod()
        {
            return (EngineNetworkType)DeviceUtil.GetNetworkEnumType();
        }

        public override EngineSignalStrength OnCurrentSignalStrengthDelegateMethod()
        {
            EngineSignalStrength engineType = EngineSignalStrength.EMPTY;
            int strength = DeviceUtil.GetWlanSignalQuality();
            // Quality is bucketed as 0 or below EMPTY, 1–59 POOR, 60–79 GOOD, and 80 and up GREAT;
            // for example, 65 gives GOOD.
            if (strength <= 0)
            {
                engineType = EngineSignalStrength.EMPTY;
            }
            else if (strength < 60)
            {
                engineType = EngineSignalStrength.POOR;
            }
            else if (strength < 80)
            {
                engineType = EngineSignalStrength.GOOD;
            }
            else
                engineType = EngineSignalStrength.GREAT;
            return engineType;
        }
    }
}
