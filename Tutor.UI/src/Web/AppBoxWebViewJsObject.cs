/*
 * Exposes host APIs to the page. Each public method takes a JSON string holding Arguments and an
 * optional Callback, parses it, and either forwards Arguments[0] to a delegate on the owning
 * AppBoxWebView or answers through ExecuteCallBackJavascriptFunction. The page learns which names
 * exist by calling getSupportedApis. That call uses reflection over methods marked with
 * SupportedAppBoxApi, plus an emit name for each EventName. Emit also logs lifecycle and log
 * events before passing every event on to the host.
 */
using CefSharp;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.RealTimeLog;
using Tutor.UI.Control;
using Tutor.UI.View;
using Tutor.UI.Web.Params;
using Tutor.Foundation.Thread;

namespace Tutor.UI.Web
{
    /// <summary>
    /// Marks a method as advertised to the page. A null ApiName means the method name is used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SupportedAppBoxApiAttribute : Attribute
    {
        public SupportedAppBoxApiAttribute(string apiName = null)
        {
            this.ApiName = apiName;
        }
        public string ApiName { get; private set; }
    }
    public class AppBoxWebViewJsObject : WebViewJsObjectBase
    {
        protected AppBoxWebView WebPage { get; }

        public AppBoxWebViewJsObject(AppBoxWebView webPage) : base(webPage)
        {
            WebPage = webPage;
        }

        /// <summary>
        /// GetMethods() returns only public methods. This private overload is therefore never
        /// listed, while the attributed public GetSupportedApis(string) is listed.
        /// </summary>
        private List<string> GetSupportedApis()
        {
            var methods = this.GetType().GetMethods();
            var result = new List<string>();
            foreach (var method in methods)
            {
                var attrs = Attribute.GetCustomAttribute(method, typeof(SupportedAppBoxApiAttribute)) as SupportedAppBoxApiAttribute;
                if (attrs != null)
                {
                    var apiName = attrs.ApiName ?? method.Name;
                    if (!string.IsNullOrEmpty(apiName))
                    {
                        // Lowercases the first letter, so CreateStrokePage is advertised as
                        // createStrokePage.
                        apiName = apiName.First().ToString().ToLower() + apiName.Substring(1);
                        result.Add(apiName);
                    }
                }
            }
            // Adds one name per event, for example Ready becomes emitReady, so the page can check
            // event support with the same list.
            foreach (var e in Enum.GetNames(typeof(Params.EventName)))
            {
                result.Add("emit" + e);
            }
            return result;
        }

        [SupportedAppBoxApi()]
        public void GetSupportedApis(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<object>>(json);
            var apis = GetSupportedApis();
            var response = new SupportedApisArg { Apis = apis };
            // Replies through the page's callback with the list wrapped in SupportedApisArg.
            WebPage?.ExecuteCallBackJavascriptFunction(arg.Callback, response);
        }

