// Stand-in for the outside library CurlCLIWrapper: only the members this project calls, handed on to System.Net.Http.HttpClient.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace CurlCLIWrapper
{
    public class CurlWrapper : IDisposable
    {
        private const int CurlEasyCouldntResolveProxy = 5;
        private const int CurlEasyCouldntResolveHost = 6;
        private const int CurlEasyCouldntConnect = 7;
        private const int CurlEasyOperationTimedOut = 28;
        private const int CurlEasySslConnectError = 35;
        private const int CurlEasySendError = 55;
        private const int CurlEasyRecvError = 56;
        private const int CurlEasyPeerFailedVerification = 60;

        private readonly CurlConfiguration _configuration;
        private readonly ConcurrentDictionary<string, string> _resolvedHosts =
            new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CurlWrapper(CurlConfiguration configuration)
        {
            _configuration = configuration ?? new CurlConfiguration();
        }

        /// <summary>
        /// Pins host to ip for later requests: the URL names the ip and the Host header the host.
        /// </summary>
        public void Resolve(string host, string ip)
        {
            _resolvedHosts[host] = ip;
        }

        public async Task<CurlResponse> Send(CurlRequest request, CancellationToken cancellationToken)
        {
            var uri = new Uri(request.Url);
            string pinnedHost = null;
            if (_resolvedHosts.TryGetValue(uri.Host, out var ip))
            {
                pinnedHost = uri.IsDefaultPort ? uri.Host : uri.Authority;
                uri = new UriBuilder(uri) { Host = ip }.Uri;
            }

            using (var handler = CreateHandler(request))
            using (var client = new HttpClient(handler))
            using (var message = new HttpRequestMessage(new HttpMethod(request.HttpMethod ?? "GET"), uri))
            {
                if (request.Timeout > 0)
                {
                    client.Timeout = TimeSpan.FromSeconds(request.Timeout);
                }

                message.Version = request.HttpVersion ?? new Version(1, 1);
                if (request.InStream != null)
                {
                    message.Content = new StreamContent(request.InStream);
                }

                if (request.Headers != null)
                {
                    foreach (var header in request.Headers)
                    {
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        {
                            message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(request.Cookie))
                {
                    message.Headers.TryAddWithoutValidation("Cookie", request.Cookie);
                }

                if (pinnedHost != null && message.Headers.Host == null)
                {
                    message.Headers.Host = pinnedHost;
                }

                try
                {
                    using (var response = await client.SendAsync(message, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false))
                    {
                        var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);

                        var headers = new List<KeyValuePair<string, string>>();
                        foreach (var header in response.Headers)
                        {
                            foreach (var value in header.Value)
                            {
                                headers.Add(new KeyValuePair<string, string>(header.Key, value));
                            }
                        }
                        foreach (var header in response.Content.Headers)
                        {
                            foreach (var value in header.Value)
                            {
                                headers.Add(new KeyValuePair<string, string>(header.Key, value));
                            }
                        }

                        var charset = response.Content.Headers.ContentType?.CharSet;
                        var encoding = Encoding.UTF8;
                        if (!string.IsNullOrEmpty(charset))
                        {
                            try
                            {
                                encoding = Encoding.GetEncoding(charset.Trim('"'));
                            }
                            catch (ArgumentException)
                            {
                            }
                        }

                        return new CurlResponse
                        {
                            Stream = new MemoryStream(body),
                            Headers = headers,
                            StatusCode = (int)response.StatusCode,
                            ReasonPhase = response.ReasonPhrase,
                            HttpVersion = response.Version,
                            ResponseString = encoding.GetString(body)
                        };
                    }
                }
                catch (TaskCanceledException ex) when (!cancellationToken.IsCancellationRequested)
                {
                    throw new CurlException("Timeout was reached", CurlEasyOperationTimedOut, ex);
                }
                catch (HttpRequestException ex)
                {
                    throw new CurlException(ex.Message, ToEasyCode(ex.InnerException as WebException), ex);
                }
            }
        }

        private HttpClientHandler CreateHandler(CurlRequest request)
        {
            var handler = new HttpClientHandler
            {
                AllowAutoRedirect = request.FollowLocation,
                UseCookies = false
            };

            if (!string.IsNullOrEmpty(_configuration.Proxy))
            {
                handler.Proxy = new WebProxy(_configuration.Proxy);
                handler.UseProxy = true;
            }

            if (_configuration.AutomaticDecompression)
            {
                handler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }

            if (!_configuration.SslVerifyPeer || !_configuration.SslVerifyHost)
            {
                handler.ServerCertificateCustomValidationCallback = (msg, certificate, chain, errors) =>
                    errors == SslPolicyErrors.None
                    || !_configuration.SslVerifyPeer
                    || errors == SslPolicyErrors.RemoteCertificateNameMismatch;
            }

            return handler;
        }

        private static int ToEasyCode(WebException exception)
        {
            switch (exception?.Status)
            {
                case WebExceptionStatus.ProxyNameResolutionFailure:
                    return CurlEasyCouldntResolveProxy;
                case WebExceptionStatus.NameResolutionFailure:
                    return CurlEasyCouldntResolveHost;
                case WebExceptionStatus.ConnectFailure:
                    return CurlEasyCouldntConnect;
                case WebExceptionStatus.Timeout:
                    return CurlEasyOperationTimedOut;
                case WebExceptionStatus.SecureChannelFailure:
                    return CurlEasySslConnectError;
                case WebExceptionStatus.TrustFailure:
                    return CurlEasyPeerFailedVerification;
                case WebExceptionStatus.SendFailure:
                    return CurlEasySendError;
                default:
                    return CurlEasyRecvError;
            }
        }

        public void Dispose()
        {
            _resolvedHosts.Clear();
        }
    }
}
