/*
 * Fetches the room server and edge server addresses for an id and category. Enter starts a
 * background task with Context if it is set, otherwise args, as the id; the task queues an HTTP
 * GET. On an OK response the body is parsed into a RoomServerAndEdgeServerVO, stored in
 * InterStorage under ServerContentMessage.ServerContentReceipt, and CompleteHandler receives a
 * ServerContentMessage; other outcomes go to ErrorHandler.
 */
using System;
using System.Threading.Tasks;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;

namespace Tutor.Logic.Unit
{
  public class ServerContentUnit : BaseLogicUnit
  {
    private Task _task;

    protected override void DisposeResource()
    {
      SafeDisposer<Task>.DisposeMe(_task);
    }

    public ServerContentUnit()
    {
      UnitId = UnitId.ServerContentUnit;
    }

    /// <summary>
    /// Read when the request URL is built, so it must be set before Enter.
    /// </summary>
    public string Category { get; set; }

    public override void Enter(object args, object extra = null)
    {
      // A non-null Context takes precedence over args; whichever is used must be integer text when
      // parsed later.
      _task = Task.Factory.StartNew(GetServerContent, Context ?? args);
    }

    public override void Leave(object args)
    {
      DisposeResource();
    }
    private void GetServerContent(object id)
    {
      CommonLogger.Info(Logger.Formatter2, "logic", "get server content");
      ThreadPool.QueueOneTask(new HttpGetTask(UrlFactory.FormatRoomServerAndEdgeServerUrl(int.Parse(id.ToString()), Category), HttpGetResponseType.String) { StartHandler = () => { }, CompleteHandler = OnComplete, ErrorHandler = OnError, ClientHandler = Foundation.HTTP.ExtraHttpHandler.GetCookieHandler });
    }

    private void OnError(BaseMessage message)
    {
      ErrorHandler?.Invoke(new UnitErrorMessage { UnitId = UnitId });
    }

    private void OnComplete(BaseMessage message)
    {
      var httpMessage = message as HttpMessage;

      if (httpMessage.StatusCode == System.Net.HttpStatusCode.OK)
      {
        InterStorage.Add(Foundation.json.JsonHelper.StringToObject<Foundation.json.RoomServerAndEdgeServerVO>(httpMessage.Response.ToString()) as object, ServerContentMessage.ServerContentReceipt);
        CompleteHandler?.Invoke(new ServerContentMessage(httpMessage) { UnitId = UnitId });
      }
      else
      {
        // A non-OK response passes its status code text in Data, while a transport error through
        // OnError carries no data.
        ErrorHandler?.Invoke(new UnitErrorMessage {UnitId = UnitId, Data = httpMessage.StatusCode.ToString()});
      }
    }
  }
}
