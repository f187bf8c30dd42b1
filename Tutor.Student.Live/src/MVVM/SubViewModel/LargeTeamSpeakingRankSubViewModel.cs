/*
 * The team speaking-star rank of a large room: hidden when the speaking rank is closed.
 */
using Tutor.Foundation.Proto;
using Tutor.Foundation.Service;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    /// Sets the speaking-star rank's title in the constructor and hides the rank when a
    /// CloseSpeakingRank message arrives. ShowRank and RankTitle belong to
    /// LargeTeamRankSubViewModelBase.
    /// </summary>
    public class LargeTeamSpeakingRankSubViewModel : LargeTeamRankSubViewModelBase, IProtoMessageHandler
    {
        private readonly IEpisodeService _episodeService;
        private readonly ITeamService _teamService;
        private readonly IInspiringAware _inspiringAware;

        public LargeTeamSpeakingRankSubViewModel(IDataModelProvider<LargeRoomPageModel> provider,
            IEpisodeService episodeService, ITeamService teamService, IInspiringAware inspiringAware)
            : base(provider)
        {
            RankTitle = "战队发言之星排行榜";
            _episodeService = episodeService;
            _teamService = teamService;
            _inspiringAware = inspiringAware;
        }

        public void OnProtoMessage(ProtoMessage message)
        {
            // Only the close command is handled; nothing in this class sets ShowRank to true, and
            // every other command leaves it unchanged.
            switch (message.CommandType)
            {
                case CommandType.CloseSpeakingRank:
                    ShowRank = false;
                    break;
            }
        }
    }
}
