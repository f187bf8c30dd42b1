/*
 * The student's chat area (small and large rooms): messages of the student's own team and the
 * teacher's, ban notices about the student; a ban of the student closes the chat area.
 */
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel.ChatSubViewModel
{
    /// <summary>
    /// Chooses what a student's chat area shows by overriding ChatSubViewModelBase's filters. Chat
    /// messages pass from the selected team or a teacher role. Ban and unban notices pass for the
    /// selected team, but ban and unban results pass only when they name this user. Room-wide ban
    /// messages always pass, and system messages pass for the selected team or with TeamId 0. Only
    /// a ban or unban naming this user bans or unbans the chat area itself.
    /// </summary>
    public class StudentChatSubViewModel : ChatSubViewModelBase
    {
        /// <summary>
        /// No banning-aware object and no team id go to the base; the team checks use
        /// BelongsToSelectedTeam instead of a fixed team.
        /// </summary>
        public StudentChatSubViewModel(IChatMessageService chatMessageService, ITeamService teamService, bool isReplay)
            : base(chatMessageService, teamService, null, isReplay)
        {
        }

        protected override bool NeedShowChatMessage(ISendMessageProto proto)
        {
            return BelongsToSelectedTeam(proto.TeamId) || FromTeacher(proto.UserRole);
        }

        protected override bool NeedShowChatMessage(IBanResultProto proto)
        {
            return BelongsToMe(proto.UserId);
        }

        protected override bool NeedShowChatMessage(IBanProto proto)
        {
            return BelongsToSelectedTeam(proto.TeamId);
        }

        protected override bool NeedShowChatMessage(IUnbanResultProto proto)
        {
            return BelongsToMe(proto.UserId);
        }

        protected override bool NeedShowChatMessage(IUnbanProto proto)
        {
            return BelongsToSelectedTeam(proto.TeamId);
        }

        protected override bool NeedShowChatMessage(AllBanProto proto)
        {
            return true;
        }

        protected override bool NeedShowChatMessage(SystemMessageProto proto)
        {
            return proto.TeamId == 0 || BelongsToSelectedTeam(proto.TeamId);
        }

        protected override bool NeedBanChatArea(IBanProto proto)
        {
            return BelongsToMe(proto.UserId);
        }

        protected override bool NeedUnbanChatArea(IUnbanProto proto)
        {
            return BelongsToMe(proto.UserId);
        }

        protected override bool NeedHandlePollvoteProto(PollVoteProto proto)
        {
            return BelongsToSelectedTeam(proto.TeamId);
        }
    }
}
