/*
 * A mentor's chat tab for one of the mentor's teams: only that team's messages and bans, plus the
 * teacher's messages.
 */
using System;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel.ChatSubViewModel
{
    /// <summary>
    /// Chooses what a mentor sees in one team's chat tab by overriding ChatSubViewModelBase's
    /// filters. The team's TeamId goes to the base constructor as the tab's team. Chat messages
    /// pass when they come from this team or from a teacher role. Ban, unban and poll-vote messages
    /// pass only for this team, and room-wide ban messages always pass. The chat area is banned or
    /// unbanned only when the ban names this user and either targets this team or was issued by a
    /// teacher role.
    /// </summary>
    public class MentorLargeTeamChatSubViewModel : ChatSubViewModelBase
    {
        public MentorLargeTeamChatSubViewModel(IChatMessageService chatMessageService, ITeamService teamService,
            IBanningAware banningAware, bool isReplay, TeamVo team)
            : base(chatMessageService, teamService, banningAware, isReplay, team.TeamId)
        {
            Team = team;
        }

        /// <summary>
        /// The team this tab was built for; its TeamId is the one every team filter below compares
        /// against.
        /// </summary>
        public TeamVo Team { get; }

        /// <summary>
        /// Raised with the team whose members' details could not be fetched.
        /// </summary>
        public event Action<TeamVo> OnRequestTeamMembersDetailError;

        private bool _isMentorTeamsTabSelected;

        public bool IsMentorTeamsTabSelected
        {
            get { return _isMentorTeamsTabSelected; }
            set { Set(() => IsMentorTeamsTabSelected, ref _isMentorTeamsTabSelected, value); }
        }

        protected override bool NeedShowChatMessage(ISendMessageProto proto)
        {
            return proto.TeamId == TeamId || FromTeacher(proto.UserRole);
        }

        protected override bool NeedShowChatMessage(IBanResultProto proto)
        {
            return proto.TeamId == TeamId;
        }

        protected override bool NeedShowChatMessage(IBanProto proto)
        {
            return proto.TeamId == TeamId;
        }

        protected override bool NeedShowChatMessage(IUnbanResultProto proto)
        {
            return proto.TeamId == TeamId;
        }

        protected override bool NeedShowChatMessage(IUnbanProto proto)
        {
            return proto.TeamId == TeamId;
        }

        protected override bool NeedShowChatMessage(AllBanProto proto)
        {
            return true;
        }

        protected override bool NeedShowChatMessage(SystemMessageProto proto)
        {
            // A system message with TeamId 0 is shown in every team tab, alongside this team's own
            // system messages.
            return proto.TeamId == TeamId || proto.TeamId == 0;
        }

        protected override bool NeedBanChatArea(IBanProto proto)
        {
            // A teacher's ban counts whatever its TeamId, so it reaches the mentor in every team
            // tab; any other user's ban counts only within this team.
            return BelongsToMe(proto.UserId) && (proto.TeamId == TeamId || FromTeacher(proto.SrcUserRole));
        }

        protected override bool NeedUnbanChatArea(IUnbanProto proto)
        {
            return BelongsToMe(proto.UserId) && (proto.TeamId == TeamId || FromTeacher(proto.SrcUserRole));
        }

        protected override bool NeedHandlePollvoteProto(PollVoteProto proto)
        {
            return proto.TeamId == TeamId;
        }
    }
}
