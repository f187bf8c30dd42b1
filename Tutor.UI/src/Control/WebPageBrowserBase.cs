/*
 * Wraps CefSharp's WPF browser with the setup shared by the app's web pages: process-wide CEF
 * start-up and shutdown, copying login cookies from the app's cookie store into CEF's global
 * cookie manager, and a two-way script bridge. Page script reaches the app through the object
 * registered as WebView. Its calls end in Close or ShowLoadingError, and so in the CloseAction and
 * ErrorAction delegates set by the owner. The app calls back into the page with
 * ExecuteCallBackJavascriptFunction, which sends its arguments as base64-encoded JSON.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Tutor.Foundation.HTTP;
using Tutor.UI.Web.Tool;
using CefSharp;
using CefSharp.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.URL;
using Tutor.Logic.ViewModel;
using System.Windows;
using System.Windows.Media;
using Tutor.Foundation.NativeApi;

namespace Tutor.UI.Control
{
    /// <summary>
    /// web页面基础操作类：关闭、显示加载错误等
    /// </summary>
    public class WebPageBrowserBase : ChromiumWebBrowser
    {
        // SSO to cookies
        private const string PersistCookieName = "persistent";
        private const string SessionCookieName = "sess";
        private const string UserIdCookieName = "userid";

        /// <summary>
        /// Holds the result of Cef.Initialize. It is not updated when initialization throws
        /// TypeInitializationException.
        /// </summary>
        public static bool CefLoaded { set; get; }

        /// <summary>
        /// Invoked by Close when page script reports that its task is done; nothing happens if it
        /// is unset.
        /// </summary>
        public Action CloseAction { get; set; }

        public Action ErrorAction { get; set; }

        /// <summary>
        /// Camel-case settings used by ExecuteCallBackJavascriptFunction, so a C# property Name
        /// reaches script as name.
        /// </summary>
        protected JsonSerializerSettings JsonSerializerSettings { get; set; }

        public WebPageBrowserBase(string url)
        {
            Address = url;
            if (DpiUtils.CurrentDpiScaleX > 1 || DpiUtils.CurrentDpiScaleY > 1)
            {
                RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);
            }
            // Each cookie is synchronously deleted and set again in CEF's global store from the
            // app's cookie store. This way CEF follows the app's current value, even when that
            // value is empty.
            SetPersistCookie(PersistCookieName);
            SetPersistCookie(SessionCookieName);
            SetPersistCookie(UserIdCookieName);

            // WebViewJsObject is virtual and is called from this base constructor. An override
            // therefore runs before the derived class's constructor body and must not rely on
            // fields that body sets.
            RegisterJsObject("WebView", WebViewJsObject(), true);

            // Lets pages loaded from file URLs read other file URLs and reach other origins.
            BrowserSettings.FileAccessFromFileUrls = CefState.Enabled;
            BrowserSettings.UniversalAccessFromFileUrls = CefState.Enabled;

            JsonSerializerSettings = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };

            MenuHandler = new MenuHandler();
        }

        /// <summary>
        /// CEF对外JS接口
        /// </summary>
        /// <returns></returns>
        protected virtual WebViewJsObjectBase WebViewJsObject()
        {
            return new WebViewJsObjectBase(this);
        }

        /// <summary>
        /// web页面 关闭业务后，调用此方法
        /// 供页面JS对象在关闭时调用
        /// </summary>
        public void Close()
        {
            if (CloseAction == null) return;
            CloseAction();
        }

        /// <summary>
        /// 网页加载错误，或者页面发生错误需要展示该界面
        /// </summary>
        public void ShowLoadingError()
        {
            if (ErrorAction == null) return;
            ErrorAction();
        }

        /// <summary>
        /// Default HTTPS origin for cookies when no WebViewServer override is configured.
        /// </summary>
        private static readonly string ZenriNoUrl = "https://" + UrlFactory.ZenriNoDomain;

        public static void InitCef(string userAgent)
        {
            CefSettings settings = new CefSettings
            {
                UserAgent = userAgent,
                PersistSessionCookies = true
            };
            settings.SetOffScreenRenderingBestPerformanceArgs();

            // Set settings for Cef to resolve line hair problem of Web Page 
            if (DpiUtils.CurrentDpiScaleX > 1 || DpiUtils.CurrentDpiScaleY > 1)
            {
                // On scaled displays, CEF is forced to render at scale factor 1, and WPF scales
                // the bitmap with the high-quality mode that the constructor selects under the
                // same condition.
                settings.CefCommandLineArgs.Add("force-device-scale-factor", "1");
            }
            if (BackDoorConfig.CefDevToolEnable)
            {
                // DevTools become reachable on local port 8088 only when the back-door flag is on.
                settings.RemoteDebuggingPort = 8088;
            }
            try
            {
                // A TypeInitializationException is logged and swallowed, so callers check
                // CefLoaded instead of handling a crash here.
                CefLoaded = Cef.Initialize(settings, true, false);
            }
            catch (TypeInitializationException e)
            {
                CommonLogger.Warn(e, "cef initialize failed");
            }
        }

        public static void Shutdown()
        {
            CommonLogger.Info("Shutdown cef");
            // Cef.Shutdown runs on the UI thread. An InvalidOperationException from it is logged
            // rather than rethrown.
            UIHelper.RunInUIThread(() =>
            {
                try
                {
                    Cef.Shutdown();
                }
                catch (InvalidOperationException e)
                {
                    CommonLogger.Warn(e, "cef shutdown failed");
                }
            });
        }

        private static void SetPersistCookie(string name)
        {
            string value = Tutor.Foundation.HTTP.CookieManager.GetCookieValue(name, UrlFactory.ZenriNoDomain);
            // Logs only whether a value exists, never the cookie value itself.
            CommonLogger.Info($"sync cookie name: {name}, has value: {!string.IsNullOrEmpty(value)}");
            Cookie cookie = new Cookie
            {
                Name = name,
                Value = value,
                Creation = DateTime.Now,
                Domain = UrlFactory.ZenriNoDomain
            };

            // With a configured WebViewServer, the cookie's domain is replaced by that host and
            // sent over plain HTTP. Otherwise it goes to the default HTTPS origin.
            if (string.IsNullOrWhiteSpace(BackDoorConfig.WebViewServer))
            {

                DeleteCookiesAsync(ZenriNoUrl, name);
                SetCookieAsync(ZenriNoUrl, cookie);
            }
            else
            {
                cookie.Domain = BackDoorConfig.WebViewServer;

                DeleteCookiesAsync("http://" + BackDoorConfig.WebViewServer, name);
                SetCookieAsync("http://" + BackDoorConfig.WebViewServer, cookie);
            }
        }

        private static void DeleteCookiesAsync(string url, string name)
        {
            // .Result blocks the calling thread until CEF finishes. The outcome is reported as a
            // monitor-level real-time event with the URL and the cookie name.
            bool deleted = Cef.GetGlobalCookieManager().DeleteCookiesAsync(url, name).Result;
            string title = "/event/WebApp/DeleteCookie";

            Dictionary<string, string> logData = new Dictionary<string, string>()
            {
                { "success", deleted.ToString() },
                { "cookieUrl", url },
                { "name", name }
            };

            RealTimeLogger.LogEvent(title, logData, null, RealTimeLogLevel.Monitor);
        }

        private static void SetCookieAsync(string url, Cookie cookie)
        {
            // Also blocking. The logged data says only whether the cookie had a value ("empty" or
            // "set").
            bool success = Cef.GetGlobalCookieManager().SetCookieAsync(url, cookie).Result;
            string title = "/event/WebApp/SetCookie";

            Dictionary<string, string> logData = new Dictionary<string, string>()
            {
                { "success", success.ToString() },
                { "cookieUrl", url },
                { "cookie", string.IsNullOrEmpty(cookie.Value) ? "empty" : "set" }
            };

            RealTimeLogger.LogEvent(title, logData, null, RealTimeLogLevel.Monitor);
        }

        /// <summary>
        /// 驱动页面执行JS语句
        /// </summary>
        public void ExecuteJsAsync(string script)
        {
            // Null-conditional access makes this a silent no-op until the underlying browser
            // exists.
            GetBrowser()?.MainFrame?.ExecuteJavaScriptAsync(script, "about:blank", 0);
        }

        /// <summary>
        /// 执行JS回调方法
        /// </summary>
        /// <param name="function">JS回调方法名</param>
        /// <param name="argument">参数</param>
        /// <param name="errorMessage">错误信息</param>
        public void ExecuteCallBackJavascriptFunction(string function, object argument, string errorMessage = null)
        {
            // The single argument is wrapped in a list, so a null argument still occupies the
            // second slot of the payload.
            ExecuteCallBackJavascriptFunction(function, new List<object> { argument }, errorMessage);
        }

        /// <summary>
        /// 执行JS回调方法
        /// </summary>
        /// <param name="function">JS回调方法名</param>
        /// <param name="arguments">参数，参数将按调用顺序传递</param>
        /// <param name="errorMessage">错误信息</param>
        public void ExecuteCallBackJavascriptFunction(string function, List<object> arguments,
            string errorMessage)
        {
            // Slot 0 always holds the error message or null, and the arguments follow in order.
            // For example, function onDone with argument new { Id = 1 } and no error serializes to
            // [null,{"id":1}], which is base64-encoded and run as window.onDone("...").
            var jsonParam = new List<object>();
            if (errorMessage != null)
            {
                jsonParam.Add(errorMessage);
            }
            else
            {
                jsonParam.Add(null);
            }
            jsonParam.AddRange(arguments);

            string json = JsonConvert.SerializeObject(jsonParam, JsonSerializerSettings);
            // Base64 keeps quotes and line breaks in the JSON from breaking the string literal in
            // the generated script. The page must decode the text as UTF-8 JSON.
            string base64 = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
            ExecuteJsAsync($"window.{function}(\"{base64}\")");
        }
    }
}
