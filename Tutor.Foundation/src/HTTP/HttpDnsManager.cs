/*
 * Keeps one DnsEntry per host for the HTTP-DNS lookups of CurlHttpClientHandler: the first caller
 * for a host without a fresh address resolves it, other callers wait for that lookup, and a host
 * whose lookup failed is left to the local DNS for a while before it is tried again.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Tutor.Foundation.HTTP
{
    internal class HttpDnsManager : IDisposable
    {
        private const long FailureRetryIntervalSeconds = 60;
        private const int ResolveWaitTimeoutMilliseconds = 5000;

        private readonly ConcurrentDictionary<string, DnsEntry> _entries = new ConcurrentDictionary<string, DnsEntry>();
        private bool _disposed;

        /// <summary>
        /// True when the caller must resolve host now and then call EndResolve or FailedToResolve.
        /// False when the address is still fresh, a recent lookup failed, or another caller's
        /// lookup has been waited for.
        /// </summary>
        public bool BeginResolveOrWait(string host)
        {
            var entry = _entries.GetOrAdd(host, h => new DnsEntry { Ready = new ManualResetEvent(false) });

            lock (entry)
            {
                var now = NowSeconds();
                if (!entry.Resolving)
                {
                    if (entry.Ip != null && now < entry.Timestamp + entry.Ttl)
                    {
                        return false;
                    }

                    if (entry.Ip == null && entry.FailureCount > 0 && now < entry.LastFailureTimestamp + FailureRetryIntervalSeconds)
                    {
                        return false;
                    }

                    if (entry.Ip != null)
                    {
                        entry.Reset();
                    }
                    entry.Ready.Reset();
                    entry.Resolving = true;
                    return true;
                }
            }

            entry.Ready.WaitOne(ResolveWaitTimeoutMilliseconds);
            return false;
        }

        public void EndResolve(string host, string ip, long ttl)
        {
            if (!_entries.TryGetValue(host, out var entry))
            {
                return;
            }

            lock (entry)
            {
                entry.Ip = ip;
                entry.Ttl = ttl;
                entry.Timestamp = NowSeconds();
                entry.FailureCount = 0;
                entry.LastFailureTimestamp = 0;
                entry.Resolving = false;
                entry.Ready.Set();
            }
        }

        public void FailedToResolve(string host)
        {
            if (!_entries.TryGetValue(host, out var entry))
            {
                return;
            }

            lock (entry)
            {
                entry.FailureCount++;
                entry.LastFailureTimestamp = NowSeconds();
                entry.Resolving = false;
                entry.Ready.Set();
            }
        }

        private static long NowSeconds()
        {
            return DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            foreach (var entry in _entries.Values)
            {
                entry.Dispose();
            }
            _entries.Clear();
        }
    }
}
