/*
 * Wraps Uri escaping and splits a query string into a NameValueCollection, dropping one leading
 * question mark and decoding each name and value.
 */
using System;
using System.Collections.Specialized;

namespace Tutor.Foundation.HTTP
{
	public static class HttpUtility
	{
		public static string UrlEncode(string url)
		{
			return Uri.EscapeDataString(url);
		}

		public static string UrlDecode(string url)
		{
			return Uri.UnescapeDataString(url);
		}

		public static NameValueCollection ParseQueryString(string query)
		{
			if (query == null)
				throw new ArgumentNullException("query");
			if (query.Length > 0 && query[0] == '?')
				query = query.Substring(1);
			return BuildCollectionFromQueryString(query, true);
		}

		private static NameValueCollection BuildCollectionFromQueryString(string queryString, bool urlencoded)
		{
			var nameValueCollection = new NameValueCollection();
			// Segments are split on '&', and the outer loop's increment steps past each separator.
			var num = queryString?.Length ?? 0;
			int index1;
			for (var index2 = 0; index2 < num; ++index2)
			{
				index1 = index2;
				// Only the first '=' counts, so 'a=b=c' gives name a and value b=c.
				var num1 = -1;
				for (; index2 < num; ++index2)
				{
					var ch = queryString[index2];
					if (ch == '=')
					{
						if (num1 < 0)
							num1 = index2;
					}
					else if (ch == '&')
						break;
				}
				string name;
				string val;
				if (num1 >= 0)
				{
					name = queryString.Substring(index1, num1 - index1);
					val = queryString.Substring(num1 + 1, index2 - num1 - 1);
				}
				else
				{
					// A segment with no '=' goes under a null key, so 'x' adds (null, x) and an
					// empty segment between '&&' adds (null, empty).
					name = null;
					val = queryString.Substring(index1, index2 - index1);
				}
				if (urlencoded)
					nameValueCollection.Add(name == null ? null : UrlDecode(name), UrlDecode(val));
				else
					nameValueCollection.Add(name, val);
				// A trailing '&' adds one more empty entry under a null key, so 'a=1&' yields a=1
				// plus (null, empty).
				if (index2 == num - 1 && queryString[index2] == '&')
					nameValueCollection.Add(null, string.Empty);
			}
			return nameValueCollection;
		}
	}
}
