/*
 * Runs a lesson replay as a chain of logic units. Each unit starts as a null slot and is built
 * through the factory registered under the same UnitId. Completion handlers pick the next unit:
 * the compatible-version result gives the version handed to the replay-info unit. Engine creation
 * wires the shared engine to this manager and its create unit before the connection unit is
 * entered. Errors from every unit go to NotifyError, and each handler defined here ends with
 * NotifyCompleted.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using TutorEngineAdapter.sylafen;
using Tutor.EngineWrapper;
using Tutor.Foundation.Util;
using Tutor.Foundation.json;
using Tutor.Logic.Message;
using Tutor.Logic.Unit;
using Tutor.Logic.UnitManager;

namespace Tutor.Student.Logic.UnitManager
{
    public partial class LessonReplayUnitManager : BaseUnitManager
    {
        /// <summary>
        /// Episode id passed to each Enter call this manager makes, so every later unit works on
        /// the same replay.
        /// </summary>
        private int _episodeId;
        public LessonReplayUnitManager(int episodeId)
        {
            _episodeId = episodeId;
            LogicUnits[UnitId.CompatibleVersionUnit]      = null;
            LogicUnits[UnitId.ReplayInfoUnit]                   = null;
            LogicUnits[UnitId.ReplayEngineCreateUnit]           = null;
            LogicUnits[UnitId.ReplayEngineConnectionUnit]       = null;
            LogicUnits[UnitId.KeynoteUnit]              = null;
            
            LogicUnitFactory[UnitId.CompatibleVersionUnit]     = LoadReplayCompatibleVersion;
            LogicUnitFactory[UnitId.ReplayInfoUnit]                  = LoadReplayInfo;
            LogicUnitFactory[UnitId.ReplayEngineCreateUnit]          = LoadReplayEngineCreate;
            LogicUnitFactory[UnitId.ReplayEngineConnectionUnit]      = LoadReplayEngineConnection;
            LogicUnitFactory[UnitId.KeynoteUnit]             = LoadKeynoteMetadata;

            // The chain always starts at the compatible-version check; the completion handlers
            // move LogicUnitIndex forward as they enter later units.
            LogicUnitIndex = UnitId.CompatibleVersionUnit;
        }

        private void OnReplayCompatibleVersionComplete(BaseMessage msg)
        {
            bool flag = false;
            // flag stays false unless a receipt is stored under the version key; then no next unit
            // is entered, though completion is still reported at the end.
            string versionResult = InterStorage.Get<string>(ReplayCompatibleVersionUnit.ReplayCompatibleVersionReceipt, ref flag, true, null);
            if (flag)
            {
                var key = "compatibleVersions";
                // Takes the first entry of the compatibleVersions array: for
                // {"compatibleVersions":[3,2]} the token is 3, so version 3 goes to the
                // replay-info unit; an empty array yields null and the chain stops here.
                JToken versionToken = JsonHelper.StringToObject(versionResult)[key].ToList().FirstOrDefault();
                if (versionToken != null)
                {
                    int version = int.Parse(versionToken.ToString());
                    LogicUnitIndex = UnitId.ReplayInfoUnit;

                    Enter(_episodeId, UnitId.ReplayInfoUnit, version);
                }
            }
            NotifyCompleted(msg);
        }

        private void OnEngineCreateComplete(BaseMessage msg)
        {
            EngineTuple engine = EngineManager.GetEngine();
            // The dispatcher and the create unit's callbacks are set on the engine before the
            // connection unit is entered, so the engine is already wired when connecting starts.
            engine.CommandDispathcer = CommandDispatcher;
            ReplayEngineCreateUnit createUnit = LogicUnits[UnitId.ReplayEngineCreateUnit] as ReplayEngineCreateUnit;
            engine.EngineCallbacksOwner = createUnit.EngineCallback;
            engine.EngineStorageCallbacksOwner = createUnit.StorageCallback;
            
            LogicUnitIndex = UnitId.ReplayEngineConnectionUnit;
            Enter(_episodeId, UnitId.ReplayEngineConnectionUnit, null);

            NotifyCompleted(msg);
        }

        private void OnEngineConnectionComplete(BaseMessage msg)
        {
            // Leave is empty in this class, so this call releases nothing before completion is
            // reported.
            Leave(msg);
            NotifyCompleted(msg);
        }

        public override void Leave(object args)
        {

        }

        private BaseLogicUnit LoadReplayCompatibleVersion()
        {
            return new ReplayCompatibleVersionUnit()
            {
                CompleteHandler = OnReplayCompatibleVersionComplete,
                ErrorHandler    = NotifyError
            };
        }

        private BaseLogicUnit LoadReplayInfo()
        {
            return new ReplayInfoUnit()
            {
               ErrorHandler    = NotifyError,
               CompleteHandler = OnReplayInfoComplete
            };
        }

        private BaseLogicUnit LoadReplayEngineCreate()
        {
            return new ReplayEngineCreateUnit()
            {
                ErrorHandler    = NotifyError,
                CompleteHandler = OnEngineCreateComplete
            };
        }

        private BaseLogicUnit LoadReplayEngineConnection()
        {
            return new ReplayEngineConnectionUnit()
            {
                ErrorHandler    = NotifyError,
                CompleteHandler = OnEngineConnectionComplete
            };
        }

        private BaseLogicUnit LoadKeynoteMetadata()
        {
            return new KeynoteUnit()
            { 
                ErrorHandler = NotifyError,
                CompleteHandler = NotifyCompleted,
                Servers = Tutor.Logic.URL.UrlFactory.LessonCdnServers
            };
        }

    }
}
