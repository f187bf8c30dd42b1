/*
 * Runs a tutorial replay as a chain of logic units, each built through the factory registered
 * under its UnitId. The stored compatible-version result supplies the version passed into the
 * replay-info unit. Engine creation attaches the shared engine to this manager's dispatcher and
 * the create unit's callbacks, then enters the connection unit. Every unit reports errors to
 * NotifyError.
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
    public partial class TutorialReplayUnitManager : BaseUnitManager
    {
        /// <summary>
        /// Episode id carried into each Enter call, keeping the whole chain on one replay.
        /// </summary>
        private int _episodeId;
        public TutorialReplayUnitManager(int episodeId)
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

            // Starting point of the chain; later steps advance LogicUnitIndex themselves before
            // entering the next unit.
            LogicUnitIndex = UnitId.CompatibleVersionUnit;
        }

        private void OnReplayCompatibleVersionComplete(BaseMessage msg)
        {
            bool flag = false;
            // Without a stored version receipt, flag stays false and the chain halts, but
            // completion of this unit is still reported.
            string versionResult = InterStorage.Get<string>(ReplayCompatibleVersionUnit.ReplayCompatibleVersionReceipt, ref flag, true, null);
            if (flag)
            {
                var key = "compatibleVersions";
                // The first compatibleVersions entry is the version: [5,4] gives 5, passed to the
                // replay-info unit; an empty array gives null and nothing further is entered.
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
            // Wiring happens before the connection unit is entered, so the engine already has its
            // dispatcher and callbacks when connecting begins.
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
            // Leave is empty here, so nothing is released before completion is reported.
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
            // Both handlers are lambdas that only forward the message to NotifyError and
            // NotifyCompleted; the unit reads from the tutorial CDN server list.
            return new KeynoteUnit()
            { 
                ErrorHandler = message =>
                {
                    NotifyError(message);
                },
                CompleteHandler = message =>
                {
                    NotifyCompleted(message);
                },
                Servers = Tutor.Logic.URL.UrlFactory.TutorialCdnServers
            };
        }

    }
}
