using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Unit;

namespace Tutor.Student.Logic.UnitManager
{
    public partial class LessonReplayUnitManager
    {
        /// <summary>
        /// With the replay info stored, moves on to creating the replay engine; the connection
        /// step fills the storage callbacks from that info.
        /// </summary>
        private void OnReplayInfoComplete(BaseMessage msg)
        {
            LogicUnitIndex = UnitId.ReplayEngineCreateUnit;
            LogicUnits[UnitId.ReplayEngineCreateUnit] = LoadReplayEngineCreate();
            var createUnit = (ReplayEngineCreateUnit)LogicUnits[UnitId.ReplayEngineCreateUnit];
            createUnit.EngineCallback = LiveEngineCallback;
            createUnit.StorageCallback = new ReplayEngineStorageCallbacks();
            Enter(_episodeId, UnitId.ReplayEngineCreateUnit, null);

            NotifyCompleted(msg);
        }
    }
}
