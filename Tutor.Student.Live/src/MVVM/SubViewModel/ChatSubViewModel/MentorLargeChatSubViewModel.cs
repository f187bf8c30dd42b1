/*
 * Coordinates a mentor's large-class chat: one aggregate panel (MentorTeamsChat) plus one panel
 * per team from ITeamService.Teams, all held in TeamList. Every incoming proto is fanned out to
 * each panel, and team-info or user-info updates then recompute the online total from the per-team
 * panels. Outgoing text and images go through LiveEngineHelper and are echoed locally so the
 * aggregate and per-team panels stay in step. Cleanup and Reset cascade to every panel before the
 * base class runs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel.ChatSubViewModel
{
    public class MentorLargeChatSubViewModel : TutorViewModelBase, IProtoMessageHandler
    {
        /// <summary>
        /// Per-team panels only, without the aggregate one; used for targeting a team when sending
        /// and for summing online counts.
        /// </summary>
        public List<MentorLargeTeamChatSubViewModel> MentorChatVms { get; } = new List<MentorLargeTeamChatSubViewModel>();

        private ObservableCollection<ChatSubViewModelBase> _teamList = new ObservableCollection<ChatSubViewModelBase>();

        public MentorLargeChatSubViewModel(IChatMessageService chatMessageService, ITeamService teamService,
            IBanningAware banningAware)
        {
            // Panels are built once, here, from the team list read at construction.
            var teams = teamService.Teams;
            MentorTeamsChat = new MentorLargeTeamsChatSubViewModel(chatMessageService, teamService, banningAware, false);
            // The aggregate panel is added before the per-team ones.
            TeamList.Add(MentorTeamsChat);
            foreach (var team in teams)
            {
                var vm = new MentorLargeTeamChatSubViewModel(chatMessageService, teamService, banningAware, false, team);
                MentorChatVms.Add(vm);
                TeamList.Add(vm);
            }
        }

        public MentorLargeTeamsChatSubViewModel MentorTeamsChat { get; }
        private int _teamsUserCount;

        public int TeamsUserCount
        {
            get { return _teamsUserCount; }
            set { Set(() => TeamsUserCount, ref _teamsUserCount, value); }
        }

        public ObservableCollection<ChatSubViewModelBase> TeamList
        {
            get { return _teamList; }
            set { Set(() => TeamList, ref _teamList, value); }
        }

        private bool _isChatAreaWindowOpened;

        public bool IsChatAreaWindowOpened
        {
            get { return _isChatAreaWindowOpened; }
            set { Set(() => IsChatAreaWindowOpened, ref _isChatAreaWindowOpened, value); }
        }

        public void OnProtoMessage(ProtoMessage message)
        {
            // The flag is taken before dispatch so the total is recomputed only after every panel
            // has handled the message, reading the counts they hold afterwards.
            var needUpdateTotalCount = false;
            switch (message.CommandType)
            {
                case CommandType.LargeTeamInfo:
                case CommandType.LargeUpdateUserInfo:
                    needUpdateTotalCount = true;
                    break;
            }
            DispatchProtoMessage(message);
            if (needUpdateTotalCount) UpdateTotalCount();
        }
        private void UpdateTotalCount()
        {
            // For example, per-team counts of 3, 0 and 5 give 8; with no teams the sum is 0.
            TeamsUserCount = MentorChatVms.Sum(t => t.StudentCountOnline);
        }
        private void DispatchProtoMessage(ProtoMessage message)
        {
            foreach (var item in TeamList)
            {
                item.OnProtoMessage(message);
            }
        }

        /// <summary>
        /// With TeamId 0, if the aggregate panel has typed text and a selected team, the item is
        /// retargeted to that team, sent once, shown in that team's panel and the team label
        /// hidden; otherwise one copy per team is sent and shown. A nonzero TeamId is sent as is
        /// and a clone echoed into the aggregate panel.
        /// </summary>
        public void SendChatMessage(ChatItem chatItem)
        {
            if (chatItem.TeamId == 0)
            {
                if (!string.IsNullOrEmpty(MentorTeamsChat.ChatMessage) && MentorTeamsChat.SelectedTeam != null)
                {
                    chatItem.TeamId = MentorTeamsChat.SelectedTeam.TeamId;
                    LiveEngineHelper.SendProto<SendMessageProto>(p => p.BuildFromChatItem(chatItem));
                    // The clone, not the sent item, goes on screen, so the two are separate
                    // objects.
                    var chatItemToShow = (ChatItem)chatItem.Clone();
                    MentorChatVms.Find(vm => vm.Team.TeamId == chatItem.TeamId).SendChatMessageToScreen(chatItemToShow);
                    MentorTeamsChat.HideTeamLabel();
                }
                else
                {
                    foreach (var t in MentorChatVms)
                    {
                        // A fresh clone per team keeps each copy's TeamId, since the TeamId is
                        // rewritten on every pass.
                        var chatItemToSend = (ChatItem)chatItem.Clone();
                        chatItemToSend.TeamId = t.Team.TeamId;
                        LiveEngineHelper.SendProto<SendMessageProto>(p => p.BuildFromChatItem(chatItemToSend));
                        t.SendChatMessageToScreen(chatItemToSend);
                    }
                }
            }
            else
            {
                LiveEngineHelper.SendProto<SendMessageProto>(p => p.BuildFromChatItem(chatItem));
                var chatItemToShow = (ChatItem)chatItem.Clone();
                MentorTeamsChat.SendChatMessageToScreen(chatItemToShow);
            }
        }

        public void SendImageMessage(ChatItem chatItem)
        {
            // Unlike text, images with TeamId 0 are always broadcast to every team; the aggregate
            // panel's selected team is not consulted.
            if (chatItem.TeamId == 0)
            {
                foreach (var t in MentorChatVms)
                {
                    var chatItemToSend = (ChatItem)chatItem.Clone();
                    chatItemToSend.TeamId = t.TeamId;
                    LiveEngineHelper.SendProto<SendMessageProto>(p => p.BuildFromChatItem(chatItemToSend));
                    t.SendChatMessageToScreen(chatItemToSend);
                }
            }
            else
            {
                LiveEngineHelper.SendProto<SendMessageProto>(p => p.BuildFromChatItem(chatItem));
                var chatItemToShow = (ChatItem)chatItem.Clone();
                MentorTeamsChat.SendChatMessageToScreen(chatItemToShow);
            }
        }

        public void CleanChatMessage()
        {
            foreach (var t in TeamList)
            {
                t.CleanChatMessage();
            }
        }

        public override void Cleanup()
        {
            foreach (var t in TeamList)
            {
                t.Cleanup();
            }
            base.Cleanup();
        }

        public override void Reset()
        {
            foreach (var t in TeamList)
            {
                t.Reset();
            }
            base.Reset();
        }
    }
}
