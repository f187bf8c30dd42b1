/*
 * Bridges a CefSharp page and the classroom host: the host pushes events to the page, and the page
 * calls back into the host through a JS object. Outgoing events are serialized to JSON and Base64
 * and passed to window.WebAppApi methods. Incoming page requests arrive at AppBoxWebViewJsObject,
 * which forwards them to the delegate properties set by the owner. Lifecycle events and biz
 * deliveries are also written to RealTimeLogger, tagged with the current keynote page index when
 * GetKeynotePageIndexFunc is set.
 */
using CefSharp;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Util;
using Tutor.Logic.RealTimeLog;
using Tutor.UI.Control;
using Tutor.UI.View;

namespace Tutor.UI.Web
{
    public class AppBoxWebView : WebPageBrowserBase
    {
        /// <summary>
        /// The owner wires these up. AppBoxWebViewJsObject mostly invokes them through
        /// null-conditional calls, so an unset delegate turns that page request into a no-op or a
        /// null callback result.
        /// </summary>
        public Action<Params.EmitParam> EmitAction { get; set; }
        public Action<Params.CreateStrokePageArg> CreateStrokePageAction { get; set; }
        public Action<Params.ToggleStrokePageVisibleArg> ToggleStrokePageVisibleAction { get; set; }
        public Action<Params.ToggleForumEnabledArg> ToggleForumEnabledAction { get; set; }
        public Action<Params.ToggleToolbarItemsEnabled> ToggleToolbarItemsEnabledAction { get; set; }
        public Action<string> ToastAction { get; set; }
        public Action<Params.LoadH5Param> LoadH5Action { get; set; }
        public Func<int> GetKeynotePageIndexFunc { get; set; }
        public Func<IRoomInfoProto> GetRoomInfoFunc { get; set; }
        public Func<Params.AudioOptions, Params.AudioContext> CreateAudioContextFun { get; set; }
        public Func<Params.AudioInfo, Tuple<Params.Sound, bool>> PlayAudioFunc { get; set; }
        public Action<Params.Sound> PlayAudioCallbackAction { get; set; }
        public Action<Params.AudioInfo> StopAudioAction { get; set; }
        public Action<Params.AudioInfo> PauseAudioAction { get; set; }
        public Action<Params.DialogInfo> ShowDialogAction { get; set; }
        public Action<Params.TableNameParam> CreateTableAction { get; set; }
        public Action<Params.TableNameParam> DropTableAction { get; set; }
        public Action<Params.TableParam> PutValuesAction { get; set; }
        public Func<Params.TableKeysParam, Params.TableKeyValues> GetValuesFunc { get; set; }
        public Action<Params.TableKeysParam> DeleteValuesAction { get; set; }
        public Action<Params.LoadH5WebAppParam> LoadH5WebAppAction { get; set; }

        public IAppBoxInfo AppBoxInfo { get; set; }

        public AppBoxWebView(string url) : base(url)
        {
            // Every resource request from this view goes through AppBoxRequestHandler, which
            // strips the Origin header.
            this.RequestHandler = new Tool.AppBoxRequestHandler();
        }

        protected override WebViewJsObjectBase WebViewJsObject()
        {
            // Supplies the object whose methods the page calls. It holds this view so that it can
            // reach the delegate properties and send callbacks.
            return new AppBoxWebViewJsObject(this);
        }

        /// <summary>
        /// Serializes the argument with the view's JsonSerializerSettings, then Base64-encodes the
        /// UTF-8 bytes. The literal placed inside the double quotes then holds only Base64
        /// characters, so no quote or backslash in the data can break the generated script. For
        /// example, emit with an object yields window.WebAppApi.emit("eyJ...").
        /// </summary>
        private void ExecWebAppApi(string methodName, object arg)
        {
            var jsonSettings = JsonSerializerSettings;
            var json = JsonConvert.SerializeObject(arg, jsonSettings);
            var jsonByteArr = Encoding.UTF8.GetBytes(json);
            var argBase64 = System.Convert.ToBase64String(jsonByteArr);
            var js = String.Format("window.WebAppApi.{0}(\"{1}\")", methodName, argBase64);
            this.ExecuteJsAsync(js);
        }

