/*
 * Connects an embedded web app in a CefSharp page with the classroom host, in both directions.
 * AppBoxWebView pushes events to the page: each argument is serialized with
 * JsonSerializerSettings, Base64-encoded, and passed to a window.WebAppApi method. The page calls
 * the host through AppBoxWebViewJsObject, whose methods parse a JSON WebViewParam, hand
 * Arguments[0] to a delegate property the owner has set on the view, and answer through
 * ExecuteCallBackJavascriptFunction with the request's Callback. Lifecycle events and biz
 * deliveries are also sent to RealTimeLogger, tagged with the current keynote page index.
 */
using CefSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Metadata;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Thread;
using Tutor.UI.Control;
using Tutor.UI.Web.Params;
using Tutor.Foundation.Util.Logger;
using Tutor.Foundation.Util;
using Tutor.Logic.RealTimeLog;

namespace Tutor.UI.Web
{
  /// <summary>
  /// AppBox 的 webview
  /// </summary>
  public class AppBoxWebView : WebPageBrowserBase
  {
    public AppBoxWebView(string url) : base(url)
    {
      // Every resource request made by this view goes through AppBoxRequestHandler.
      this.RequestHandler = new Tool.AppBoxRequestHandler();
    }

    /// <summary>
    /// Supplies the object the page calls into. It holds this view so that it can reach the
    /// delegate properties and send callbacks.
    /// </summary>
    protected override WebViewJsObjectBase WebViewJsObject() => new AppBoxWebViewJsObject(this);

    /// <summary>
    /// 执行 web api Brief excute web api
    /// </summary>
    /// <param name="methodName"></param>
    /// <param name="arg"></param>
    private void ExecWebAppApi(string methodName, object arg)
    {
      var json = JsonConvert.SerializeObject(arg, JsonSerializerSettings);
      // Base64 output uses only letters, digits, '+', '/' and '=', so quotes or backslashes in the
      // data cannot end the string literal in the generated script.
      json = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
      ExecuteJsAsync($"window.WebAppApi.{methodName}(\"{json}\")");
    }

    /// <summary>
    /// 命中测试 Brief HitTest
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public bool HitTest(int x, int y)
    {
      var json = JsonConvert.SerializeObject(new { X = x, Y = y }, JsonSerializerSettings);
      json = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
      // With no main frame, jsRes is null and the method returns false.
      var jsRes = this.GetMainFrame()?.EvaluateScriptAsync($"window.WebAppApi.hitTest(\"{json}\")");
      // Blocks the calling thread until the page's script has finished.
      jsRes?.Wait();
      // Only a boolean true counts as a hit. A null, non-boolean or missing result gives false.
      return jsRes?.Result?.Result is bool hit && hit;
    }

    public void SendBiz(BizProto biz)
    {
      CommonLogger.Info($"AppBoxWebView: send biz to webview: {biz.Key}");
      // The raw biz bytes reach the page as a Base64 string inside a BizCreated event.
      this.ExecWebAppApi("emit", new EmitParam<BizCreatedEventArg>
      {
        EventName = EventName.BizCreated,
        EventData = new BizCreatedEventArg { Key = biz.Key, Payload = Convert.ToBase64String(biz.Data) },
      });
      GetRoomInfoFunc?.Invoke();
      var url = "/event/WebApp/biz";
      var logData = new Dictionary<string,string>();
      // If GetKeynotePageIndexFunc is unset, the null-conditional chain yields null, so the log
      // records this message instead of an index.
      logData.Add("keynotePageIndex", this.GetKeynotePageIndexFunc?.Invoke().ToString() ?? "Failed to retrieve KeynotePageIndex");
      logData.Add("key", biz.Key);
      RealTimeLogger.LogEvent(url, logData);
    }

    public void LogWebAppLifeCycle(EventName eventName)
    {
      string eventString = eventName.ToString();
      // The length check guards First(), which throws on an empty sequence.
      if (eventString.Length > 0)
      {
        char firstChar = eventString.First();
        // Lowercases only the first character to match page-side naming, so JsReady becomes
        // jsReady and Destroy becomes destroy.
        eventString = firstChar.ToString().ToLower() + eventString.Substring(1);
      }
      var url = "/event/WebApp";
      var logData = new Dictionary<string, string>();
      // Unlike the logging in SendBiz, this entry goes to "/event/WebApp" with an eventName field
      // and no biz key.
      logData.Add("keynotePageIndex", this.GetKeynotePageIndexFunc?.Invoke().ToString() ?? "Failed to retrieve KeynotePageIndex");
      logData.Add("eventName", eventString);
      RealTimeLogger.LogEvent(url, logData);
    }
    

