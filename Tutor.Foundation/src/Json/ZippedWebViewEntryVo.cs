/*
 * Entry of a zipped web view, built from the native entry url the server sends.
 */
using System;

namespace Tutor.Foundation.Json
{
    public class ZippedWebViewEntryVo
    {
        public Uri NativeUrl { get; private set; }

        public static ZippedWebViewEntryVo FromNativeUrl(string nativeUrl)
        {
            Uri uri;
            if (string.IsNullOrEmpty(nativeUrl) || !Uri.TryCreate(nativeUrl, UriKind.Absolute, out uri))
            {
                return null;
            }

            return new ZippedWebViewEntryVo { NativeUrl = uri };
        }
    }
}
