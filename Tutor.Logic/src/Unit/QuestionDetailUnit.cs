/*
 * Loads question details for one episode. Enter takes the episode id from extra and starts a
 * background task that queues an HTTP GET for the requested question ids. On an OK response the
 * body is parsed as a list of QuestionVO, stored in InterStorage under QuestionDetailsReceipt, and
 * only then is CompleteHandler called with a QuestionMessage; any other status or a transport
 * error goes to ErrorHandler as a UnitErrorMessage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.json;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;
using Tutor.EngineWrapper;

namespace Tutor.Logic.Unit
{
  public class QuestionDetailUnit : BaseLogicUnit
  {
    private static int QuestionDetailThreadId { get; set; }

    private Task _task;
    private int _episodeId;

    static QuestionDetailUnit()
    {
      QuestionDetailThreadId = -1;
    }

    protected override void DisposeResource()
    {
      SafeDisposer<Task>.DisposeMe(_task);
    }

    public QuestionDetailUnit()
    {
      UnitId = UnitId.QuestionDetailsUnit;
    }

    public override void Enter(object args, object extra)
    {
      // extra must be the episode id in integer text form; anything else throws here, before any
      // request starts.
      _episodeId = int.Parse(extra.ToString());
      // args is handed to the task as the question ids and must be an IEnumerable<int>; any other
      // type reaches the URL builder as null.
      _task = Task.Factory.StartNew(GetQuestionDetails, args);
    }

    public override void Leave(object args)
    {
      DisposeResource();
    }

    private void OnError(BaseMessage message)
    {
      ErrorHandler?.Invoke(new UnitErrorMessage {UnitId = UnitId});
    }

    private void OnCompleate(BaseMessage message)
    {
      var httpMessage = message as HttpMessage;

      if (httpMessage.StatusCode == System.Net.HttpStatusCode.OK)
      {
        // Stored before CompleteHandler runs so a listener can read the parsed list as soon as it
        // is notified.
        InterStorage.Add(JsonHelper.StringToListObject<QuestionVO>(httpMessage.Response.ToString()) as object, QuestionMessage.QuestionDetailsReceipt);
        CompleteHandler?.Invoke(new QuestionMessage(httpMessage) {UnitId = UnitId});
      }
      else
      {
        ErrorHandler?.Invoke(new UnitErrorMessage {UnitId = UnitId});
      }
    }

    private void GetQuestionDetails(object ids)
    {
      CommonLogger.Info(Logger.Formatter2, "logic", "get questions");
      ThreadPool.QueueOneTask(new HttpGetTask(UrlFactory.FormatQuestionsUrl(_episodeId, ids as IEnumerable<int>), HttpGetResponseType.String) {StartHandler = () => { }, CompleteHandler = OnCompleate, ErrorHandler = OnError, ClientHandler = Foundation.HTTP.ExtraHttpHandler.GetCookieHandler});
    }
  }
}