    public void SendStrokePageCreated(List<int> ids)
    {
      // Sends the whole list it is given as the current stroke page ids.
      ExecWebAppApi("emit", new EmitParam<StrokePageCreatedArg>
      {
        EventName = EventName.StrokePageCreated,
        EventData = new StrokePageCreatedArg { CurrentStrokePageIds = ids },
      });
    }

    public void SendActive() 
    {
      // Logs before emitting, so the entry is written even if the script call never runs in the
      // page.
      LogWebAppLifeCycle(EventName.Active);
      ExecWebAppApi("emit", new EmitParam<object>
      {
        EventName = EventName.Active,
        EventData = new object(),
      });
    }

    public void SendDestroy() 
    {
      LogWebAppLifeCycle(EventName.Destroy);
      ExecWebAppApi("emit", new EmitParam<object>
      {
        EventName = EventName.Destroy,
        EventData = new object(),
      });
    }

    #region wrapper/AppBoxWebViewWrapper

    /// <summary>
    /// The owner wires these delegates up. Most page requests call them through null-conditional
    /// invocation, so an unset delegate makes that request a no-op or returns a null callback
    /// result.
    /// </summary>
    public Action<EmitParam> EmitAction { get; set; }

    public Action<CreateStrokePageArg> CreateStrokePageAction { get; set; }

    public Action<ToggleStrokePageVisibleArg> ToggleStrokePageVisibleAction { get; set; }

    public Action<ToggleForumEnabledArg> ToggleForumEnabledAction { get; set; }

    public Action<ToggleToolbarItemsEnabled> ToggleToolbarItemsEnabledAction { get; set; }

    public Action<string> ToastAction { get; set; }

    public Action<LoadH5Param> LoadH5Action { get; set; }

    public Func<int> GetKeynotePageIndexFunc { get; set; }

    public Func<IRoomInfoProto> GetRoomInfoFunc { get; set; }

    public Func<AudioOptions, AudioContext> CreateAudioContextFun { get; set; }

    public Func<AudioInfo, Tuple<Sound, bool>> PlayAudioFunc { get; set; }

    /// <summary>
    /// Runs after PlayAudio has returned the sound to the page, and only when PlayAudioFunc's
    /// second item is true.
    /// </summary>
    public Action<Sound> PlayAudioCallbackAction { get; set; }

    public Action<AudioInfo> StopAudioAction { get; set; }

    public Action<AudioInfo> PauseAudioAction { get; set; }

    public Action<DialogInfo> ShowDialogAction { get; set; }

    public Action<TableNameParam> CreateTableAction { get; set; }

    public Action<TableNameParam> DropTableAction { get; set; }

    public Action<TableParam> PutValuesAction { get; set; }

    public Func<TableKeysParam, TableKeyValues> GetValuesFunc { get; set; }

    public Action<TableKeysParam> DeleteValuesAction { get; set; }

    #endregion

    public IAppBoxInfo AppBoxInfo { get; set; }
  }

  /// <summary>
  /// Receives the page's calls. Each public method marked SupportedAppBoxApi takes the raw JSON
  /// string and routes Arguments[0] to the matching delegate on WebPage.
  /// </summary>
  public class AppBoxWebViewJsObject : WebViewJsObjectBase
  {
    protected AppBoxWebView WebPage { get; }

    public AppBoxWebViewJsObject(AppBoxWebView webPage) : base(webPage)
    {
      WebPage = webPage;
    }

    private List<string> GetSupportedApis()
    {
      // GetMethods returns public methods only, inherited ones included. Only those carrying
      // SupportedAppBoxApiAttribute are listed, so GetUserInfo is not advertised.
      var methods = this.GetType().GetMethods();
      var names = new List<string>();
      foreach (var method in methods)
      {
        if (Attribute.GetCustomAttribute(method, typeof(SupportedAppBoxApiAttribute)) is SupportedAppBoxApiAttribute support)
        {
          // An ApiName on the attribute overrides the method name. The first letter is then
          // lowercased, so CreateStrokePage is listed as createStrokePage.
          var name = support.ApiName ?? method.Name;
          if (!String.IsNullOrEmpty(name))
          {
            var firstChar = name.First();
            name = firstChar.ToString().ToLower() + name.Substring(1);

            names.Add(name);
          }
        }
      }

      var eventsNames = Enum.GetNames(typeof(EventName));
      for (var i = 0; i < eventsNames.Length; ++i)
      {
        var eventName = eventsNames[i];
        // Adds one name per EventName member, for example emitReady for Ready.
        names.Add($"emit{eventName}");
      }

      return names;
    }

