/*
 * The team quiz rank of a large room: shown when the live quiz rank is updated, hidden when it is
 * closed.
 */
using Tutor.Foundation.Proto;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    /// Shows the team quiz rank when a LargeLiveQuizRankUpdated message arrives and hides it on
    /// LargeCloseLiveQuizRankProto. Other commands leave it unchanged. ShowRank and RankTitle
    /// belong to LargeTeamRankRatioSubViewModelBase, and the constructor sets the title.
    /// </summary>
    public class LargeTeamQuizRankSubViewModel : LargeTeamRankRatioSubViewModelBase, IProtoMessageHandler
    {
        private readonly IKeynoteAware _keynoteAware;

        public LargeTeamQuizRankSubViewModel(IDataModelProvider<LargeRoomPageModel> provider, IKeynoteAware keynoteAware)
            : base(provider)
        {
            RankTitle = "战队测试排行榜";
            _keynoteAware = keynoteAware;
        }

        public void OnProtoMessage(ProtoMessage message)
        {
            switch (message.CommandType)
            {
                case CommandType.LargeLiveQuizRankUpdated:
                    ShowRank = true;
                    break;
                case CommandType.LargeCloseLiveQuizRankProto:
                    ShowRank = false;
                    break;
            }
        }

        public override void Reset()
        {
            // A reset room starts with the rank hidden until the next rank update arrives.
            ShowRank = false;
            base.Reset();
        }
    }
}