        /// <summary>
        /// Asks the page whether point (x, y) hits its content, using the same Base64 JSON encoding
        /// as ExecWebAppApi. It returns false when there is no main frame.
        /// </summary>
        public bool HitTest(int x, int y)
        {
            var arg = new
            {
                x = x,
                y = y
            };
            var jsonSettings = JsonSerializerSettings;
            var json = JsonConvert.SerializeObject(arg, jsonSettings);
            var jsonByteArr = Encoding.UTF8.GetBytes(json);
            var argBase64 = System.Convert.ToBase64String(jsonByteArr);
            var js = string.Format("window.WebAppApi.hitTest(\"{0}\")", argBase64);

            var task = this.GetMainFrame()?.EvaluateScriptAsync(js);
            if (task == null)
            {
                return false;
            }
            // Blocks the calling thread until the script finishes. Any result other than a boolean
            // true, including a missing or failed script, counts as false.
            task.Wait();
            return task.Result.Result as bool? ?? false;
        }

        public void SendBiz(BizProto biz)
        {
            Logger.CommonLogger.Info($"AppBoxWebView: send biz to webview: {biz.Key}");
            // The raw biz bytes go to the page as a Base64 string inside a BizCreated event.
            ExecWebAppApi("emit", new Params.EmitParam<Params.BizCreatedEventArg>
            {
                EventName = Params.EventName.BizCreated,
                EventData = new Params.BizCreatedEventArg
                {
                    Key = biz.Key,
                    Payload = System.Convert.ToBase64String(biz.Data)
                }
            });
            // If GetKeynotePageIndexFunc is unset, the null-conditional chain yields null, and the
            // log records this message instead of an index.
            var keynotePageIndex = GetKeynotePageIndexFunc?.Invoke().ToString() ?? "Failed to retrieve KeynotePageIndex";
            var properties = new Dictionary<string, string>
            {
                {"keynotePageIndex", keynotePageIndex }
            };
            var payload = new Dictionary<string, string>
            {
                { "key", biz.Key }
            };
            RealTimeLogger.LogEvent("/event/WebApp/biz", properties, payload: payload);
        }

        /// <summary>
        /// Converts the enum name to lower camel case to match page-side naming, so JsReady becomes
        /// jsReady. The empty-length check protects the Substring call.
        /// </summary>
        public void LogWebAppLifeCycle(Params.EventName eventName)
        {
            var stringName = eventName.ToString();
            if (stringName.Length > 0)
            {
                stringName = stringName.First().ToString().ToLower() + stringName.Substring(1);
            }

            // Unlike SendBiz, a missing page index is logged here as "0".
            var keynotePageIndex = GetKeynotePageIndexFunc?.Invoke().ToString() ?? "0";
            var properties = new Dictionary<string, string> {
                { "keynotePageIndex", keynotePageIndex }
            };
            var payload = new Dictionary<string, string> {
                { "eventName", stringName }
            };
            RealTimeLogger.LogEvent("/event/WebApp/lifeCycle", properties, payload: payload);
        }

        public void SendStrokePageCreated(List<int> ids)
        {
            // Tells the page the full current list of stroke page ids, not only the ones just
            // created.
            ExecWebAppApi("emit", new Params.EmitParam<Params.StrokePageCreatedArg>
            {
                EventName = Params.EventName.StrokePageCreated,
                EventData = new Params.StrokePageCreatedArg
                {
                    CurrentStrokePageIds = ids
                }
            });
        }

        public void SendActive()
        {
            // Logs first, then emits, so the analytics entry exists even if the script call does
            // not run.
            LogWebAppLifeCycle(Params.EventName.Active);
            ExecWebAppApi("emit", new Params.EmitParam<object>
            {
                EventName = Params.EventName.Active,
                EventData = new object()
            });
        }

        public void SendDestroy()
        {
            LogWebAppLifeCycle(Params.EventName.Destroy);
            ExecWebAppApi("emit", new Params.EmitParam<object>
            {
                EventName = Params.EventName.Destroy,
                EventData = new object()
            });
        }
    }
}
