/*
 * Replaces any existing engine with a new replay engine and wires its callbacks. Enter destroys
 * the current engine, creates one of type Replay, then copies the caller-supplied EngineCallback
 * and StorageCallback onto the engine tuple and registers the live engine delegates. Both
 * properties must be set before Enter; a null one throws inside the try block and is reported
 * through ErrorHandler instead of CompleteHandler.
 */
using System;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.EngineWrapper;
using EngineManager = Tutor.EngineWrapper.EngineManager;

namespace Tutor.Logic.Unit
{
  /// <summary>
  /// Create replay engine.
  /// </summary>
  public class ReplayEngineCreateUnit : BaseLogicUnit
  {
    public ReplayEngineCreateUnit()
    {
      UnitId = UnitId.ReplayEngineCreateUnit;
    }

    public override void Enter(object args, object extra = null)
    {
      // Destroy runs first so only one engine exists at a time and GetEngine below returns the new
      // one.
      EngineManager.Destroy();
      EngineManager.CreateEngine(EngineType.Replay);
      SetCallbacks();
    }

    private void SetCallbacks()
    {
      CommonLogger.Info(Logger.Formatter2, "logic", "create replay engine");

      try
      {
        var tuple = EngineManager.GetEngine();

        // Copies are stored on the tuple rather than the caller's objects themselves.
        tuple.LiveEngineCallbacks = EngineCallback.CopyToLiveEngineCallbacks();
        tuple.EngineStorageCallbacks = StorageCallback.CopyToEngineStorageCallbacks();

        Tutor.EngineWrapper.TutorEngineAdapter.RegisterDelegates(tuple.LiveEngine, tuple.LiveEngineCallbacks);

        CompleteHandler?.Invoke(new HttpMessage { ExecutionState = Foundation.Thread.TaskExecutionState.Completed, StatusCode = System.Net.HttpStatusCode.OK, UnitId = UnitId });

      }
      catch (Exception e)
      {
        CommonLogger.Error("Dispose  -exception: {0}, stack: {1}", e.Message, e.StackTrace, e.InnerException?.Message);
        ErrorHandler?.Invoke(new UnitErrorMessage { UnitId = UnitId });
      }
    }

    public BaseLiveEngineCallbacks EngineCallback { get; set; }

    public BaseEngineStorageCallbacks StorageCallback { get; set; }
  }
}
