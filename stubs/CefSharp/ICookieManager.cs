// Stand-in for CefSharp (outside code no registry serves): only the members this project calls.
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace CefSharp
{
    public interface ICookieManager
    {
        Task<bool> SetCookieAsync(string url, Cookie cookie);

        Task<bool> DeleteCookiesAsync(string url, string name);
    }

    internal class CookieManager : ICookieManager
    {
        private readonly ConcurrentDictionary<string, Cookie> _cookies = new ConcurrentDictionary<string, Cookie>();

        public Task<bool> SetCookieAsync(string url, Cookie cookie)
        {
            if (string.IsNullOrEmpty(url) || cookie == null || string.IsNullOrEmpty(cookie.Name))
            {
                return Task.FromResult(false);
            }
            _cookies[Key(url, cookie.Name)] = cookie;
            return Task.FromResult(true);
        }

        public Task<bool> DeleteCookiesAsync(string url, string name)
        {
            // Cookies are matched by the exact url string here, and an empty url deletes nothing;
            // CEF deletes every cookie when url is empty.
            var prefix = Key(url, string.Empty);
            var keys = string.IsNullOrEmpty(name)
                ? _cookies.Keys.Where(key => key.StartsWith(prefix)).ToList()
                : _cookies.Keys.Where(key => key == Key(url, name)).ToList();
            foreach (var key in keys)
            {
                _cookies.TryRemove(key, out _);
            }
            return Task.FromResult(true);
        }

        private static string Key(string url, string name)
        {
            return url + "\n" + name;
        }
    }
}
