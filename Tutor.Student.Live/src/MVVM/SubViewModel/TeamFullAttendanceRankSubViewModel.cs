/*
 * The team full-attendance rank (small and large rooms): shown while the full-attendance state
 * is ShowRank, hidden when the rank is closed or the state ends.
 */
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class TeamFullAttendanceRankSubViewModel : TeamRankSubViewModelBase<IRoomPageModel>, IProtoMessageHandler
    {
        public TeamFullAttendanceRankSubViewModel(IDataModelProvider<IRoomPageModel> provider) : base(provider)
        {
            RankTitle = "战队全勤排行榜";
        }

        public void OnProtoMessage(ProtoMessage message)
        {
            switch (message.CommandType)
            {
                case CommandType.FullAttendanceState:
                    ShowRank = ((FullAttendanceStateProto) message.ProtoTuple.Proto).Status == FullAttendanceState.ShowRank;
                    break;
                case CommandType.CloseFullAttendanceRank:
                    ShowRank = false;
                    break;
            }
        }

        public override void Reset()
        {
            ShowRank = false;
            base.Reset();
        }
    }
}
