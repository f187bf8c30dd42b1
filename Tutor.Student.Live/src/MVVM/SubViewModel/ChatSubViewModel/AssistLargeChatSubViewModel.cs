/*
 * Decides, for a chat panel built on ChatSubViewModelBase, which incoming protos are shown and
 * when ban actions apply. Live sessions show every chat, ban and unban message. In replay,
 * team-tagged messages are narrowed to the selected team, and poll votes are filtered by the
 * selected team in both modes.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel.ChatSubViewModel
{
    public class AssistLargeChatSubViewModel : ChatSubViewModelBase
    {
        public AssistLargeChatSubViewModel(IChatMessageService chatMessageService, ITeamService teamService, IBanningAware banningAware, bool isReplay)
            : base(chatMessageService, teamService, banningAware, isReplay)
        {
            
        }

        protected override bool NeedShowChatMessage(ISendMessageProto proto)
        {
            // In replay, a TeamId of 0 is shown unconditionally and any other id must pass the
            // selected-team check; outside replay every chat message passes.
            if (IsReplay)
            {
                if (proto.TeamId == 0)
                {
                    return true;
                }
                return BelongsToSelectedTeam(proto.TeamId);
            }
            return true;
        }

        protected override bool NeedShowChatMessage(IBanResultProto proto)
        {
            return true;
        }

        protected override bool NeedShowChatMessage(IBanProto proto)
        {
            // Live mode shows every ban notice; replay shows only those whose TeamId passes the
            // selected-team check, the same split used for unban notices.
            return !IsReplay || BelongsToSelectedTeam(proto.TeamId);
        }

        protected override bool NeedShowChatMessage(IUnbanResultProto proto)
        {
            return true;
        }

        protected override bool NeedShowChatMessage(IUnbanProto proto)
        {
            return !IsReplay || BelongsToSelectedTeam(proto.TeamId);
        }

        protected override bool NeedShowChatMessage(AllBanProto proto)
        {
            return true;
        }

        protected override bool NeedShowChatMessage(SystemMessageProto proto)
        {
            return true;
        }

        /// <summary>
        /// Only a ban aimed at the current user's id locks the chat area, whatever its team.
        /// </summary>
        protected override bool NeedBanChatArea(IBanProto proto)
        {
            return BelongsToMe(proto.UserId);
        }

        protected override bool NeedUnbanChatArea(IUnbanProto proto)
        {
            return BelongsToMe(proto.UserId);
        }

        /// <summary>
        /// Poll votes for other teams are dropped in both live and replay.
        /// </summary>
        protected override bool NeedHandlePollvoteProto(PollVoteProto proto)
        {
            return BelongsToSelectedTeam(proto.TeamId);
        }
    }
}
