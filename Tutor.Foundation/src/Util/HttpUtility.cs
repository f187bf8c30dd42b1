/*
 * URL encoding through System.Uri escaping, so a space becomes %20, not +, and decoding reverses
 * percent escapes.
 */
using System;

namespace Tutor.Foundation.Util
{
    /// <summary>
    /// Url 的编码和解码
    /// </summary>
    public static class HttpUtility
    {
        public static string UrlEncode(string url) =>  Uri.EscapeDataString(url);

        public static string UrlDecode(string url) => Uri.UnescapeDataString(url);
    }
}
