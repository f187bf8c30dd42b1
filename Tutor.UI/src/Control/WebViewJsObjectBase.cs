/*
 * Object exposed to page script that routes page requests back to its owning WebPageBrowserBase
 * and encodes data for script callbacks. CloseWebView and ShowLoadingErrorDialog forward to the
 * browser's Close and ShowLoadingError. Derived classes use InvokeCallbackWithParamsAsync to
 * answer script and ParseJsCallBackArgument to read its base64 JSON input.
 */
using System;
using System.Text;
using Newtonsoft.Json;

namespace Tutor.UI.Control
{
    /// <summary>
    /// web 页面绑定的JS对象
    /// </summary>
    public class WebViewJsObjectBase
    {
        /// <summary>
        /// Set once in the constructor; every call from script goes through this browser.
        /// </summary>
        protected WebPageBrowserBase WebPage { get; private set; }

        public WebViewJsObjectBase(WebPageBrowserBase webPage)
        {
            WebPage = webPage;
        }

        /// <summary>
        /// 供JS对象调用：JS业务完成，关闭Web界面
        /// </summary>
        /// <param name="base64String">base64数据</param>
        public void CloseWebView(string base64String)
        {
            WebPage.Close();
        }

        /// <summary>
        /// 供JS对象调用：JS业务错误，无法继续，前端需要弹出错误提示
        /// </summary>
        /// <param name="base64String"></param>
        public void ShowLoadingErrorDialog(string base64String)
        {
            WebPage.ShowLoadingError();
        }

        /// <summary>
        /// 调用java script回调
        /// </summary>
        /// <param name="callback">js回调方法名称</param>
        /// <param name="paramData">回调参数数据，如果传null，JS回调时带的参数为空字符串</param>
        /// <param name="err">参数err说明，如果为true表示paramData是异常信息；如果为false，paramData是正确数据。为空时，js回调时传递null</param>
        protected void InvokeCallbackWithParamsAsync(string callback, object paramData, bool? err = null)
        {
            // The payload is [err, paramData], serialized with default Json.NET settings, so
            // property names keep their C# casing, unlike the browser's camel-case callbacks. For
            // example, err true with "timeout" gives [true,"timeout"]. A null paramData sends an
            // empty string instead.
            string jsonParam = string.Empty;
            if (paramData != null)
            {
                jsonParam = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new object[]
                {
                    err,
                    paramData
                })));
            }

            string script = $"window.{callback}(\"{jsonParam}\")";
            WebPage.ExecuteJsAsync(script);
        }

        /// <summary>
        /// 解析JS回调的对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="base64String"></param>
        /// <returns></returns>
        protected virtual T ParseJsCallBackArgument<T>(string base64String)
        {
            // Reverses the encoding that script uses: base64 to UTF-8 text to JSON. Malformed
            // base64 makes Convert.FromBase64String throw FormatException.
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(System.Convert.FromBase64String(base64String)));
        }
    }
}
