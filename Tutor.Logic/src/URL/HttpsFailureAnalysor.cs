/*
 * Turns an exception from a network request into one of two HTTPS failure kinds and reports it to
 * the DomainManager singleton's scheme tracker. WebException is classified by Status,
 * CurlException by its libcurl easy code. Certificate-verification errors become
 * ServerTrustedFailed, and handshake or cipher errors become SslFailed. Any other exception type,
 * status or code is ignored, and so is a null argument, since both casts then yield null.
 */
using System.Net;
using CurlCLIWrapper;

namespace Tutor.Logic.URL
{
    public static class HttpsFailureAnalysor
    {
        /// <summary>
        /// These values match libcurl's CURLE_SSL_CONNECT_ERROR, CURLE_PEER_FAILED_VERIFICATION,
        /// CURLE_SSL_CIPHER and CURLE_SSL_CACERT.
        /// </summary>
        private const int CurlEasySslConnectError = 35;
        private const int CurlEasyPeerFailedVerification = 51;
        private const int CurlEasySslCipher = 59;
        private const int CurlEasySslCacert = 60;

        public static void Analysis(System.Exception ex)
        {
            int easyCode;

            var webException = ex as WebException;
            if (webException != null)
            {
                switch (webException.Status)
                {
                    case WebExceptionStatus.TrustFailure:
                        // GetInstance may throw here if the manager was never built and the server
                        // type is unknown.
                        DomainManager.GetInstance().HttpsFailed(HttpsFailedType.ServerTrustedFailed);
                        return;
                    case WebExceptionStatus.SecureChannelFailure:
                        DomainManager.GetInstance().HttpsFailed(HttpsFailedType.SslFailed);
                        return;
                }
                return;
            }

            var curlException = ex as CurlException;
            if (curlException != null)
            {
                easyCode = curlException.EasyCode;
                switch (easyCode)
                {
                    case CurlEasyPeerFailedVerification:
                    case CurlEasySslCacert:
                        DomainManager.GetInstance().HttpsFailed(HttpsFailedType.ServerTrustedFailed);
                        return ;
                    case CurlEasySslCipher:
                    case CurlEasySslConnectError:
                        DomainManager.GetInstance().HttpsFailed(HttpsFailedType.SslFailed);
                        return;
                }
                return;
            }
        }
    }
}
