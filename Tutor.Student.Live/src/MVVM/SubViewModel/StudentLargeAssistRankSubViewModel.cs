/*
 * A view model for a two-part reward ranking panel: the top section lists students by reward count
 * and the bottom section lists teams by score for the current episode. When the student enters the
 * room, OnProtoMessage reads the room's reward rank config, which decides whether each section is
 * shown. StartRefresh then starts the API requests. Each request raises its section's loading
 * flag, turns the reply into AssistRankCellViewModel rows via SetRankIdentifier, or shows the
 * error control on failure. Episode and team ids are read from the injected services each time a
 * request is built, not cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Foundation.Convert;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class StudentLargeAssistRankSubViewModel : TutorViewModelBase, IProtoMessageHandler
    {
        public enum RankType { Personal, Total, Team }

        private readonly IEpisodeService _episodeService;
        private readonly ITeamService _teamService;
        private readonly IUserInfoService _userInfoService;

        private readonly ILessonService _lessonService;

        public StudentLargeAssistRankSubViewModel()
        {
            // Services come from the default SimpleIoc container, so they must be registered
            // before this view model is constructed.
            _episodeService = SimpleIoc.Default.GetInstance<IEpisodeService>();
            _teamService = SimpleIoc.Default.GetInstance<ITeamService>();
            _userInfoService = SimpleIoc.Default.GetInstance<IUserInfoService>();
            _lessonService = SimpleIoc.Default.GetInstance<ILessonService>();
        }

        #region 属性

        /// <summary>
        /// Starts at 1 and becomes 2 whenever team ranking is turned off, so the top section can
        /// fill the rows the bottom section would use.
        /// </summary>
        private int _topSectionRowSpan = 1;

        public int TopSectionRowSpan
        {
            get { return _topSectionRowSpan; }
            set { Set(() => TopSectionRowSpan, ref _topSectionRowSpan, value); }
        }

        private List<AssistRankCellViewModel> _topSectionRankItems;

        public List<AssistRankCellViewModel> TopSectionRankItems
        {
            get { return _topSectionRankItems; }
            set { Set(() => TopSectionRankItems, ref _topSectionRankItems, value); }
        }

        private List<AssistRankCellViewModel> _teamRankItems;

        public List<AssistRankCellViewModel> TeamRankItems
        {
            get { return _teamRankItems; }
            set { Set(() => TeamRankItems, ref _teamRankItems, value); }
        }

        private bool _shouldShowRank;

        public bool ShouldShowRank
        {
            get { return _shouldShowRank; }
            set { Set(() => ShouldShowRank, ref _shouldShowRank, value); }
        }

        private bool _shouldShowTeamRank;

        public bool ShouldShowTeamRank
        {
            get { return _shouldShowTeamRank; }
            set
            {
                // The row span is derived from the flag and pushed before the flag itself changes,
                // e.g. false gives a span of 2 and true gives 1.
                TopSectionRowSpan = value ? 1 : 2;
                Set(() => ShouldShowTeamRank, ref _shouldShowTeamRank, value);
            }
        }

        private string _topSectionHeader = "金币榜";

        public string TopSectionHeader
        {
            get { return _topSectionHeader; }
            set { Set(() => TopSectionHeader, ref _topSectionHeader, value); }
        }

        private string _bottomSectionHeader = "积分榜";

        public string BottomSectionHeader
        {
            get { return _bottomSectionHeader; }
            set { Set(() => BottomSectionHeader, ref _bottomSectionHeader, value); }
        }

        private string _switchButtonText = "查看累计";

        public string SwitchButtonText
        {
            get { return _switchButtonText; }
            set { Set(() => SwitchButtonText, ref _switchButtonText, value); }
        }

        private string _switchScoreRankButtonText = "查看累计";

        public string SwitchScoreRankButtonText
        {
            get { return _switchScoreRankButtonText; }
            set { Set(() => SwitchScoreRankButtonText, ref _switchScoreRankButtonText, value); }
        }

        private bool _topSectionShowLoading;

        public bool TopSectionShowLoading
        {
            get { return _topSectionShowLoading; }
            set { Set(() => TopSectionShowLoading, ref _topSectionShowLoading, value); }
        }

        private bool _bottomSectionShowLoading;

        public bool BottomSectionShowLoading
        {
            get { return _bottomSectionShowLoading; }
            set { Set(() => BottomSectionShowLoading, ref _bottomSectionShowLoading, value); }
        }

        private bool _topSectionShowLoadingErrorControl;

        public bool TopSectionShowLoadingErrorControl
        {
            get { return _topSectionShowLoadingErrorControl; }
            set { Set(() => TopSectionShowLoadingErrorControl, ref _topSectionShowLoadingErrorControl, value); }
        }

        private bool _bottomSectionShowLoadingErrorControl;
        public bool BottomSectionShowLoadingErrorControl
        {
            get { return _bottomSectionShowLoadingErrorControl; }
            set { Set(() => BottomSectionShowLoadingErrorControl, ref _bottomSectionShowLoadingErrorControl, value); }
        }

        #endregion

        #region 命令

        private RelayCommand<LoadingFailedControl> _topSectionRefreshCommand;

        public RelayCommand<LoadingFailedControl> TopSectionRefreshCommand
        {
            get
            {
                // The failed control passed as the parameter is ignored; retrying always reloads
                // the current episode's personal list, even if the top section was last showing
                // accumulated totals.
                return _topSectionRefreshCommand ?? (_topSectionRefreshCommand = new RelayCommand<LoadingFailedControl>(c =>
                {
                    RefreshPersonalRankItems();
                }));
            }
        }

        private RelayCommand<LoadingFailedControl> _bottomSectionRefreshRankCommand;

        public RelayCommand<LoadingFailedControl> BottomSectionRefreshRankCommand
        {
            get
            {
                // The parameter is ignored here as well; retrying just reissues the team score
                // request.
                return _bottomSectionRefreshRankCommand ?? (_bottomSectionRefreshRankCommand = new RelayCommand<LoadingFailedControl>(c =>
                {
                    RefreshCurrentTeamScoreRankItems();
                }));
            }
        }

        private void RefreshCurrentTeamScoreRankItems()
        {
            BottomSectionShowLoading = true;
            BottomSectionShowLoadingErrorControl = false;

            // Clearing to an empty list rather than null removes stale rows while loading; on
            // error the list stays empty.
            TeamRankItems = new List<AssistRankCellViewModel>();

            var api = new LatestEpisodeTeamScoreRankListApi(EpisodeId, TeamId)
            {
                CompleteHandler = res =>
                {
                    // This may be null when the reply has no Items, since the transform passes the
                    // null through.
                    TeamRankItems = TransformEpisodeTeamScoreRankListToRankCell(res);
                    BottomSectionShowLoadingErrorControl = false;
                    BottomSectionShowLoading = false;
                },
                ErrorHandler = err =>
                {
                    BottomSectionShowLoadingErrorControl = true;
                    BottomSectionShowLoading = false;
                },
            };
            // The request is registered with the base class's cleanup list before it is started.
            AddToCleanupList(api);
            api.StartRequest();
        }
        #endregion

        /// <summary>
        /// Falls back to 0 when the student has no team. That 0 is sent to the APIs and compared
        /// against team ids for highlighting.
        /// </summary>
        private int TeamId => _teamService.Team?.TeamId ?? 0;

        /// <summary>
        /// EpisodeDetail is dereferenced without a null check, so episode details must be loaded
        /// before any refresh runs.
        /// </summary>
        private int EpisodeId => _episodeService.EpisodeDetail.Id;

        private int LessonId => (_lessonService.LessonDetail as IdNameVo)?.Id ?? 0;

        /// <summary>
        /// Only the row lists are dropped; the loading and error flags keep their current values.
        /// </summary>
        public void ResetRanks()
        {
            TopSectionRankItems = null;
            TeamRankItems = null;
        }

        /// <summary>
        /// Only the large-class student enter result is acted on; every other command type falls
        /// through the switch and is ignored.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            var type = message.CommandType;
            switch (type)
            {
                case CommandType.LargeStudentEnterResult:
                    OnStudentEnterResult((StudentEnterResultProto)proto);
                    break;
            }
        }

        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            // Prefers the base config inside the student-specific room config, and uses the
            // top-level room config when either of those is null.
            OnRoomConfig(proto.StudentRoomConfig?.BaseConfig ?? proto.RoomConfig);
        }

        private void OnRoomConfig(RoomConfigProto proto)
        {
            // A missing reward rank config disables both rankings.
            ShouldShowRank = proto.RewardRankConfig?.CoinRankSupport ?? false;
            ShouldShowTeamRank = proto.RewardRankConfig?.TeamScoreRankSupport ?? false;
        }

        /// <summary>
        /// Team ranking is fetched only if the enter result has already enabled it. Calling this
        /// earlier leaves ShouldShowTeamRank false and requests only the personal list.
        /// </summary>
        public void StartRefresh()
        {
            RefreshPersonalRankItems();
            if (ShouldShowTeamRank)
            {
                RefreshCurrentTeamScoreRankItems();
            }
        }

        public void RefreshPersonalRankItems()
        {
            TopSectionShowLoading = true;
            TopSectionShowLoadingErrorControl = false;

            var api = new EpisodeRewardRankListApi(EpisodeId, TeamId)
            {
                CompleteHandler = res =>
                {
                    // Only the leading entries are shown. The row whose student id equals the
                    // logged-in user's id is highlighted.
                    TopSectionRankItems = res.LeadingItems.Select(item =>
                    {
                        var vm = new AssistRankCellViewModel
                        {
                            NameText = item.StudentNickname,
                            ScoreText = item.RewardCount.ToString(),
                            ShouldHighlight = item.StudentId == _userInfoService.User.Id
                        };
                        // Overwrites the raw nickname set above with the converter's result for
                        // the nickname and student id. If the converter returns a non-string, the
                        // name becomes null.
                        vm.NameText = new StudentNicknameConverter().Convert(new object[] { item.StudentNickname, item.StudentId }, typeof(string), null, null) as string;
                        // Ordinals here are zero-based, so the first student gets the gold image.
                        SetRankIdentifier(vm, item.Ordinal);
                        return vm;
                    })
                    .ToList();

                    TopSectionShowLoadingErrorControl = false;
                    TopSectionShowLoading = false;
                },
                ErrorHandler = err =>
                {
                    TopSectionShowLoadingErrorControl = true;
                    TopSectionShowLoading = false;
                }
            };

            AddToCleanupList(api);
            api.StartRequest();
        }

        public void RefreshTotalRankItems()
        {
            TopSectionShowLoading = true;
            TopSectionShowLoadingErrorControl = false;

            // Unlike the episode list, this request is keyed only by team id.
            var req = new RewardRanksOfStudentsApi(TeamId)
            {
                CompleteHandler = res =>
                {
                    // Only the first rank list in the reply is displayed.
                    TopSectionRankItems = RankListToVm(res.RankLists[0]);

                    TopSectionShowLoadingErrorControl = false;
                    TopSectionShowLoading = false;
                },
                ErrorHandler = err =>
                {
                    TopSectionShowLoadingErrorControl = true;
                    TopSectionShowLoading = false;
                }
            };

            AddToCleanupList(req);
            req.StartRequest();
        }

        /// <summary>
        /// Returns null rather than an empty list when the reply has no Items. Rows are highlighted
        /// when their team id matches the current TeamId.
        /// </summary>
        public List<AssistRankCellViewModel> TransformEpisodeTeamScoreRankListToRankCell(EpisodeTeamScoreRankListVo list)
        {
            return

            list.Items?
            .Select(item =>
            {
                var vm = new AssistRankCellViewModel
                {
                    NameText = item.TeamName,
                    ScoreText = item.Score.ToString(),
                    ShouldHighlight = item.TeamId == TeamId
                };
                SetRankIdentifier(vm, item.Ordinal);
                return vm;
            })
            .ToList();
        }

        /// <summary>
        /// Two different numbers are used here. Highlighting compares Ordinal against
        /// MyRank.Ordinal, while the medal or number shown comes from EffectiveOrdinal. For
        /// example, an item with Ordinal 4 and EffectiveOrdinal 2 is highlighted if MyRank.Ordinal
        /// is 4, but it shows the bronze image.
        /// </summary>
        public List<AssistRankCellViewModel> RankListToVm(RankListVo list)
        {
            return list.Items?.Select(item =>
            {
                var vm = new AssistRankCellViewModel
                {
                    NameText = item.Nickname,
                    ScoreText = item.Score
                };
                // MyRank is read for every item, so it must be present whenever Items is
                // non-empty.
                if (list.MyRank.Ordinal == item.Ordinal)
                {
                    vm.ShouldHighlight = true;
                }
                SetRankIdentifier(vm, item.EffectiveOrdinal);
                return vm;
            }).ToList();
        }

        /// <summary>
        /// 按班级全部累计积分
        /// </summary>
        public List<AssistRankCellViewModel> RankListToVm(EpisodeTeamScoreRankListVo list)
        {
            // The mapping matches TransformEpisodeTeamScoreRankListToRankCell: a null Items gives
            // null, and the current team is highlighted.
            return list.Items?.Select(item =>
            {
                var vm = new AssistRankCellViewModel
                {
                    NameText = item.TeamName,
                    ScoreText = item.Score.ToString(),
                    ShouldHighlight = item.TeamId == TeamId
                };
                SetRankIdentifier(vm, item.Ordinal);
                return vm;
            }).ToList();
        }

        /// <summary>
        /// Maps a zero-based ordinal to either a medal image or a one-based rank number. Ordinals
        /// 0, 1 and 2 get gold, silver and bronze images from the Tutor.UI assembly. Any other
        /// value gets RankText only, e.g. ordinal 3 gives "4" and ordinal -1 gives "0".
        /// </summary>
        private static void SetRankIdentifier(AssistRankCellViewModel vm, int ordinal)
        {
            switch (ordinal)
            {
                case 0:
                    vm.RankImage = new BitmapImage(new Uri(@"pack://application:,,,/Tutor.UI;component/Image/Gold.png"));
                    break;
                case 1:
                    vm.RankImage = new BitmapImage(new Uri(@"pack://application:,,,/Tutor.UI;component/Image/Silver.png"));
                    break;
                case 2:
                    vm.RankImage = new BitmapImage(new Uri(@"pack://application:,,,/Tutor.UI;component/Image/Bronze.png"));
                    break;
                default:
                    vm.RankText = (ordinal + 1).ToString();
                    break;
            }
            // Freezing makes the bitmap read-only so WPF can share it and use it across threads.
            // The null check covers ordinals outside 0 to 2, which set no image.
            vm.RankImage?.Freeze();
        }
    }
}
