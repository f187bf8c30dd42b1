/*
 * Replaces the engine held by EngineManager with a new Sylafen engine and wires up its callbacks.
 * CreateEngine converts EngineCallback, stores the result on the engine tuple, registers it with
 * the adapter, and then reports completion. CreateEngine reads EngineCallback, so assign it before
 * calling Enter. Exceptions inside CreateEngine are logged and reported through ErrorHandler.
 */
using System;
using System.Net;
using System.Net.Http.Headers;
using static Tutor.Foundation.Util.Logger;
using System.Net.Http;

using Tutor.Logic.Message;
using Tutor.Logic.Sqlite;
using Tutor.Foundation.XML;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.Thread;
using Tutor.Logic.ThreadTask;
using Tutor.Foundation.Util;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.json;
using Tutor.Logic.URL;
using Newtonsoft.Json.Linq;
using Tutor.Logic.Live;
using Tutor.Logic.Assigner;
using TutorEngineAdapter.sylafen;
using Tutor.EngineWrapper;
using EngineManager = Tutor.EngineWrapper.EngineManager;

namespace Tutor.Logic.Unit
{
    /// <summary>
    /// Replaces any existing engine with a new Sylafen engine and registers the callbacks from
    /// EngineCallback.
    /// </summary>
    public class LiveEngineCreateUnit : BaseLogicUnit
    {
        public LiveEngineCreateUnit()
        {
            UnitId = UnitId.LiveEngineCreateUnit;
        }

        public override void Enter(object args, object extra = null)
        {
            // Destroy and CreateEngine(EngineType) run outside CreateEngine's try. An exception
            // from either propagates to the caller instead of reaching ErrorHandler.
            EngineManager.Destroy();
            EngineManager.CreateEngine(EngineType.Sylafen);
            CreateEngine();
        }

        private void CreateEngine()
        {
            CommonLogger.Info(Formatter2, "logic", "create live engine");

            try
            {
                var tuple = EngineManager.GetEngine();
                // The converted callbacks are kept on the tuple, and that same instance is passed
                // to RegisterDelegates.
                tuple.LiveEngineCallbacks = EngineCallback.CopyToLiveEngineCallbacks();
                Tutor.EngineWrapper.TutorEngineAdapter.RegisterDelegates(tuple.LiveEngine, tuple.LiveEngineCallbacks);

                CompleteHandler?.Invoke(new HttpMessage
                {
                    ExecutionState = TaskExecutionState.PassedNotRemove,
                    StatusCode = HttpStatusCode.OK,
                    UnitId = UnitId
                });
            }
            catch (Exception ex)
            {
                CommonLogger.Error("Dispose  -exception: {0}, stack: {1}", ex.Message, ex.StackTrace, ex.InnerException?.Message);

                ErrorHandler?.Invoke(new UnitErrorMessage
                {
                    UnitId = UnitId
                });
            }
        }

        /// <summary>
        /// Source of the callbacks registered with the new engine.
        /// </summary>
        public BaseLiveEngineCallbacks EngineCallback { get; set; }
    }
}
