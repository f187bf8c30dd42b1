/*
 * Parses a trimmed string as an absolute URI and accepts it only when its scheme is http or https.
 */
using System;

namespace Tutor.Foundation.HTTP
{
    public static class HttpHelper
    {
        public static bool TryGetUri(string uriString, out Uri uri)
        {
            // A null input stays null through ?. and makes TryCreate fail, so the method returns
            // false.
            if (!Uri.TryCreate(uriString?.Trim(), UriKind.Absolute, out uri))
            {
                return false;
            }

            if (uri.Scheme != "http" && uri.Scheme != "https")
            {
                return false;
            }

            return true;
        }
    }
}
