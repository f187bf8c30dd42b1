/*
 * Drives a team speaking-star ranking panel in a large live or replay room, showing it only while
 * the current page's speaking widget supports ranking and is in its speaking state. Snapshot,
 * enter-result and room-info messages all funnel into the page-state handler. That handler resets
 * the support flag, reads widget configs from the current keynote page, then replays each widget
 * state. A widget state that starts speaking builds a cache key and downloads the rank, falling
 * back to an API request on failure; both paths end in RefreshRank, which fills the list on the UI
 * thread. Replay seeks feed their resulting snapshot through the same path.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Logic.API;
using Tutor.Foundation.Util;
using Tutor.Foundation.Service;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Proto.Interface;
using CommandType = Tutor.Foundation.Proto.CommandType;
using Tutor.Logic.Biz;
using Tutor.Student.Model;
using Tutor.Foundation.Json;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class XiaoLargeTeamSpeakingRankSubViewModel : LargeTeamRankRatioSubViewModelBase, IProtoMessageHandler, IReplayPlayerMessageHandler
    {
        /// <summary>
        /// Last accepted speaking state, used to detect the waiting-to-start transition that
        /// triggers the score animation. It is reset to Illegal on each page state, so a new page
        /// never animates from a stale value.
        /// </summary>
        private XiaoSpeakingWidgetState _preSpeakingStatus;

        private IEpisodeService _episodeService;
        private ITeamService _teamService;
        private IKeynoteAware _keynoteAware;
        /// <summary>
        /// Set from the current page's speaking widget config; while false, widget states are
        /// ignored and the rank stays hidden.
        /// </summary>
        private bool _speakingStarRankSupported;

        public XiaoLargeTeamSpeakingRankSubViewModel(IDataModelProvider<LargeRoomPageModel> provider
                                                , IEpisodeService episodeService
                                                , ITeamService teamService
                                                , IKeynoteAware keynoteAware)
            : base(provider)
        {
            RankTitle = "跟读排行榜";
            _episodeService = episodeService;
            _teamService = teamService;
            _keynoteAware = keynoteAware;
        }

        #region IReplayPlayerMessageHandler Members
        public void OnReplayMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.SeekFinished:
                    OnSeekFinished(message.SimulateRoom as LargeReplaySimulateRoom);
                    break;
            }

        }

        /// <summary>
        /// The room is null when the message's room is not a LargeReplaySimulateRoom; the
        /// null-conditional then passes null, which UpdateRoomSnapshot ignores.
        /// </summary>
        private void OnSeekFinished(LargeReplaySimulateRoom largeReplaySimulateRoom)
        {
            UpdateRoomSnapshot(largeReplaySimulateRoom?.ResultRoomSnapShot());
        }
        #endregion

        #region IProtoMessageHandler Members

        public void OnProtoMessage(ProtoMessage message)
        {
            switch (message.CommandType)
            {
                case CommandType.LargeRoomSnapshot:
                    this.OnRoomSnapshot(message.ProtoTuple.Proto as RoomSnapshotProto);
                    break;
                case CommandType.LargeStudentEnterResult:
                    this.OnStudentEnterResult(message.ProtoTuple.Proto as StudentEnterResultProto);
                    break;
                case CommandType.LargeMentorEnterResult:
                    this.OnMentorEnterResult(message.ProtoTuple.Proto as MentorEnterResultProto);
                    break;
                case CommandType.LargeRoomInfo:
                    OnRoomInfo(message.ProtoTuple.Proto as RoomInfoProto);
                    break;
                case CommandType.WidgetState:
                    this.OnWidgetState(message.ProtoTuple.Proto as WidgetStateProto);
                    break;
                case CommandType.LargePageState:
                    this.OnPageState(message.ProtoTuple.Proto as PageStateProto);
                    break;
                default:
                    break;
            }
        }

        #endregion

        private void OnWidgetState(WidgetStateProto proto)
        {
            var speaking = proto?.XiaoSpeakingWidgetState();
            var dataModel = DataModel;
            // Returning here leaves _preSpeakingStatus untouched, so ignored states play no part
            // in animation detection.
            if (speaking == null || dataModel.RoomInfo == null || !_speakingStarRankSupported)
            {
                return;
            }

            // Example: WaitingSpeaking followed by StartSpeaking animates, but a StartSpeaking
            // replayed right after a page reset (previous Illegal) shows the rank without
            // animation.
            var needAnimation = _preSpeakingStatus == XiaoSpeakingWidgetState.WaitingSpeaking && speaking.State == XiaoSpeakingWidgetState.StartSpeaking;

            _preSpeakingStatus = speaking.State;
            NeedShowRank = speaking.State == XiaoSpeakingWidgetState.StartSpeaking;
            if (NeedShowRank)
            {
                BizType processBizType = BizType.XiaoSpeakingRank;
                int episodeId = _episodeService.EpisodeDetail.Id;
                int orgId = WidgetHelper.XiaoSpeakingWidgetKey.OrgId;
                int widgetId = WidgetHelper.XiaoSpeakingWidgetKey.WidgetId;
                var speakingCardId = speaking.CardId;
                // Episode 12, org 3, widget 4 and card 56 give a key ending in "-12-3-4-56",
                // prefixed by the biz type's integer value.
                var key = $"{(int)processBizType}-{episodeId}-{orgId}-{widgetId}-{speakingCardId}";

                // needAnimation is captured now, so a late result still uses the transition seen
                // when this state arrived.
                BizDownloader.DownloadBiz<TeamAvgStarRankVo>(processBizType, key, false, result =>
                {
                    RefreshRank(result, needAnimation);
                }, () =>
                {
                    Logger.CommonLogger.Info($"XiaoLargeSpeakingRank: download biz failed: {key}");

                    // Fallback request for the same card's rank when the biz download fails; it is
                    // added to the cleanup list before it starts.
                    var requestApi = new GetStudentSpeakingRankApi(_episodeService.EpisodeDetail.Id, 0, speakingCardId);
                    requestApi.CompleteHandler = rank =>
                    {
                        RefreshRank(rank, needAnimation);
                    };

                    this.AddToCleanupList(requestApi);
                    requestApi.StartRequest();
                });
            }
            else
            {
                // Any state other than StartSpeaking hides the panel.
                ShowRank = false;
            }
        }
        
        private void OnPageState(PageStateProto proto)
        {
            if (proto == null)
            {
                return;
            }
            // Both values are reset before configs are read, so a page without a speaking widget
            // config ends up unsupported.
            _speakingStarRankSupported = false;
            _preSpeakingStatus = XiaoSpeakingWidgetState.Illegal;


            var page = _keynoteAware.CurrentPage;
            if (page != null)
            {
                // If several speaking widget configs exist, the last one's RankSupported wins; a
                // null page leaves support false and the rank hidden.
                foreach (var wiget in page.WidgetConfig)
                {
                    OnWidgetConfig(wiget);
                }
            }


            if (!_speakingStarRankSupported)
            {
                ShowRank = false;
                return;
            }

            // States are replayed only after support is known, because OnWidgetState returns early
            // while unsupported.
            foreach (var wigetState in proto.WidgetState)
            {
                OnWidgetState(wigetState);
            }
        }

        private void OnWidgetConfig(WidgetConfigProto proto)
        {
            var speaking = proto?.XiaoSpeakingWidgetConfig();
            if (speaking == null)
            {
                return;
            }
            _speakingStarRankSupported = speaking.RankSupported;
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
            OnPageState(proto.PageState);
        }

        private void OnMentorEnterResult(MentorEnterResultProto proto)
        {
            OnTeamInfo(proto.TeamInfo);
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnRoomSnapshot(RoomSnapshotProto proto)
        {
            // Only reset snapshots rebuild the rank state here; other snapshots are ignored.
            if (proto.Reset)
            {
                UpdateRoomSnapshot(proto);
            }
        }

        private void UpdateRoomSnapshot(RoomSnapshotProto proto)
        {
            if (proto == null)
            {
                return;
            }
            OnRoomInfo(proto.RoomInfo);
        }

        private void RefreshRank(TeamAvgStarRankVo rank, bool needAnimation)
        {
            UIHelper.RunInUIThread(() =>
            {
                // Checked on the UI thread because the download or API callback may arrive after
                // the widget has left the speaking state; such a late result then changes nothing.
                if (!NeedShowRank)
                {
                    return;
                }

                ScoreCommitted = true;
                ShowScoreUpdatedAnimation = needAnimation;
                RankItems.Clear();
                // With no leading items the list stays cleared and ShowRank keeps its previous
                // value.
                if (rank.LeadingItems.Count > 0)
                {
                    int rankIndex = 0;
                    foreach (var leadRank in rank.LeadingItems)
                    {
                        ++rankIndex;
                        // The first ten teams are always listed; after that only the student's own
                        // team, or the mentor's teams, are added with their true rank. Example:
                        // with fifteen teams and the own team thirteenth, the list shows ranks 1
                        // to 10, then 13.
                        if (RankItems.Count < 10)
                        {
                            leadRank.RankIndex = rankIndex;
                            RankItems.Add(leadRank);
                        }
                        else if (((!IsMentor)
                            && (leadRank.TeamId == TeamService.Team.TeamId))
                            || (IsMentor
                            && MentorTeamIds.Contains(leadRank.TeamId)))
                        {
                            leadRank.RankIndex = rankIndex;
                            RankItems.Add(leadRank);
                        }
                    }
                    ShowRank = true;
                }
            });
        }
    }
}
