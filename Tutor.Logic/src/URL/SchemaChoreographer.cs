using System;
using System.Runtime.CompilerServices;
using Tutor.Foundation.Util;

namespace Tutor.Logic.URL
{
    internal class SchemaChoreographer
    {
        private const string HttpSchema = "http://";
        private const string HttpsSchema = "https://";

        private const int DefaultSslFailedThreshold = 5;
        private const int DefaultServerTrustedFailedThreshold = 5;

        private int _sslFailedCount;
        private int _serverTrustedFailedCount;

        /// <summary>
        /// MaxValue means no fallback is pending, so the expiry check in Schema never fires.
        /// </summary>
        private DateTime _expireTime = DateTime.MaxValue;

        /// <summary>
        /// Evaluated once per process.
        /// </summary>
        private static readonly bool IsWindows7OrHigher = VersionHelper.IsWindows7OrHigher();
        private static readonly TimeSpan DefaultResetInterval = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Also called from the Schema getter while that getter already holds the instance lock;
        /// the monitor is re-entrant, so this does not deadlock.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void ResetCurrentSchema()
        {
            _sslFailedCount = 0;
            _serverTrustedFailedCount = 0;
            _currentSchema = HttpsSchema;
            _expireTime = DateTime.MaxValue;
        }

        public string Schema
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            get
            {
                if (!IsWindows7OrHigher)
                {
                    return HttpSchema;
                }
                // Compares against local time; an expiry equal to now counts as passed.
                if (_expireTime.CompareTo(DateTime.Now) <= 0)
                {
                    ResetCurrentSchema();
                }
                return _currentSchema;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Failed(HttpsFailedType failedType)
        {
            switch (failedType)
            {
                case HttpsFailedType.SslFailed:
                    // Counts are not cleared when HTTP is chosen. Example: the fifth SSL failure
                    // switches to HTTP with an expiry ten minutes ahead, and a sixth failure three
                    // minutes later pushes the expiry to thirteen minutes after the fifth.
                    _sslFailedCount++;
                    if (_sslFailedCount >= SslFailedThreshold)
                    {
                        _currentSchema = HttpSchema;
                        _expireTime = DateTime.Now.Add(ResetInterval);
                    }
                    break;
                case HttpsFailedType.ServerTrustedFailed:
                    _serverTrustedFailedCount++;
                    if (_serverTrustedFailedCount >= ServerTrustedFailedThreshold)
                    {
                        _currentSchema = HttpSchema;
                        _expireTime = DateTime.Now.Add(ResetInterval);
                    }
                    break;
                default:
                    // Counts and scheme stay unchanged when this throws.
                    throw new ArgumentOutOfRangeException(nameof(failedType), failedType, null);
            }
        }

        private string _currentSchema = HttpsSchema;

        /// <summary>
        /// Read only when a threshold is reached, so a change affects only later switches.
        /// </summary>
        public TimeSpan ResetInterval
        {
            get;
            set;
        } = DefaultResetInterval;

        /// <summary>
        /// Checked with &gt;=, so lowering it below the current count makes the next failure of
        /// that kind switch to HTTP.
        /// </summary>
        public int SslFailedThreshold
        {
            get;
            set;
        } = DefaultSslFailedThreshold;

        public int ServerTrustedFailedThreshold
        {
            get;
            set;
        } = DefaultServerTrustedFailedThreshold;
    }
}
