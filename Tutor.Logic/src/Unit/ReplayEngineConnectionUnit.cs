/*
 * Connects the already-created replay engine to replay data and media. Enter parses the episode id
 * from args and calls ConnectEngine, which reads the replay info JSON that ReplayInfoUnit stored
 * under ReplayInfoReceipt, copies its media info and data version onto the engine's storage
 * callback owner, registers the storage delegates and opens the replay media. CompleteHandler is
 * called before the speaker is chosen from the device configuration, so an exception in that last
 * step reaches ErrorHandler after completion has already been reported.
 */
using System;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.json;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.EngineWrapper;
using EngineManager = Tutor.EngineWrapper.EngineManager;

namespace Tutor.Logic.Unit
{
  /// <summary>
  /// Connect replay engine with callbacks.
  /// </summary>
  public class ReplayEngineConnectionUnit : BaseLogicUnit
  {
    private int EpisodeId { get; set; }
    public ReplayEngineConnectionUnit()
    {
      UnitId = UnitId.ReplayEngineConnectionUnit;
    }

    public override void Enter(object args, object extra = null)
    {
      // args must be the episode id in integer text form; a parse failure throws from Enter,
      // outside the try block.
      EpisodeId = int.Parse(args.ToString());
      ConnectEngine();
    }

    private void ConnectEngine()
    {
      CommonLogger.Info(Logger.Formatter2, "logic", "connect replay engine");

      try
      {
        var tuple = EngineManager.GetEngine();
        
        // If the owner is not a ReplayEngineStorageCallbacks this is null, and the assignments
        // below throw into the catch, but only when replay info is present.
        var callbackObj = tuple.EngineStorageCallbacksOwner as ReplayEngineStorageCallbacks;
        bool has = false;
        // has reports whether ReplayInfoUnit has stored its result; without it the engine is still
        // opened, just without media info or replay version.
        var json = InterStorage.Get<string>(ReplayInfoUnit.ReplayInfoReceipt, ref has);

        if (has)
        {
          var replayInfoVo= JsonHelper.StringToObject<EpisodeReplayInfoVO>(json);
          callbackObj.MediaInfo = replayInfoVo.MediaInfo;
          callbackObj.ReplayVersion = replayInfoVo.DataVersion;

        }

        // Storage delegates are registered before the media is opened so the engine has its
        // callbacks in place when it starts reading.
        Tutor.EngineWrapper.TutorEngineAdapter.RegisterStoragelegates(tuple.LiveReplayEngine, tuple.EngineStorageCallbacks);
        Tutor.EngineWrapper.TutorEngineAdapter.OpenReplayMedia(tuple.LiveReplayEngine, EpisodeId,false);
        CompleteHandler?.Invoke(new HttpMessage { ExecutionState = Foundation.Thread.TaskExecutionState.Completed, StatusCode = System.Net.HttpStatusCode.OK, UnitId = UnitId });
        
        var deviceConfig = new Foundation.XML.DeviceHelper();
        
        DeviceManager.SetUsedSpeaker(tuple.LiveDeviceEngine, deviceConfig.Device.SpeakerId);
      }
      catch (Exception e)
      {
        CommonLogger.Error("Dispose  -exception: {0}, stack: {1}", e.Message, e.StackTrace, e.InnerException?.Message);
        ErrorHandler?.Invoke(new UnitErrorMessage {UnitId = UnitId});
      }
    }

    public BaseLiveEngineCallbacks EngineCallback { get; set; }

    public BaseEngineStorageCallbacks StorageCallback { get; set; }
  }
}
