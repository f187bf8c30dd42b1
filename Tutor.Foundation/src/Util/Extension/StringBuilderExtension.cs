/*
 * Builds URLs in a StringBuilder. Query parameters get the right separator and pass through
 * HttpUtility.UrlEncode, and each path component is joined with a single leading slash. Each
 * method returns the same builder, so calls can be chained.
 */
using System.Collections.Generic;
using System.Text;
using Tutor.Foundation.HTTP;
using System;

namespace Tutor.Foundation.Util.Extension
{
	public static class StringBuilderExtension
	{
		public static StringBuilder AppendQueryParam(
    		this StringBuilder source, string key, string value)
		{
			if (source == null) throw new ArgumentNullException("source");

			// Any '?' already in the buffer means a query has begun. For example, "list" plus
			// (page, 2) gives "list?page=2", and a second pair then gets "&".
			bool hasQuestionMark = false;
			for (int i = 0; i < source.Length; i++)
			{
                if (source[i] == '?') hasQuestionMark = true;
			}

			string symbol;
			if (!hasQuestionMark)
			{
				symbol = "?";
			}
			else if (source[source.Length - 1] == '?' || source[source.Length - 1] == '&')
			{
				symbol = string.Empty;
			}
			else
			{
                symbol = "&";
			}

			return source.Append(symbol).Append(HttpUtility.UrlEncode(key)).Append("=").Append(HttpUtility.UrlEncode(value));
		}

	    public static StringBuilder AppendQueryParams(this StringBuilder source, Dictionary<string, string> _params)
	    {
            if (source == null) throw new ArgumentNullException("source");

	        foreach (KeyValuePair<string,string> param in _params)
	        {
	            source.AppendQueryParam(param.Key, param.Value);
	        }

	        return source;
	    }

		public static StringBuilder AppendPathComponent(this StringBuilder source, string pathComponent)
		{
			if (source == null) throw new ArgumentNullException("source");

			// A slash is added only when the component lacks one, so "api" and "/api" both append
			// "/api".
			if (pathComponent.StartsWith("/"))
			{
                return source.Append(pathComponent);
			}
			return source.Append(String.Format("/{0}", pathComponent));
		}

		public static StringBuilder AppendPathComponents(this StringBuilder source, params string[] pathComponents)
		{
			if (source == null) throw new ArgumentNullException("source");

			foreach (string pathComponent in pathComponents)
			{
				source.AppendPathComponent(pathComponent);
			}

			return source;
		}
	}
}
