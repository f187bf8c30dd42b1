/*
 * Builds HttpClientHandler instances preloaded with cookies stored one per line in cookies.txt
 * under the Tutor temp folder, and maintains that file. SaveCookie rewrites the file from raw
 * cookie strings. SetCookie turns each stored line into a Cookie through the ParseCookie
 * extension, and GetCookie reads a single value straight from the stored text. Every path locates
 * the file through GetCookieFileName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using Tutor.Foundation.File.Simple;

namespace Tutor.Foundation.HTTP
{
    public static class ExtraHttpHandler
    {
        public static HttpClientHandler GetCookieHandler()
        {
            var handler = new HttpClientHandler();
            SetCookie(handler);
            return handler;
        }

        private static void SetCookie(HttpClientHandler handler)
        {
            // With no saved file the handler is returned with its default settings.
            if (!IsCookieExists())
            {
                return;
            }

            handler.UseCookies = true;
            var cookies = FileHelper.ReadStrings(GetCookieFileName());
            // The capacity constructor rejects zero, so an empty file falls back to the default
            // constructor.
            var cookieContainer = cookies.Any() ? new CookieContainer(cookies.Count()) : new CookieContainer();
            foreach (var cook in cookies)
            {
                var nCook = new Cookie();
                nCook.ParseCookie(cook);
                // Lines that yield no name or no domain are skipped, since CookieContainer.Add
                // needs a domain. For example, "user_token=x;Domain=d" has no Keys entry, so it
                // gets no name and is dropped.
                if (string.IsNullOrEmpty(nCook.Name) || string.IsNullOrEmpty(nCook.Domain))
                {
                    continue;
                }
                cookieContainer.Add(nCook);
            }
            handler.CookieContainer = cookieContainer;
        }

        public static void SaveCookie(IEnumerable<string> responses)
        {
            var fileName = GetCookieFileName();
            System.IO.File.Delete(fileName); // 无条件先删除已有Cookie文件
            FileHelper.AppendStrings(fileName, responses.ToArray()); // 再重新写入Cookie数据
            CookieManager.SaveCookie(responses.ToArray());
        }

        private static string GetCookieFileName()
        {
            var dir = FileHelper.GetTutorTempFolder();
            // FileHelper.CreateDirectory is called on every lookup, including the ones from
            // IsCookieExists and ClearCookie.
            FileHelper.CreateDirectory(dir);
            return Path.Combine(dir, "cookies.txt");
        }

        public static bool IsCookieExists()
        {
            return System.IO.File.Exists(GetCookieFileName());
        }

        public static void ClearCookie()
        {
            FileHelper.TryDeleteFile(GetCookieFileName());
        }

        /// <summary>
        /// Returns the text after the first '=' of the first trimmed segment that contains
        /// cookieKey, or an empty string when nothing matches. Matching is by substring, so the key
        /// sess also hits "pinsess=abc" and returns abc.
        /// </summary>
        public static string GetCookie(string cookieKey)
        {
            IEnumerable<string> cookies = FileHelper.ReadStrings(GetCookieFileName());
            foreach (var cookie in cookies)
            {
                string[] segments = cookie.Split(';');
                IEnumerable<string> trimmedSegments = segments
                    .Select((seg) => seg.Trim(' '))
                    .Where((s) => s.Contains(cookieKey));

                foreach (var trimmedSegment in trimmedSegments)
                {
                    return trimmedSegment.Substring(trimmedSegment.IndexOf('=') + 1);
                }
            }
            return string.Empty;
        }
    }

    internal static class CookieExt
    {
        /// <summary>
        /// Each of these keys overwrites Name and Value, so when a line holds several of them the
        /// last one wins.
        /// </summary>
        private static readonly string[] Keys = { "persistent", "sess", "userid", "episodeid", "pinsess" };
        /// <summary>
        /// 类似： 
        /// Path=/;HttpOnly;Expires=Wed, 05-Dec-2018 04:21:45 GMT;Domain=...;user_token=...;persistent=...;user_id=...
        /// </summary>
        /// <param name="cookie"></param>
        /// <param name="str"></param>
        public static void ParseCookie(this Cookie cookie, string str)
        {
            // A key that matches a public Cookie property name exactly (case-sensitive, e.g. Path
            // or Domain) is set by reflection, a key listed in Keys sets Name and Value, and any
            // other key is dropped. For example, "Path=/;persistent=abc;user_id=7" gives Path "/",
            // Name persistent and Value abc.
            var kys = str.Split(';');
            foreach (var ky in kys)
            {
                try
                {
                    var idx = ky.IndexOf("=", StringComparison.CurrentCultureIgnoreCase);
                    if (idx == -1)
                    {
                        // Only an exact HttpOnly flag, after trimming, is recognised; other flags
                        // without '=' are ignored.
                        if (string.Equals(ky.Trim(), "HttpOnly"))
                        {
                            cookie.HttpOnly = true;
                        }
                        continue;
                    }
                    var k = ky.Substring(0, idx).Trim();

                    // Only the key is trimmed; the value keeps any leading spaces and any further
                    // '=' characters.
                    var v = ky.Substring(idx+1);
                    PropertyInfo pinfo = cookie.GetType().GetProperty(k);
                    if (pinfo == null)
                    {
                        if (Keys.Contains(k))
                        {
                            cookie.Name = k;
                            cookie.Value = v;
                        }

                        continue;
                    }

                    // Convert.ChangeType uses the current culture, so parsing Expires into a
                    // DateTime depends on the machine's date format. A failure goes to the catch,
                    // which logs it and skips just that segment.
                    var newValue = System.Convert.ChangeType(v, pinfo.PropertyType);
                    pinfo.SetValue(cookie, newValue, null);
                }
                catch (Exception ex)
                {
                    Util.Logger.CommonLogger.Warn(Util.Logger.Formatter4, "ParseCookie", ex.Message, ex.StackTrace, ex.InnerException?.Message);
                }
            }
            // Set after the loop, so any Version segment in the text is overridden.
            cookie.Version = 0;
        }
    }

    public class HttpException : Exception
    {
        public HttpException(string mesage) : base(mesage) { }
    }
}
