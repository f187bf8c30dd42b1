/*
 * The break of a large room: in recess while the active stage is a RECESS stage, until the
 * stage's end time.
 */
using System.Linq;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    /// Tracks whether a large room is in a break, using the stage list in the page data model. A
    /// LargeActiveStage message looks up the stage at its index, and a room info or snapshot
    /// message takes the first stage marked Active. Either way, UpdateStage sets InRecess from the
    /// stage's RECESS type and RecessEndTime from its end time.
    /// </summary>
    public class LargeRecessSubViewModel : TutorViewModelBase<LargeRoomPageModel>, IProtoMessageHandler
    {
        private readonly IReplayProgressAware _replayProgressAware;

        public LargeRecessSubViewModel(IReplayProgressAware replayProgressAware, IDataModelProvider<LargeRoomPageModel> provider)
            : base(provider)
        {
            _replayProgressAware = replayProgressAware;
        }

        private bool _inRecess;

        public bool InRecess
        {
            get { return _inRecess; }
            set { Set(() => InRecess, ref _inRecess, value); }
        }

        private long _recessEndTime;

        public long RecessEndTime
        {
            get { return _recessEndTime; }
            set { Set(() => RecessEndTime, ref _recessEndTime, value); }
        }

        public void OnProtoMessage(ProtoMessage message)
        {
            switch (message.CommandType)
            {
                case CommandType.LargeActiveStage:
                    // An index outside the stage list, or a missing list, gives a null stage and
                    // so ends the recess.
                    var index = ((ActiveStageProto) message.ProtoTuple.Proto).StageIndex;
                    UpdateStage(DataModel.RoomInfo?.StageInfo?.Stage?.ElementAtOrDefault(index));
                    break;
                case CommandType.LargeRoomInfo:
                case CommandType.LargeRoomSnapshot:
                    UpdateStage(DataModel.RoomInfo?.StageInfo?.Stage?.FirstOrDefault(s => s.Active));
                    break;
            }
        }

        private void UpdateStage(StageProto stage)
        {
            InRecess = stage?.Type == StageProto.StageType.RECESS;
            // InRecess true implies a non-null stage here, since a null stage compares unequal to
            // RECESS; out of recess the end time is 0.
            RecessEndTime = InRecess ? stage.EndTime : 0;
        }

        public override void Reset()
        {
            InRecess = false;
            base.Reset();
        }
    }
}
