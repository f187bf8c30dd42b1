/*
 * Separates the two HTTPS failure kinds, an SSL failure and a failed server trust check.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using NLog;
using Tutor.Logic;
using Tutor.Foundation;

using LogManager = NLog.LogManager;
using Tutor.Foundation.Thread;
using System.Net.Http;
using System.Security.Authentication;
using Tutor.Logic.Crash;

namespace Tutor.Logic.URL
{
    public enum HttpsFailedType
    {
        SslFailed,
        ServerTrustedFailed,
    }
}
