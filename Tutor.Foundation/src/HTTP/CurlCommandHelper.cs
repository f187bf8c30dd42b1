/*
 * Turns an HttpWebRequest or an HttpRequestMessage into a one-line curl command for the log. Both
 * builders flatten the headers into a dictionary and pass the method, URL, cookie and optional
 * credentials or body to one formatter, which assembles the arguments in a fixed order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Tutor.Foundation.HTTP
{
    public static class CurlCommandHelper
    {
        private const string BaseCommand = "curl -i";

        public static string FromHttpWebRequest(HttpWebRequest request, string cookie = null)
        {
            var url = request.RequestUri;
            // The credential looked up for the request's own URL supplies the user and password
            // for -u.
            var credentials = request.Credentials?.GetCredential(url, string.Empty);

            var headers = new Dictionary<string, string>();
            foreach (var h in request.Headers)
            {
                if (h is not string s) continue;
                var value = request.Headers.Get(s);
                headers[s] = value;
            }
            return ConstructCommand(request.Method, url.AbsoluteUri, credentials?.UserName, credentials?.Password, cookie, headers);
        }

        public static string FromHttpRequestMessage(HttpRequestMessage request, string cookie = null)
        {
            var headers = new Dictionary<string, string>();
            foreach (var h in request.Headers)
            {
                // Multiple values of one header are joined with commas, and headers with no values
                // are left out. Only request headers are listed, so Content-Type does not appear.
                var value = new List<string>();
                foreach (var v in h.Value)
                {
                    value.Add(v);
                }
                if (value.Count > 1)
                {
                    headers[h.Key] = string.Join(",", value.ToArray());
                }
                else if (value.Count == 1)
                {
                    headers[h.Key] = value[0];
                }
            }

            string body = null;
            if (request.Content != null)
            {
                var task = request.Content.ReadAsStringAsync();
                // Waits synchronously, so the calling thread blocks until the body text is read.
                // RequestUri must be absolute, because AbsoluteUri is read below.
                task.Wait();
                body = task.Result;
            }

            return ConstructCommand(request.Method.ToString(), request.RequestUri.AbsoluteUri, headers: headers, body: body, cookie: cookie);
        }

        private static string ConstructCommand(
            string httpMethod,
            string url,
            string credentialUser = null,
            string credentialPassword = null,
            string cookie = null,
            Dictionary<string, string> headers = null,
            string body = null)
        {
            var parts = new List<string> { BaseCommand };

            // GET is curl's default, so -X appears only for other methods. -u needs both a user
            // and a password.
            if (httpMethod != null && httpMethod != "GET") parts.Add($"-X {httpMethod}");
            if (credentialUser != null && credentialPassword != null) parts.Add($"-u {credentialUser}:{credentialPassword}");
            if (cookie != null) parts.Add($"-b \"{cookie}\"");

            if (headers != null)
            {
                foreach (var h in headers)
                {
                    // A Cookie header is skipped because cookies are passed through -b instead.
                    if (h.Key == "Cookie") continue;
                    parts.Add($"-H \"{h.Key}:{h.Value}\"");
                }
            }
            if (body != null) parts.Add($"-d \"{body}\"");

            // Example: a POST with header Accept=text and body a=1 gives curl -i -X POST -H
            // "Accept:text" -d "a=1" followed by the quoted URL.
            parts.Add($"\"{url}\"");
            return string.Join(" ", parts.ToArray());
        }
    }
}
