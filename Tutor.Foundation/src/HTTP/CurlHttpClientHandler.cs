/*
 * Adapts HttpClient to curl: SendAsync turns each HttpRequestMessage into a CurlRequest, makes
 * sure the host has an HTTP-DNS answer, sends the request through the shared Curl.Shared wrapper
 * and turns the CurlResponse back into an HttpResponseMessage. Each handler has its own
 * HttpDnsManager, which lets one caller per host run the lookup while the others wait. The answer
 * is pinned into the shared wrapper with Resolve. Lookups are skipped whenever a proxy host is
 * configured.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using CurlCLIWrapper;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.HTTP
{
    public class CurlHttpClientHandler : HttpMessageHandler
    {
        /// <summary>
        /// {0} takes the hex-encoded, encrypted host name produced by EncryptHost.
        /// </summary>
        private const string HttpDnsQueryUrl = "http://119.29.29.29/d?dn={0}&ttl=1&id=YOUR_HTTPDNS_ID";
        /// <summary>
        /// This is far below the 300 that ToCurlRequest gives ordinary requests, because the lookup
        /// blocks the sending thread.
        /// </summary>
        private const int HttpDnsQueryTimeout = 5;

        /// <summary>
        /// Used when the decrypted answer has no parsable TTL after the comma; HttpDnsManager
        /// counts TTLs in whole seconds, so the mapping is then kept for 600 s.
        /// </summary>
        private const int DefaultTtl = 600;
        /// <summary>
        /// Its ASCII bytes are the key for both encrypting the host and decrypting the answer.
        /// </summary>
        private const string DnsAuthKey = "YOUR_HTTPDNS_KEY";
        private readonly HttpDnsManager _dnsManager;

        private bool _disposed = false;

        /// <summary>
        /// Every handler instance gets the same process-wide wrapper, so Resolve calls from all
        /// handlers go to one object.
        /// </summary>
        private CurlWrapper _wrapper => Foundation.HTTP.Curl.Shared;

        public CookieContainer CookieContainer { get; set; }

        public bool UseCookies { get; set; }

        public CurlHttpClientHandler()
        {
            _dnsManager = new HttpDnsManager();
        }

        /// <summary>
        /// The steps run in a fixed order: conversion, then the HTTP-DNS step, then the send. The
        /// DNS step runs synchronously and can block for the manager's 5000 ms wait or for the
        /// lookup's own timeout before anything is sent.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            CurlRequest curlRequest = null;
            try
            {
                // Conversion reads the request body synchronously and copies the matching cookies
                // from CookieContainer; any failure is logged and rethrown with the original as
                // the inner exception.
                curlRequest = request.ToCurlRequest(CookieContainer);
            }
            catch (Exception ex)
            {
                CommonLogger.Error(ex, "Convert HttpRequest to CurlRequest failed.");
                throw new ArgumentNullException(nameof(request), ex);
            }

            // Runs only after conversion succeeded, so a request that cannot be converted never
            // triggers a lookup.
            RequestHttpDnsOrWait(request);

            try
            {
                var response = await _wrapper.Send(curlRequest, cancellationToken);
                if (response != null)
                {
                    try
                    {
                        // StreamContent wraps response.Stream without reading it, so disposing the
                        // returned message also disposes that stream.
                        var msg = new HttpResponseMessage
                        {
                            Content = new StreamContent(response.Stream)
                        };

                        // Each header is offered to both collections. TryAddWithoutValidation
                        // refuses names that belong to the other collection, so Content-Type lands
                        // only on the content headers while custom headers land on both.
                        foreach (var header in response.Headers)
                        {
                            msg.Headers.TryAddWithoutValidation(header.Key, header.Value);
                            msg.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }

                        msg.RequestMessage = request;
                        // The numeric code is cast straight through, so a code with no
                        // HttpStatusCode name, such as 599, is kept as its number.
                        msg.StatusCode = (HttpStatusCode)response.StatusCode;
                        msg.ReasonPhrase = response.ReasonPhase;
                        msg.Version = response.HttpVersion;

                        return msg;
                    }
                    catch (Exception ex)
                    {
                        CommonLogger.Error(ex, "Parse CurlResponse failed. :: " + CurlCommandHelper.FromHttpRequestMessage(request));
                        throw new HttpRequestException("Parse CurlResponse failed.", ex);
                    }
                }

                // Reached only when Send returns null. This HttpRequestException, like the one
                // thrown at the parse step, is caught by the last catch below and wrapped once
                // more.
                throw new HttpRequestException("CurlResponse turn out to be null.");
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is rethrown unchanged so callers can tell it apart from failure; it
                // is logged only at debug level.
                CommonLogger.Debug(ex, "Curl Request Cancelled. :: " + CurlCommandHelper.FromHttpRequestMessage(request));
                throw;
            }
            catch (CurlException ex)
            {
                CommonLogger.Debug(ex, "Curl Request throwing curlException. :: " + CurlCommandHelper.FromHttpRequestMessage(request));
                throw new HttpRequestException($"Curl Request throwing curlException, {ex.Message}, {ex.EasyCode}.{ex.MultiCode}.{ex.ShareCode}", ex);
            }
            catch (Exception ex)
            {
                CommonLogger.Error(ex, "UnExpected Exception thrown. :: " + CurlCommandHelper.FromHttpRequestMessage(request));
                throw new HttpRequestException("UnExpected Exception thrown.", ex);
            }
        }

        /// <summary>
        /// Returns after this caller has finished a lookup, or after another caller's lookup for
        /// the same host has ended or timed out. When BeginResolveOrWait returns false, nothing
        /// more is done and curl uses whatever mapping the wrapper already holds.
        /// </summary>
        private void RequestHttpDnsOrWait(HttpRequestMessage request)
        {
            // Any non-empty proxy host skips HTTP-DNS, even one that Curl.Shared rejected as
            // malformed.
            if (!string.IsNullOrEmpty(BackDoorConfig.HttpProxy))
            {
                return;
            }

            string host = request.RequestUri.Host;

            // 若不 Wait，则在 _dnsManager.BeginResolveOrWait 解析结束前，curl 继续通过 LocalDns 进行解析
            if (_dnsManager.BeginResolveOrWait(host))
            {
                var res = SendHttpDnsRequest(host);

                // Item1 is false when the query failed or the answer did not parse as an IP; the
                // manager then keeps this host off HTTP-DNS for 60 seconds.
                if (res.Item1)
                {
                    var parsedIpStr = res.Item2;
                    var resTtl = res.Item3;

                    // The wrapper is pinned before the manager marks the entry done, so waiters
                    // released by EndResolve already find the mapping in place.
                    _wrapper.Resolve(host, parsedIpStr);
                    _dnsManager.EndResolve(host, parsedIpStr, resTtl);
                }
                else
                {
                    _dnsManager.FailedToResolve(host);
                }
            }
        }

        /// <summary>
        /// Returns (ok, ip, ttl) after decrypting the hex reply and splitting it at commas. For
        /// example, "&lt;ip&gt;,120" gives (true, ip, 120) and "&lt;ip&gt;" alone gives (true, ip,
        /// 600). A reply that cannot be decrypted becomes an empty string, which gives ok false.
        /// </summary>
        private Tuple<bool, string, long> SendHttpDnsRequest(string host)
        {
            string url = string.Format(HttpDnsQueryUrl, EncryptHost(host));
            CurlRequest curlRequest = new CurlRequest
            {
                Url = url,
                Timeout = HttpDnsQueryTimeout
            };

            var fallbackResult = new Tuple<bool, string, long>(false, null, 0);

            string resultString;
            try
            {
                // Blocks on the task because this method is synchronous; any failure returns the
                // fallback (false, null, 0).
                var result = _wrapper.Send(curlRequest, default(CancellationToken)).Result;
                resultString = result.ResponseString;
            }
            catch (Exception ex)
            {
                CommonLogger.Warn(ex, nameof(SendHttpDnsRequest));
                return fallbackResult;
            }

            var ipAndTtl = DecryptResult(resultString).Split(',');
            if (ipAndTtl.Length > 0)
            {
                var ipstr = ipAndTtl[0];
                // Only the syntax of the IP is checked; the parsed value is discarded, and the
                // string itself is what gets pinned.
                var parseSuccess = IPAddress.TryParse(ipstr, out var _);

                long ttl;
                // A missing or non-numeric second field falls back to DefaultTtl rather than
                // failing the lookup.
                if (ipAndTtl.Length > 1 && long.TryParse(ipAndTtl[1], out ttl))
                {
                    return new Tuple<bool, string, long>(parseSuccess, ipstr, ttl);
                }

                return new Tuple<bool, string, long>(parseSuccess, ipstr, DefaultTtl);
            }

            return fallbackResult;
        }

        /**
         * Curl Wrapper 默认集成 OpenSSL 1.0.2k, 若不使用该库，需要额外链接 libcryptp.dylib
         */
        private byte[] GetAuthKey()
        {
            return System.Text.Encoding.ASCII.GetBytes(DnsAuthKey);
        }

        private string EncryptHost(string host)
        {
            try
            {
                // DES in ECB mode with a null IV, keyed by GetAuthKey; the ciphertext is
                // hex-encoded so it can go into the URL.
                using (var ctx = new OpenSSL.Crypto.CipherContext(OpenSSL.Crypto.Cipher.DES_ECB))
                {
                    var bytesToEncrypt = System.Text.Encoding.Default.GetBytes(host);
                    return HexUtil.ToHexString(ctx.Encrypt(bytesToEncrypt, GetAuthKey(), null));
                }
            }
            catch (Exception ex)
            {
                // On failure this returns an empty string, so the query goes out with an empty dn
                // value.
                CommonLogger.Warn(ex, nameof(SendHttpDnsRequest));
                return string.Empty;
            }
        }

        private string DecryptResult(string result)
        {
            try
            {
                using (var ctx = new OpenSSL.Crypto.CipherContext(OpenSSL.Crypto.Cipher.DES_ECB))
                {
                    // Any failure while decoding or decrypting is logged and becomes an empty
                    // string, which SendHttpDnsRequest reports as a failed lookup.
                    var bytesToDecrypt = HexUtil.FromHexString(result);
                    var decryptData = ctx.Decrypt(bytesToDecrypt, GetAuthKey(), null);
                    return System.Text.Encoding.UTF8.GetString(decryptData);
                }
            }
            catch (Exception ex)
            {
                CommonLogger.Warn(ex, nameof(SendHttpDnsRequest));
                return string.Empty;
            }
        }

        /// <summary>
        /// Disposes the DNS manager once, and only on explicit disposal; the shared wrapper belongs
        /// to Curl.Shared and is left alone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;
                _dnsManager.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
