/*
 * Ways an HTTPS request can fail: SSL failure or server trust failure.
 */
namespace Tutor.Logic.URL
{
    public enum HttpsFailedType
    {
        SslFailed = 0,
        ServerTrustedFailed = 1
    }
}
