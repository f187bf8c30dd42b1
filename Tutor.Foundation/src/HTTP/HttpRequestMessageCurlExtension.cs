/*
 * Copies an HttpRequestMessage into a CurlRequest: the URL, method and version, the merged request
 * and content headers, cookies from the caller's CookieContainer and the body stream. Redirects
 * are followed with automatic Referer, and every request gets a fixed timeout of 300.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using CurlCLIWrapper;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.HTTP
{
    internal static class HttpRequestMessageCurlExtension
    {
        internal static CurlRequest ToCurlRequest(this HttpRequestMessage request, CookieContainer cookieContainer)
        {
            var curlRequest = new CurlRequest
            {
                Protocol = ProtocolEnum.HTTP_1_1,
                Url = request.RequestUri.AbsoluteUri,
                AutoReferer = true,
                FollowLocation = true,
                HttpMethod = request.Method.Method,
                HttpVersion = request.Version
            };

            // Request headers are added first and content headers after them, so Content-Type and
            // similar headers follow the general ones.
            var headers = new List<KeyValuePair<string, string>>();
            var httpHeaders = new List<KeyValuePair<string, IEnumerable<string>>>();
            if (request.Headers != null)
            {
                httpHeaders.AddRange(request.Headers);
            }
            if (request.Content?.Headers != null)
            {
                httpHeaders.AddRange(request.Content.Headers);
            }

            foreach (var header in httpHeaders)
            {
                var values = new List<string>();
                foreach (var value in header.Value)
                {
                    values.Add(value);
                }

                /**
                 * 目前网络库支持携带单个的 Header，多个header 以 , 组合
                 * 服务器必须支持 RFC 2616 规范
                 * see:http://www.faqs.org/rfcs/rfc2616.html
                 */
                if (values.Count > 1)
                {
                    // Multiple values are joined by a bare comma, so Accept values "a" and "b"
                    // become "a,b"; a header with no values is dropped entirely.
                    headers.Add(new KeyValuePair<string, string>(header.Key, string.Join(",", values.ToArray())));
                }
                else if (values.Count == 1)
                {
                    headers.Add(new KeyValuePair<string, string>(header.Key, values[0]));
                }
            }
            curlRequest.Headers = headers;

            if (cookieContainer != null)
            {
                // Note: 不要直接使用 HttpWebRequest.CookieContainer,它会丢失 expire 信息,导致无惨重发
                var cookie = cookieContainer.GetCookieHeader(request.RequestUri);
                // Only the cookies the container matches to this URI are sent, as one Cookie
                // header string.
                curlRequest.Cookie = cookie;
            }

            if (request.Content != null)
            {
                // The content is read synchronously by waiting on the task, and the stream itself
                // is handed to curl, so it has to stay open until the send completes.
                var stream = request.Content.ReadAsStreamAsync();
                stream.Wait();

                curlRequest.InStream = stream.Result;
            }

            // Applied to every request regardless of HttpClient.Timeout.
            curlRequest.Timeout = 300;

            return curlRequest;
        }
    }
}