    // hidden api
    [SupportedAppBoxApi()]
    public void GetSupportedApis(string json)
    {
      // Only the Callback is used; the arguments carry nothing for this call.
      var arg = ParseJsCallBackArgument<WebViewParam<Object>>(json);
      var names = GetSupportedApis();
      var ret = new SupportedApisArg
      {
        Apis = names,
      };
      this.WebPage?.ExecuteCallBackJavascriptFunction(arg.Callback, ret);
    }

    [SupportedAppBoxApi()]
    public void Emit(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<EmitParam>>(json);
      // Every call reads only the first element of Arguments.
      var type = arg.Arguments[0].EventName;
      CommonLogger.Info(arg.Arguments[0].EventName);
      switch (type)
      {
        case EventName.LogCreated:
          // EventDataString is parsed separately, because the payload's type depends on the event
          // name.
          var eventData = JsonConvert.DeserializeObject<LogCreatedEventArg>(arg.Arguments[0].EventDataString);
          CommonLogger.Info(eventData.Content);
          // A Debug flag that is null or false still reaches the real-time log; only true keeps it
          // in the local log alone.
          if (eventData.Debug != true)
          {
            var logUrl = "/event/WebApp";
            var logData = new Dictionary<string, string>();
            logData.Add("content", eventData.Content);
            RealTimeLogger.LogEvent(logUrl, logData);
          }
          break;
        case EventName.Ready:
          WebPage?.LogWebAppLifeCycle(type);
          // A Ready event logs "ready" and then, through SendActive, logs "active" and emits
          // Active back to the page.
          WebPage?.SendActive();
          break;
        case EventName.JsReady:
        case EventName.Close:
        case EventName.End:
          WebPage?.LogWebAppLifeCycle(type);
          break;
        default:
          break;
      }
      // Runs after the switch for every event, handled or not, so the owner sees each emit.
      this.WebPage?.EmitAction?.Invoke(arg.Arguments[0]);
    }

    [SupportedAppBoxApi()]
    public void CreateStrokePage(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<CreateStrokePageArg>>(json);
      this.WebPage?.CreateStrokePageAction?.Invoke(arg.Arguments[0]);
    }

    [SupportedAppBoxApi()]
    public void ToggleStrokePageVisible(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<ToggleStrokePageVisibleArg>>(json);
      this.WebPage?.ToggleStrokePageVisibleAction?.Invoke(arg.Arguments[0]);
    }

    [SupportedAppBoxApi()]
    public void ToggleForumEnabled(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<ToggleForumEnabledArg>>(json);
      this.WebPage?.ToggleForumEnabledAction?.Invoke(arg.Arguments[0]);
    }

    [SupportedAppBoxApi()]
    public void ToggleToolbarItemsEnabled(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<ToggleToolbarItemsEnabled>>(json);
      this.WebPage?.ToggleToolbarItemsEnabledAction?.Invoke(arg.Arguments[0]);
    }

    public void GetUserInfo(string json)
    {
    }

    #region Room info

    [SupportedAppBoxApi()]
    public void GetRoomInfo(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<GetRoomInfoArg>>(json);
      var keys = arg.Arguments[0].Keys;
      var roomInfo = this.WebPage?.GetRoomInfoFunc.Invoke();
      object ret;
      // A null or empty key list returns the whole room info object.
      if (keys is null || keys.Count == 0)
      {
        ret = new RoomInfoArg
        {
          RoomInfo = roomInfo,
        };
      }
      else
      {
        var arg2 = new Dictionary<string, object>();
        keys.ForEach(key =>
        {
          // Each key is read as a key path and also used as the dictionary key. A repeated key
          // makes Dictionary.Add throw ArgumentException.
          var value = roomInfo.ValueForKeyPath(key);
          arg2.Add(key, value);
        });
        ret = new RoomInfoForKeyArg
        {
          RoomInfo = arg2,
        };
      }

      this.WebPage?.ExecuteCallBackJavascriptFunction(arg.Callback, ret);
    }
    #endregion

    #region UI
    /// <summary>
    /// 弹出提示 Brief toast (dot not support Callback)
    /// </summary>
    /// <param name="json"></param>
    [SupportedAppBoxApi()]
    public void Toast(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<ToastParam>>(json);
      // Passes only the Content text; no callback is made.
      WebPage?.ToastAction?.Invoke(arg.Arguments[0].Content);
    }

