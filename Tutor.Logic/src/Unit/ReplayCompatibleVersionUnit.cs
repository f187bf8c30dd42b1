/*
 * Asks the server which replay data version is compatible for an item, given a version number.
 * Enter remembers the version from extra (keeping the earlier one when extra is null) and starts a
 * background task that queues an HTTP GET. On an OK response the raw response string is stored in
 * InterStorage under ReplayCompatibleVersionReceipt and CompleteHandler receives an
 * EpisodeMessage; a missing version, a non-OK status or a transport error goes to ErrorHandler.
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
  public class ReplayCompatibleVersionUnit : BaseLogicUnit
  {
    private Task _task;

    /// <summary>
    /// Storage key for the result, taken from the performance counter when an instance is
    /// constructed. It is static, so each new instance replaces the key and readers always see the
    /// latest instance's key.
    /// </summary>
    public static long ReplayCompatibleVersionReceipt { get; set; }

    private object Version { get; set; }

    protected override void DisposeResource()
    {
      SafeDisposer<Task>.DisposeMe(_task);
    }

    public ReplayCompatibleVersionUnit()
    {
      UnitId = UnitId.CompatibleVersionUnit;
      ReplayCompatibleVersionReceipt = Kernel32Api.GetPerformanceCounter();
    }

    public override void Enter(object args, object extra = null)
    {
      // A null extra keeps the version from an earlier Enter, so a repeated Enter can omit it.
      Version = extra ?? Version;
      _task=Task.Factory.StartNew(GetCompatibleVersion, args);
    }

    public override void Leave(object args)
    {
      DisposeResource();
    }
    private void GetCompatibleVersion(object id)
    {
      CommonLogger.Info(Logger.Formatter2, "logic", "GetCompatibleVersion");
      // Both the id and the stored version must parse as int; Version is still null on a first
      // Enter without extra, and that is reported through the error handler.
      if (Version == null)
      {
        ErrorHandler?.Invoke(new UnitErrorMessage { UnitId = UnitId });
        return;
      }
      // Both the id and the version are parsed from their text form here on the background task,
      // so a non-numeric value throws there rather than in Enter.
      ThreadPool.QueueOneTask(new HttpGetTask(UrlFactory.FormatReplayCompatibleVersionUrl(int.Parse(id.ToString()), int.Parse(Version.ToString())), HttpGetResponseType.String) { StartHandler = () => { }, CompleteHandler = OnComplete, ErrorHandler = OnError, ClientHandler = Foundation.HTTP.ExtraHttpHandler.GetCookieHandler });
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
        // The response is stored as the raw string; parsing is left to whoever reads the receipt.
        InterStorage.Add(httpMessage.Response.ToString() as object, ReplayCompatibleVersionReceipt );
        CompleteHandler?.Invoke(new EpisodeMessage(httpMessage) { UnitId = UnitId });
      }
      else
      {
        ErrorHandler?.Invoke(new UnitErrorMessage { UnitId = UnitId });
      }
    }
  }
}
