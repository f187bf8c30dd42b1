/*
 * Keeps the login cookies in one static collection. The collection is loaded from a
 * SOAP-serialized file in the roaming folder on first use and rewritten after each save. Cookie
 * strings are parsed by matching attribute names to Cookie properties through reflection, then
 * merged into the collection. Each handler gets a fresh container filled from the collection.
 * Clearing drops the collection, deletes the file and notifies CookieClearedAction.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml;
using Tutor.Foundation.File.Simple;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.HTTP
{
    public static class CookieManager
    {
        public static Action CookieClearedAction { get; set; }

        public const string PersistentCookieName = "persistent";
        public const string SessionCookieName = "sess";
        public const string SessionIdName = "sid";

        private static CookieCollection _cookieCollection;

        /// <summary>
        /// Names accepted as the cookie's own name while parsing. Any other name=value pair that is
        /// not a Cookie property is dropped.
        /// </summary>
        private static readonly string[] Keys;

        static CookieManager()
        {
            Keys = new[]
            {
                CookieManager.PersistentCookieName,
                CookieManager.SessionCookieName,
                CookieManager.SessionIdName,
                "userid",
                "episodeid"
            };

            // When no file exists, or reading it fails with a caught error, the collection stays
            // null, which the readers treat as having no cookies.
            if (IsCookieExists())
            {
                var cookie = ReadCookieFromFile();
                if (cookie != null)
                {
                    _cookieCollection = cookie;
                }
            }
        }

        public static HttpClientHandler GetCookieHandler()
        {
            var handler = new HttpClientHandler();
            var cookieContainer = new CookieContainer();
            try
            {
                lock (typeof(CookieManager))
                {
                    var cookies = _cookieCollection;
                    // Both the file and a non-empty in-memory collection are required; otherwise the
                    // handler keeps its default cookie settings.
                    if (!IsCookieExists() || cookies == null || cookies.Count == 0)
                    {
                        return handler;
                    }
                    cookieContainer.Add(cookies);
                }
                handler.UseCookies = true;
                handler.CookieContainer = cookieContainer;
            }
            catch (Exception ex) when (ex is ArgumentException or CookieException)
            {
                // A rejected cookie wipes all stored cookies and the file, and the handler is
                // returned without any of them.
                ClearCookie();
                CommonLogger.Warn(ex, "ParseCookie");
            }
            return handler;
        }

        /// <summary>
        /// Synchronized locks on the type, so two saves cannot interleave their merge and file
        /// rewrite.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void SaveCookie(string[] cookieStrings)
        {
            var collection = GetCookieCollection(cookieStrings);

            if (_cookieCollection == null)
            {
                _cookieCollection = collection;
            }
            else
            {
                // A cookie with the same name, domain and path as a stored one replaces it; all
                // others are appended.
                _cookieCollection.Add(collection);
            }

            SaveCookieToFile();
        }

        public static bool IsCookieExists()
        {
            return System.IO.File.Exists(GetCookieFileName());
        }

        public static void ClearCookie()
        {
            _cookieCollection = null;
            FileHelper.TryDeleteFile(GetCookieFileName());
            CookieClearedAction?.Invoke();
        }

        public static string GetCookieValue(string name, string domain)
        {
            if (_cookieCollection == null)
            {
                return string.Empty;
            }
            for (var i = 0; i < _cookieCollection.Count; i++)
            {
                var cookie = _cookieCollection[i];
                if (cookie.Name == name && cookie.Domain == domain)
                {
                    // Name and domain must match exactly. Surrounding double quotes are removed,
                    // so a stored value of abc in quotes returns abc.
                    return cookie.Value.Trim('"') ?? string.Empty;
                }
            }

            return string.Empty;
        }

        private static CookieCollection GetCookieCollection(string[] cookieStrings)
        {
            var collection = new CookieCollection();
            var strings = cookieStrings.ToList();
            foreach (var str in strings)
            {
                var cookie = ParseCookieFromString(str);
                if (cookie != null)
                {
                    collection.Add(cookie);
                }
            }
            return collection;
        }

        private static Cookie ParseCookieFromString(string str)
        {
            var cookie = new Cookie();
            // Example: sid=abc; Domain=host; Path=/ splits into three items. sid matches no Cookie
            // property and is in Keys, so it becomes the name with value abc, while Domain and
            // Path set those properties.
            var items = str.Split(';');

            foreach (var item in items)
            {
                try
                {
                    var separatorIndex = item.IndexOf("=", StringComparison.CurrentCultureIgnoreCase);
                    if (separatorIndex == -1)
                    {
                        // Of the flags without '=', only HttpOnly with exact case is recognised;
                        // others such as Secure are ignored.
                        if (string.Equals(item.Trim(), "HttpOnly"))
                        {
                            cookie.HttpOnly = true;
                        }
                        continue;
                    }

                    // The name is trimmed, but the value is kept as written, including any spaces
                    // after '='.
                    var name = item.Substring(0, separatorIndex);
                    name = name.Trim();
                    var value = item.Substring(separatorIndex + 1);

                    // The property lookup is case-sensitive, so attributes must match Cookie
                    // property names such as Domain exactly.
                    var propertyInfo = cookie.GetType().GetProperty(name);
                    if (propertyInfo == null)
                    {
                        if (Keys.Contains(name))
                        {
                            cookie.Name = name;
                            cookie.Value = value;
                        }
                        continue;
                    }

                    // Convert.ChangeType turns the text into the property's type, such as bool or
                    // DateTime. Any failure discards the whole cookie.
                    var propertyValue = System.Convert.ChangeType(value, propertyInfo.PropertyType);
                    propertyInfo.SetValue(cookie, propertyValue, null);
                }
                catch (Exception ex)
                {
                    CommonLogger.Warn(ex, "ParseCookie");
                    return null;
                }
            }

            cookie.Version = 0;

            // Cookies without a domain are dropped, so only strings that carry a domain reach the
            // collection.
            if (string.IsNullOrEmpty(cookie.Domain))
            {
                return null;
            }

            return cookie;
        }

        private static string GetCookieFileName()
        {
            var folder = FileHelper.GetTutorRoamingFolder();
            return Path.Combine(folder, "cookies.txt");
        }

        private static void SaveCookieToFile()
        {
            // The old file is deleted first. A failed write therefore leaves no file, and
            // GetCookieHandler then attaches no cookies even though memory still holds them.
            FileHelper.TryDeleteFile(GetCookieFileName());
            try
            {
                using var stream = FileHelper.OpenToWrite(GetCookieFileName());
                var serializer = new SoapFormatter();
                serializer.Serialize(stream, _cookieCollection);
            }
            catch (Exception ex) when (ex is SerializationException or IOException or UnauthorizedAccessException or NotSupportedException)
            {
                CommonLogger.Warn(ex, "CookieManager");
            }
        }

        private static CookieCollection ReadCookieFromFile()
        {
            CookieCollection collection = null;
            try
            {
                using var stream = FileHelper.OpenToRead(GetCookieFileName());
                var serializer = new SoapFormatter();
                serializer.Binder = new CookieTypeBinder();
                // Any caught read failure, including a type the binder refuses, deletes the file
                // and returns null.
                collection = (CookieCollection)serializer.Deserialize(stream);
            }
            catch (Exception ex) when (ex is SerializationException or IOException or XmlException or UnauthorizedAccessException or NotSupportedException)
            {
                CommonLogger.Warn(ex, "CookieManager");
                FileHelper.TryDeleteFile(GetCookieFileName());
            }
            return collection;
        }

        private sealed class CookieTypeBinder : SerializationBinder
        {
            private static readonly string[] AllowedTypes =
            {
                "System.Net.CookieCollection",
                "System.Net.Cookie",
                "System.Net.CookieVariant",
                "System.Collections.ArrayList",
                "System.Uri",
                "System.Object[]",
                "System.Int32[]"
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the type name is checked, not the assembly. Returning null lets the
                // formatter resolve an allowed type itself, while any other name throws.
                if (AllowedTypes.Contains(typeName))
                {
                    return null;
                }
                throw new SerializationException("Unexpected type in cookie file: " + typeName);
            }
        }
    }
}