    [SupportedAppBoxApi()]
    public void LoadH5(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<LoadH5Param>>(json);
      WebPage?.LoadH5Action?.Invoke(arg.Arguments[0]);
    }
    #endregion UI

    #region audio
    [SupportedAppBoxApi()]
    public void CreateAudioContext(string json)
    {
      var param = ParseJsCallBackArgument<WebViewParam<AudioOptions>>(json);
      // The work runs through EngineLoop.RunInLoop, and the callback to the page is sent from
      // inside that delegate.
      EngineLoop.RunInLoop(delegate ()
      {
        var ret = this.WebPage?.CreateAudioContextFun?.Invoke(param.Arguments[0]);
        WebPage?.ExecuteCallBackJavascriptFunction(param.Callback, ret);

        // An id of "-1" also fires the page's OnLoadError callback with an empty argument list and
        // an error message, after the normal callback. A null result fires no error callback.
        if (ret?.Id.Equals("-1") == true)
        {
          WebPage?.ExecuteCallBackJavascriptFunction(param.Arguments[0].OnLoadError, new List<object>(), "create audio context error");
        }
      });
    }

    [SupportedAppBoxApi()]
    public void PlayAudio(string json)
    {
      var param = ParseJsCallBackArgument<WebViewParam<AudioInfo>>(json);
      var tmp = this.WebPage?.PlayAudioFunc?.Invoke(param.Arguments[0]);
      var sound = tmp?.Item1;
      // Item1 is returned to the page even when the delegate is unset and the value is null.
      WebPage?.ExecuteCallBackJavascriptFunction(param.Callback, sound);
      if (tmp?.Item2 == true)
      {
        WebPage?.PlayAudioCallbackAction?.Invoke(sound);
      }
    }

    [SupportedAppBoxApi()]
    public void StopAudio(string json)
    {
      var param = ParseJsCallBackArgument<WebViewParam<AudioInfo>>(json);
      WebPage?.StopAudioAction?.Invoke(param.Arguments[0]);
    }

    [SupportedAppBoxApi()]
    public void PauseAudio(string json)
    {
      var param = ParseJsCallBackArgument<WebViewParam<AudioInfo>>(json);
      WebPage?.PauseAudioAction?.Invoke(param.Arguments[0]);
    }
    #endregion

    [SupportedAppBoxApi()]
    public void ShowDialog(string json)
    {
      var param = ParseJsCallBackArgument<WebViewParam<DialogInfo>>(json);
      WebPage?.ShowDialogAction?.Invoke(param.Arguments[0]);
    }

    [SupportedAppBoxApi()]
    public void GetCurrentTimestamp(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<Object>>(json);
      // The page receives the UTC time from TimeManager as a millisecond count in Time.
      var milliSec = TimeManager.UtcNowMillisecond;
      var ret = new TimeInfo
      {
        Time = milliSec,
      };
      this.WebPage?.ExecuteCallBackJavascriptFunction(arg.Callback, ret);
    }

    #region storage
    [SupportedAppBoxApi()]
    public void CreateTable(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<TableNameParam>>(json);
      WebPage?.CreateTableAction?.Invoke(arg.Arguments[0]);
    }

    [SupportedAppBoxApi()]
    public void DropTable(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<TableNameParam>>(json);
      WebPage?.DropTableAction?.Invoke(arg.Arguments[0]);
    }

    [SupportedAppBoxApi()]
    public void PutValuesToTable(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<TableParam>>(json);
      WebPage?.PutValuesAction?.Invoke(arg.Arguments[0]);
    }

    [SupportedAppBoxApi()]
    public void GetValuesFromTable(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<TableKeysParam>>(json);
      // If GetValuesFunc is unset, the page's callback receives null.
      var ret = WebPage?.GetValuesFunc?.Invoke(arg.Arguments[0]);
      this.WebPage?.ExecuteCallBackJavascriptFunction(arg.Callback, ret);
    }

    [SupportedAppBoxApi()]
    public void DeleteValuesFromTable(string json)
    {
      var arg = ParseJsCallBackArgument<WebViewParam<TableKeysParam>>(json);
      WebPage?.DeleteValuesAction?.Invoke(arg.Arguments[0]);
    }
    #endregion

    /// <summary>
    /// Incoming JSON is parsed with Newtonsoft's default settings, not with the
    /// JsonSerializerSettings used for outgoing calls.
    /// </summary>
    protected override T ParseJsCallBackArgument<T>(string json) => JsonConvert.DeserializeObject<T>(json);
  }
}
