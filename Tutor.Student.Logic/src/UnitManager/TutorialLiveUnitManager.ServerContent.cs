using Tutor.Logic.Message;
using Tutor.Logic.Unit;

namespace Tutor.Student.Logic.UnitManager
{
    public partial class TutorialLiveUnitManager
    {
        /// <summary>
        /// Closes the server-content step, then creates the live engine with the manager's engine
        /// callbacks; the create step's handler goes on to the connection.
        /// </summary>
        private void OnServerContentComplete(BaseMessage message)
        {
            NotifyCompleted(message);

            LogicUnits[UnitId.LiveEngineCreateUnit] = new LiveEngineCreateUnit
            {
                CompleteHandler = OnEngineCreateComplete,
                ErrorHandler    = NotifyError,
                EngineCallback  = LiveEngineCallback
            };
            Enter(EpisodeId, UnitId.LiveEngineCreateUnit);
        }
    }
}