        [SupportedAppBoxApi]
        public void Emit(string json)
        {
            // Only the first argument is read. EventData stays as raw JSON until the event type is
            // known.
            var arg = ParseJsCallBackArgument<WebViewParam<Params.EmitParam>>(json);
            var eventName = arg.Arguments[0].EventName;
            Foundation.Util.Logger.CommonLogger.Info(arg.Arguments[0].EventName);
            switch (eventName)
            {
                case (EventName.LogCreated):
                    var logCreatedEventArg = JsonConvert.DeserializeObject<Params.LogCreatedEventArg>(arg.Arguments[0].EventDataString);
                    Foundation.Util.Logger.CommonLogger.Info(logCreatedEventArg.Content);
                    // Every LogCreated entry reaches the local log. Only entries with Debug false
                    // are also sent to real-time analytics.
                    if (!logCreatedEventArg.Debug)
                    {
                        var keynotePageIndex = WebPage?.GetKeynotePageIndexFunc?.Invoke().ToString() ?? "Failed to retrieve KeynotePageIndex";
                        var properties = new Dictionary<string, string>
                        {
                            {"keynotePageIndex", keynotePageIndex }
                        };
                        var payload = new Dictionary<string, string>
                        {
                            { "content", logCreatedEventArg.Content }
                        };
                        RealTimeLogger.LogEvent("/event/WebApp/logCreated", properties, payload: payload);
                    }
                    break;
                // Ready is logged as its own lifecycle step, and then SendActive logs and emits
                // Active back to the page.
                case (EventName.Ready):
                    WebPage?.LogWebAppLifeCycle(eventName);
                    WebPage?.SendActive();
                    break;
                case (EventName.JsReady):
                case (EventName.Close):
                case (EventName.End):
                    WebPage?.LogWebAppLifeCycle(eventName);
                    break;
            }
            // Runs after the switch for every event, including LogCreated and lifecycle events, so
            // the host sees all emits.
            WebPage?.EmitAction?.Invoke(arg.Arguments[0]);
        }
        [SupportedAppBoxApi]
        public void CreateStrokePage(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<Params.CreateStrokePageArg>>(json);
            WebPage?.CreateStrokePageAction?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void ToggleStrokePageVisible(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<Params.ToggleStrokePageVisibleArg>>(json);
            WebPage?.ToggleStrokePageVisibleAction?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void ToggleForumEnabled(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<Params.ToggleForumEnabledArg>>(json);
            WebPage?.ToggleForumEnabledAction?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void ToggleToolbarItemsEnabled(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<Params.ToggleToolbarItemsEnabled>>(json);
            WebPage?.ToggleToolbarItemsEnabledAction?.Invoke(arg.Arguments[0]);
        }

        public void GetUserInfo(string json)
        {
        }

        [SupportedAppBoxApi]
        public void GetRoomInfo(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<Params.GetRoomInfoArg>>(json);
            var keys = arg.Arguments[0].Keys;
            var roomInfo = WebPage?.GetRoomInfoFunc.Invoke();
            object response;
            // With no keys, the whole room info object is returned. Otherwise each key is resolved
            // as a key path into a flat dictionary.
            if (keys == null || keys.Count == 0)
            {
                response = new Params.RoomInfoArg { RoomInfo = roomInfo };
            }
            else
            {
                var dict = new Dictionary<string, object>();
                foreach (var key in keys)
                {
                    var value = roomInfo.ValueForKeyPath(key);
                    // Dictionary.Add throws if the request repeats a key.
                    dict.Add(key, value);
                }
                response = new Params.RoomInfoForKeyArg { RoomInfo = dict };
            }
            WebPage?.ExecuteCallBackJavascriptFunction(arg.Callback, response);
        }

        [SupportedAppBoxApi]
        public void Toast(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<Params.ToastParam>>(json);
            WebPage?.ToastAction?.Invoke(arg.Arguments[0].Content);
        }

        [SupportedAppBoxApi]
        public void LoadH5(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<Params.LoadH5Param>>(json);
            WebPage?.LoadH5Action?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void LoadH5WebApp(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<Params.LoadH5WebAppParam>>(json);
            WebPage?.LoadH5WebAppAction?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void CreateAudioContext(string json)
        {
            // Parsing happens on the calling thread. Creating the context and sending the
            // callbacks happen inside the action given to EngineLoop.RunInLoop.
            var param = this.ParseJsCallBackArgument<WebViewParam<AudioOptions>>(json);

            EngineLoop.RunInLoop(() =>
            {
                var arg = WebPage?.CreateAudioContextFun?.Invoke(param.Arguments[0]);
                WebPage?.ExecuteCallBackJavascriptFunction(param.Callback, arg);
                // An Id of "-1" is treated as failure. The page's OnLoadError callback then also
                // fires, with an empty argument list and an error message, after the normal
                // callback has already received the context.
                if (arg?.Id.Equals("-1") == true)
                {
                    WebPage?.ExecuteCallBackJavascriptFunction(param.Arguments[0].OnLoadError, new List<object>(), "create audio context error");
                }
            });
        }

        [SupportedAppBoxApi]
        public void PlayAudio(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<AudioInfo>>(json);
            var tuple = WebPage?.PlayAudioFunc?.Invoke(arg.Arguments[0]);
            var sound = tuple?.Item1;
            // The page receives the sound, or null, before the host is told that playback started.
            WebPage?.ExecuteCallBackJavascriptFunction(arg.Callback, sound);
            // Item2 decides whether PlayAudioCallbackAction fires. A null tuple counts as false.
            if (tuple?.Item2 == true)
            {
                WebPage?.PlayAudioCallbackAction?.Invoke(sound);
            }
        }

        [SupportedAppBoxApi]
        public void StopAudio(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<AudioInfo>>(json);
            WebPage?.StopAudioAction?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void PauseAudio(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<AudioInfo>>(json);
            WebPage?.PauseAudioAction?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void ShowDialog(string json)
        {
            var arg = ParseJsCallBackArgument<WebViewParam<Params.DialogInfo>>(json);
            WebPage?.ShowDialogAction?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void GetCurrentTimestamp(string json)
        {
            var arg = this.ParseJsCallBackArgument<WebViewParam<object>>(json);
            // Milliseconds from TimeManager's UTC clock, returned so the page can share the host's
            // time.
            var timestamp = TimeManager.UtcNowMillisecond;
            var result = new Params.TimeInfo
            {
                Time = timestamp
            };
            WebPage?.ExecuteCallBackJavascriptFunction(arg.Callback, result);
        }

        [SupportedAppBoxApi]
        public void CreateTable(string json)
        {
            var arg = this.ParseJsCallBackArgument<WebViewParam<Params.TableNameParam>>(json);
            WebPage?.CreateTableAction?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void DropTable(string json)
        {
            var arg = this.ParseJsCallBackArgument<WebViewParam<Params.TableNameParam>>(json);
            WebPage?.DropTableAction?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void PutValuesToTable(string json)
        {
            var arg = this.ParseJsCallBackArgument<WebViewParam<Params.TableParam>>(json);
            WebPage?.PutValuesAction?.Invoke(arg.Arguments[0]);
        }

        [SupportedAppBoxApi]
        public void GetValuesFromTable(string json)
        {
            var arg = this.ParseJsCallBackArgument<WebViewParam<Params.TableKeysParam>>(json);
            var tableArg = WebPage?.GetValuesFunc?.Invoke(arg.Arguments[0]);
            // If GetValuesFunc is unset, the callback still fires, with a null result.
            WebPage?.ExecuteCallBackJavascriptFunction(arg.Callback, tableArg);
        }

        [SupportedAppBoxApi]
        public void DeleteValuesFromTable(string json)
        {
            var arg = this.ParseJsCallBackArgument<WebViewParam<Params.TableKeysParam>>(json);
            WebPage?.DeleteValuesAction?.Invoke(arg.Arguments[0]);
        }

        protected override T ParseJsCallBackArgument<T>(string json)
        {
            // Uses Json.NET's default settings rather than the view's JsonSerializerSettings.
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
