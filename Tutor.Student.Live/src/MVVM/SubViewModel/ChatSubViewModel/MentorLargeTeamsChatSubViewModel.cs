/*
 * Drives the aggregate chat panel that gathers messages from all teams in ITeamService.Teams. Its
 * filters admit protos whose TeamId matches one of those teams, plus teacher messages and
 * team-less system messages. A ban or unban locks the chat area only when it targets the current
 * user. It also overrides the base class's cached-message pull and scroll handling, firing reset
 * notifications and scroll requests for the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel.ChatSubViewModel
{
    public class MentorLargeTeamsChatSubViewModel : ChatSubViewModelBase
    {
        public MentorLargeTeamsChatSubViewModel(IChatMessageService chatMessageService, ITeamService teamService, IBanningAware banningAware, bool isReplay)
            : base(chatMessageService, teamService, banningAware, isReplay)
        {
            // Holds the service's list reference taken at construction; BelongsToCurrentTeams
            // scans it.
            Teams = teamService.Teams;
        }

        public List<TeamVo> Teams { get; }

        /// <summary>
        /// Re-enables adding to Messages when no scroll is pending. If the messages fit on one
        /// page, the view is reset to the bottom and true returned; with more than one page it
        /// returns false and leaves the position alone.
        /// </summary>
        public override bool ResumeIfNeeded()
        {
            if (!HasNewMessageToScroll)
            {
                Messages.CanAddToCollection = true;
            }

            if (!MessageMoreThanOnePage)
            {
                Messages.FireResetNotify();
                HasNewMessageToScroll = false;
                IsChatListViewInBottom = true;
                return true;
            }
            return false;
        }

        protected override bool NeedShowChatMessage(ISendMessageProto proto)
        {
            // Teacher messages show even when their TeamId matches none of the teams.
            return BelongsToCurrentTeams(proto.TeamId) || FromTeacher(proto.UserRole);
        }

        protected override bool NeedShowChatMessage(IBanResultProto proto)
        {
            return BelongsToCurrentTeams(proto.TeamId);
        }

        protected override bool NeedShowChatMessage(IBanProto proto)
        {
            return BelongsToCurrentTeams(proto.TeamId);
        }

        protected override bool NeedShowChatMessage(IUnbanResultProto proto)
        {
            return BelongsToCurrentTeams(proto.TeamId);
        }

        protected override bool NeedShowChatMessage(IUnbanProto proto)
        {
            return BelongsToCurrentTeams(proto.TeamId);
        }

        protected override bool NeedShowChatMessage(AllBanProto proto)
        {
            return true;
        }

        protected override bool NeedShowChatMessage(SystemMessageProto proto)
        {
            // System messages with TeamId 0 are shown alongside those for a known team.
            return BelongsToCurrentTeams(proto.TeamId) || proto.TeamId == 0;
        }

        protected override bool NeedBanChatArea(IBanProto proto)
        {
            // Both conditions must hold: the ban targets this user, and it carries a known TeamId
            // or comes from a teacher (SrcUserRole).
            if (BelongsToMe(proto.UserId))
            {
                if (BelongsToCurrentTeams(proto.TeamId) || FromTeacher(proto.SrcUserRole))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        protected override bool NeedUnbanChatArea(IUnbanProto proto)
        {
            if (BelongsToMe(proto.UserId))
            {
                if (BelongsToCurrentTeams(proto.TeamId) || FromTeacher(proto.SrcUserRole))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        protected override ChatItem BuildChatItem(string message, TeamVo team = null)
        {
            // The team argument is dropped, whatever the caller passes.
            return base.BuildChatItem(message, null);
        }

        protected override void PullMessage(object sender, EventArgs e)
        {
            // ShouldIgnoreMessages is evaluated after the cached items are added and before the
            // cache is cleared.
            if (ChatItemCacheList.Count > 0)
            {
                Messages.AddRange(ChatItemCacheList);
                var shouldIgnoreMessages = ShouldIgnoreMessages();
                ChatItemCacheList.Clear();

                // A batch with the user's own message resets the view (only when visible and not
                // at the data end) and scrolls with the user's id; otherwise a scroll with -1 is
                // requested unless ignored.
                if (IsContainMineMessage)
                {
                    if (!Messages.GetReachDataBaseEnd() && IsVisible)
                    {
                        Messages.FireResetNotify();
                    }
                    SendScrollMessage(UserInfoService.User.Id);
                    // Cleared so the next batch is judged afresh.
                    IsContainMineMessage = false;
                }
                else
                {
                    if (!shouldIgnoreMessages)
                    {
                        SendScrollMessage(-1);
                    }
                }
            }
        }

        public override void ShowLastItemIfNeeded(bool force = false)
        {
            // A reset fires unless the view is at the bottom, spans more than one page and has
            // reached the data end; force always fires it. The scroll with the user's id is sent
            // in every case.
            if ((!IsChatListViewInBottom
                || !MessageMoreThanOnePage
                || !Messages.GetReachDataBaseEnd())
                || force)
            {
                Messages.FireResetNotify();
            }
            HasNewMessageToScroll = false;
            IsChatListViewInBottom = true;
            SendScrollMessage(UserInfoService.User.Id);
        }

        protected override bool NeedHandlePollvoteProto(PollVoteProto proto)
        {
            // The aggregate panel never handles poll votes.
            return false;
        }

        private bool BelongsToCurrentTeams(int teamId)
        {
            // Returns false when Teams is empty.
            return Teams.Any(team => team.TeamId == teamId);
        }
    }
}
