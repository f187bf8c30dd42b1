/*
 * Downloads replay information for an item at a given version and keeps the raw JSON for later
 * units. Enter remembers the version from extra, keeping the earlier one when extra is null, and
 * starts a background task that queues an HTTP GET. On an OK response the response string is
 * stored in InterStorage under ReplayInfoReceipt, which ReplayEngineConnectionUnit reads, and
 * CompleteHandler receives an EpisodeMessage; other outcomes go to ErrorHandler.
 */
using System;
using System.Threading.Tasks;
using Tutor.Foundation.Thread;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.URL;

namespace Tutor.Logic.Unit
{
  public class ReplayInfoUnit : BaseLogicUnit
  {
    private Task _task;

    /// <summary>
    /// Key taken from the performance counter at construction; being static, the newest instance's
    /// key replaces any earlier one.
    /// </summary>
    public static long ReplayInfoReceipt { get; set; }

    private object Version { get; set; }

    protected override void DisposeResource()
    {
      SafeDisposer<Task>.DisposeMe(_task);
    }

    public ReplayInfoUnit()
    {
      UnitId = UnitId.ReplayInfoUnit;
      ReplayInfoReceipt= Kernel32Api.GetPerformanceCounter();
    }

    public override void Enter(object args, object extra = null)
    {
      // A null extra keeps the version from an earlier Enter.
      Version = extra ?? Version;
      _task = Task.Factory.StartNew(GetReplayInfo, args);
    }

    public override void Leave(object args)
    {
      DisposeResource();
    }
    private void GetReplayInfo(object id)
    {
      CommonLogger.Info(Logger.Formatter2, "logic", "GetReplayInfo");
      ThreadPool.QueueOneTask(
        new HttpGetTask(
          UrlFactory.FormatReplayInfoUrl(int.Parse(id.ToString()), int.Parse(Version.ToString())),
          HttpGetResponseType.String)
        {
          StartHandler = () => { },
          CompleteHandler = OnComplete,
          ErrorHandler = OnError,
          ClientHandler = Foundation.HTTP.ExtraHttpHandler.GetCookieHandler
        });
    }

    private void OnError(BaseMessage message)
    {
      ErrorHandler?.Invoke(new UnitErrorMessage {UnitId = UnitId});
    }

    private void OnComplete(BaseMessage message)
    {
      var httpMessage = message as HttpMessage;

      if (httpMessage.StatusCode == System.Net.HttpStatusCode.OK)
      {
        // Stored before notifying so ReplayEngineConnectionUnit can find the data under
        // ReplayInfoReceipt once this unit reports completion.
        InterStorage.Add(httpMessage.Response.ToString() as object, ReplayInfoReceipt);
        
        CompleteHandler?.Invoke(new EpisodeMessage(httpMessage) {UnitId = UnitId});
      }
      else
      {
        ErrorHandler?.Invoke(new UnitErrorMessage {UnitId = UnitId});
      }
    }
  }
}
