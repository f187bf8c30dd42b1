/*
 * Holds one host's cached address, its lifetime and failure count, plus a manual-reset event that
 * HttpDnsManager sets when a lookup ends so that waiting callers wake; Reset clears all of it
 * before a fresh lookup and Dispose closes the event.
 */
using System.Collections.Concurrent;
using System.Threading;
using CurlCLIWrapper;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.HTTP
{
    using System;

    internal class DnsEntry : IDisposable
    {
        public string Ip { get; set; }
        public long Timestamp { get; set; }
        public long LastFailureTimestamp { get; set; }
        public long FailureCount { get; set; }
        public long Ttl { get; set; }
        public ManualResetEvent Ready { get; set; }

        /// <summary>
        /// Volatile so that a read of Resolving sees the latest write made by another thread.
        /// </summary>
        private volatile bool _resolving;
        public bool Resolving
        {
            get { return _resolving; }
            set { _resolving = value; }
        }

        private bool _disposed = false;

        public void Reset()
        {
            Ip = null;
            Timestamp = 0;
            LastFailureTimestamp = 0;
            FailureCount = 0;
            Ttl = 0;
            // Unsignals Ready, so callers that wait from now on block until the next lookup ends.
            Ready.Reset();
            Resolving = false;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;
                if (!Ready.SafeWaitHandle.IsClosed)
                    Ready.Close();
            }
        }
    }
}
