/*
 * Backs a leaderboard screen with two tabs: a score board ranking teams, and a coin board with one
 * student list per class. Each board is filled page by page from a cursor-based request. A single
 * cursor and end-of-list flag are shared by both boards, so ResetRanks must run before a board is
 * loaded from its start. Response handlers turn each response item into a cell with a medal image
 * or rank number. They then add the cells on the UI thread and switch the matching loading or
 * error flags, either regular or segment.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using Tutor.Foundation.Service;
using Tutor.Logic.ViewModel;
using Tutor.UI.Control;
using Tutor.Student.MVVM.Control;
using Tutor.Logic.API;
using Tutor.Foundation.Json;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Command;
using Tutor.Foundation.Convert;

namespace Tutor.Student.MVVM.View
{
    public class MentorRankViewModel : TutorViewModelBase
    {
        #region private fields
        /// <summary>
        /// Cursor for the first page. It is also stored whenever a response has no EndCursor, which
        /// the refresh methods treat as the end of the list.
        /// </summary>
        private const string InitCursorValue = "0";

        private readonly IEpisodeService _episodeService;
        private readonly ITeamService _teamService;
        private readonly IUserInfoService _userInfoService;
        private readonly ILessonService _lessonService;

        private ObservableCollection<string> _claseeName;
        private ObservableCollection<MentorRankCellViewModel> _scoreRankItems;
        private ObservableCollection<CoinRankCell> _coinRankItems;
        private bool _showLoading;
        private bool _segmentShowLoading;
        private bool _segmentShowLoadingErrorControl;
        private bool _showLoadingErrorControl;
        private RelayCommand<LoadingFailedControl> _refreshCommand;
        private RelayCommand<LoadingFailedControl> _segmentRefreshCommand;
        private int _tabControlIndex;
        private int _coinTabIndex;

        /// <summary>
        /// Page size sent with every score and coin request.
        /// </summary>
        private int _limit = 40;
        /// <summary>
        /// Paging state shared by the score and coin boards. ResetRanks rewinds it, and each
        /// successful response advances it.
        /// </summary>
        private string _startCursor = InitCursorValue;
        private bool _reachBottom;

        private string _coinSectionHeader = "金币榜";
        private string _scoreSectionHeader = "积分榜";
        #endregion

        #region life cycle
        public MentorRankViewModel()
        {
            // Services are resolved from the MvvmLight SimpleIoc container, so they must be
            // registered before this view model is constructed.
            _episodeService = SimpleIoc.Default.GetInstance<IEpisodeService>();
            _teamService = SimpleIoc.Default.GetInstance<ITeamService>();
            _userInfoService = SimpleIoc.Default.GetInstance<IUserInfoService>();
            _lessonService = SimpleIoc.Default.GetInstance<ILessonService>();

            ScoreRankItems = new ObservableCollection<MentorRankCellViewModel>();

            // CoinRankItems is still null here and TabControlIndex is 0, so only the score list
            // and the score loading flags are reset.
            ResetRanks();

            // The class names are a snapshot of the teams at construction time. Their order
            // matches Teams, which lets a coin tab index double as an index into Teams.
            ClassName = new ObservableCollection<string>(Teams.Select(team => team.Name).ToList());

            CoinRankItems = new ObservableCollection<CoinRankCell>();

            foreach (var item in ClassName)
            {
                // Each class gets its own empty coin list and its own loading and error flags.
                var cell = new CoinRankCell() { Name = item, CoinItems = new ObservableCollection<MentorRankCellViewModel>() };
                CoinRankItems.Add(cell);
            }
        }
        #endregion

        #region public properties
        public ObservableCollection<string> ClassName
        {
            get { return _claseeName; }
            set { Set(() => ClassName, ref _claseeName, value); }
        }

        public ObservableCollection<MentorRankCellViewModel> ScoreRankItems
        {
            get { return _scoreRankItems; }
            set { Set(() => ScoreRankItems, ref _scoreRankItems, value); }
        }

        public ObservableCollection<CoinRankCell> CoinRankItems
        {
            get { return _coinRankItems; }
            set { Set(() => CoinRankItems, ref _coinRankItems, value); }
        }

        public string CoinSectionHeader
        {
            get { return _coinSectionHeader; }
            set { Set(() => CoinSectionHeader, ref _coinSectionHeader, value); }
        }

        public string ScoreSectionHeader
        {
            get { return _scoreSectionHeader; }
            set { Set(() => ScoreSectionHeader, ref _scoreSectionHeader, value); }
        }

        public bool ShowLoading
        {
            get { return _showLoading; }
            set { Set(() => ShowLoading, ref _showLoading, value); }
        }

        public bool SegmentShowLoading
        {
            get { return _segmentShowLoading; }
            set { Set(() => SegmentShowLoading, ref _segmentShowLoading, value); }
        }
      
        public bool SegmentShowLoadingErrorControl
        {
            get { return _segmentShowLoadingErrorControl; }
            set { Set(() => SegmentShowLoadingErrorControl, ref _segmentShowLoadingErrorControl, value); }
        }

        public bool ShowLoadingErrorControl
        {
            get { return _showLoadingErrorControl; }
            set { Set(() => ShowLoadingErrorControl, ref _showLoadingErrorControl, value); }
        }

        /// <summary>
        /// Ignores its parameter and reloads whichever board TabControlIndex selects, using the
        /// regular loading and error flags.
        /// </summary>
        public RelayCommand<LoadingFailedControl> RefreshCommand => _refreshCommand ?? (_refreshCommand = new RelayCommand<LoadingFailedControl>(c =>
        {
            if (TabControlIndex == 0)
            {
                RefreshScoreRankItems(false);
            }
            else
            {
                RefreshCoinRankItems(false);
            }
        }));

        /// <summary>
        /// Same as RefreshCommand, but shows progress and errors through the segment flags instead.
        /// </summary>
        public RelayCommand<LoadingFailedControl> SegmentRefreshCommand => _segmentRefreshCommand ?? (_segmentRefreshCommand = new RelayCommand<LoadingFailedControl>((c) =>
        {
            if (TabControlIndex == 0)
            {
                RefreshScoreRankItems(true);
            }
            else
            {
                RefreshCoinRankItems(true);
            }
        }));

        public int TabControlIndex
        {
            get { return _tabControlIndex; }
            set { Set(() => TabControlIndex, ref _tabControlIndex, value); }
        }

        public int CoinTabIndex
        {
            get { return _coinTabIndex; }
            set { Set(() => CoinTabIndex, ref _coinTabIndex, value); }
        }


        #endregion

        #region public methods

        /// <summary>
        /// 刷新积分, 如果已加载到底部, 则忽略. 
        /// </summary>
        public void RefreshScoreRankItems(bool isSegment = false)
        {
            // Once the last page has been seen, further calls do nothing until ResetRanks clears
            // the flag.
            if (_reachBottom) return;

            ScoreShowLoadingWorker(true, false, isSegment);

            IsDataRefreshing = true;

            // Requests the next page after the current cursor for the current episode, at most
            // _limit rows.
            var api = new MentorScoreRewardApi(_startCursor, EpisodeId, _limit)

            {
                CompleteHandler = (res) =>
                {
                    // A null EndCursor becomes "0", which is what marks the end of the list below.
                    _startCursor = res.EndCursor ?? InitCursorValue;
                    var rankCellVm = TransformScoreToRankCell(res);

                    // The collection is bound to the view, so it is changed on the UI thread.
                    UIHelper.RunInUIThread(() =>
                    {
                        if (rankCellVm?.Count > 0)
                        {
                            // Adds every cell but the last. IsDataRefreshing is then cleared
                            // before the last cell is added, so it already reads false when the
                            // final item arrives.
                            for (int i = 0; i < rankCellVm.Count - 1; i++)
                            {
                                ScoreRankItems.Add(rankCellVm[i]);
                            }
                        }

                        IsDataRefreshing = false;

                        if (rankCellVm?.Count > 0)
                        {
                            ScoreRankItems.Add(rankCellVm?.Last());
                        }


                        // The end is only recorded when the list holds rows. For example, a first
                        // page of 25 rows with no EndCursor sets _reachBottom. An empty first page
                        // leaves it false, so a later refresh tries again from "0".
                        if (_startCursor == InitCursorValue)
                        {
                            if (ScoreRankItems?.Count > 0)
                            {
                                _reachBottom = true;
                            }
                        }

                    });

                    // Hides the spinner and keeps the error control hidden, in whichever mode the
                    // refresh was started.
                    ScoreShowLoadingWorker(false, false, isSegment);
                },

                ErrorHandler = (err) =>
                {
                    // The cursor is left unchanged on error, so a retry requests the same page
                    // again.
                    IsDataRefreshing = false;
                    ScoreShowLoadingWorker(false, true, isSegment);

                }
            };

            // Registers the request with the base class's cleanup list before it starts.
            AddToCleanupList(api);

            api.StartRequest();
        }


        #endregion

        #region private properties

        /// <summary>
        /// Builds a fresh copy of the service's team list on every access. Each use of Teams
        /// reflects the service's current list.
        /// </summary>
        private ObservableCollection<TeamVo> Teams => new ObservableCollection<TeamVo>(_teamService.Teams);
        private int EpisodeId => _episodeService.EpisodeDetail.Id;
        /// <summary>
        /// Yields 0 when no lesson detail is loaded.
        /// </summary>
        private int LessonId => _lessonService.LessonDetail?.Id ?? 0;

        #endregion
        /// <summary>
        /// Set to true when a request starts and false when its page is added or it fails.
        /// </summary>
        public bool IsDataRefreshing { get; set; }


        /// <summary>
        /// Resets the leaderboards to their default state.
        /// </summary>
        public void ResetRanks()
        {
            // On the score tab, this clears the score list and the first class's coin list, and
            // all their loading and error flags. On the coin tab, it clears only the selected
            // class. In both cases the shared cursor and end flag are rewound.
            if (TabControlIndex == 0)
            {
                ScoreRankItems?.Clear();
                var firstClass = CoinRankItems?.FirstOrDefault();
                firstClass?.CoinItems?.Clear();
                if (firstClass != null)
                {
                    firstClass.SegmentShowLoading = false;
                    firstClass.SegmentShowLoadingErrorControl = false;
                    firstClass.ShowLoading = false;
                    firstClass.ShowLoadingErrorControl = false;
                }
                ShowLoading = false;
                ShowLoadingErrorControl = false;
                SegmentShowLoading = false;
                SegmentShowLoadingErrorControl = false;
            }
            else
            {
                if (CoinRankItems?.Count > 0)
                {
                    // Expects CoinTabIndex to be a valid index into CoinRankItems.
                    CoinRankItems[CoinTabIndex]?.CoinItems?.Clear();
                    var coinTab = CoinRankItems[CoinTabIndex];
                    if (coinTab != null)
                    {
                        coinTab.SegmentShowLoading = false;
                        coinTab.SegmentShowLoadingErrorControl = false;
                        coinTab.ShowLoading = false;
                        coinTab.ShowLoadingErrorControl = false;
                    }
                }
            }
            _startCursor = InitCursorValue;
            _reachBottom = false;
        }

        /// <summary>
        /// Sets the data loading UI for score. set the default value to normal mode (not segment mode)
        /// </summary>
        /// <param name="isLoading">Set "true" to diplay loading spinner, "false" to hide it. </param>
        /// <param name="isLoadingError">Set "true" to display error control, "false" to hide it. </param>
        /// <param name="isSegment">Set "false" to display regular load and error control, "true" to display segment load and error control</param>
        public void ScoreShowLoadingWorker(bool isLoading, bool isLoadingError, bool isSegment)
        {
            // Only one pair of flags is written. The other pair keeps its previous values.
            if (isSegment)
            {
                SegmentShowLoading = isLoading;
                SegmentShowLoadingErrorControl = isLoadingError;
                return;
            }

            ShowLoading = isLoading;
            ShowLoadingErrorControl = isLoadingError;

        }

        /// <summary>
        /// Sets the data loading UI for coin.
        /// </summary>
        /// <param name="isLoading">Set "true" to diplay loading spinner, "false" to hide it. </param>
        /// <param name="isLoadingError">Set "true" to display error control, "false" to hide it. </param>
        /// <param name="isSegment">Set "false" to display regular load and error control, "true" to display segment load and error control</param>
        /// <param name="index">Set the index of coin tab control</param>
        public void CoinShowLoadingWorker(bool isLoading, bool isLoadingError, bool isSegment, int index = 0)
        {
            // Does nothing when there are no classes. Otherwise index selects which class's flags
            // change.
            if (CoinRankItems?.Count > 0)
            {
                if (isSegment)
                {
                    CoinRankItems[index].SegmentShowLoading = isLoading;
                    CoinRankItems[index].SegmentShowLoadingErrorControl = isLoadingError;
                    return;
                }

                CoinRankItems[index].ShowLoading = isLoading;
                CoinRankItems[index].ShowLoadingErrorControl = isLoadingError;
            }
        }

        /// <summary>
        /// 刷新金币, 如果已加载到底部, 则忽略. 
        /// </summary>
        public void RefreshCoinRankItems(bool isSegment = false)
        {
            // Uses the same shared end flag as the score board, so a finished score list also
            // stops coin loading until ResetRanks runs.
            if (_reachBottom) return;

            // The tab index is captured so that the callbacks update the class that was selected
            // when the request started, even if CoinTabIndex changes meanwhile.
            var index = CoinTabIndex;
            IsDataRefreshing = true;
            CoinShowLoadingWorker(true, false, isSegment, index);

            // The team id is taken from Teams at the current CoinTabIndex, relying on Teams
            // keeping the same order as CoinRankItems.
            var api = new MentorCoinRewardApi(_startCursor, EpisodeId, Teams[CoinTabIndex].TeamId, _limit)

            {
                CompleteHandler = (res) =>
                {
                    // A null response is handled like an empty page, and the cursor falls back to
                    // "0".
                    _startCursor = res?.EndCursor ?? InitCursorValue;
                    ObservableCollection<MentorRankCellViewModel> rankCellVm =
                        new ObservableCollection<MentorRankCellViewModel>(res?.Items?.Select(item =>
                        {
                            var vm = new MentorRankCellViewModel { NameText = item.StudentNickname, ScoreText = item.RewardCount.ToString() };
                            // The raw nickname is replaced by StudentNicknameConverter's output,
                            // which is given both the nickname and the student id.
                            vm.NameText = new StudentNicknameConverter().Convert(new object[] { item.StudentNickname, item.StudentId }, typeof(string), null, null) as string;
                            SetRankIdentifier(vm, item.Ordinal);
                            return vm;
                        }).ToList() ?? new List<MentorRankCellViewModel>());

                    UIHelper.RunInUIThread(() =>
                    {
                        if (rankCellVm?.Count > 0)
                        {
                            // The same order as the score board is used: all cells but the last,
                            // then the refreshing flag is cleared, then the last cell is added.
                            for (int i = 0; i < rankCellVm.Count - 1; i++)
                            {
                                CoinRankItems[index].CoinItems.Add(rankCellVm[i]);
                            }
                        }

                        IsDataRefreshing = false;

                        if (rankCellVm?.Count > 0)
                        {
                            CoinRankItems[index].CoinItems.Add(rankCellVm?.Last());

                        }

                        // Unlike the score board, this marks the end even when the page was empty.
                        if (_startCursor == InitCursorValue)
                        {
                            _reachBottom = true;
                        }
                    });

                    // Clears the spinner and error control for the class captured at request
                    // start.
                    CoinShowLoadingWorker(false, false, isSegment, index);
                },

                ErrorHandler = (err) =>
                {
                    // The cursor is left unchanged, so a retry fetches the same page.
                    CoinShowLoadingWorker(false, true, isSegment, index);
                    IsDataRefreshing = false;
                }
            };

            AddToCleanupList(api);

            api.StartRequest();
        }

        /// <summary>
        /// Returns null when the response or its Items is null. Callers guard this with a
        /// null-conditional Count check.
        /// </summary>
        public List<MentorRankCellViewModel> TransformScoreToRankCell(MentorScoreRankVo list)
        {
            if (list == null)
            {
                return null;
            }

            if (list.Items == null)
            {
                return null;
            }

            return list.Items.Select(item =>
            {

                // Each cell shows the team name and its score.
                var vm = new MentorRankCellViewModel { NameText = item.TeamName, ScoreText = item.Score.ToString() };
                // The row is highlighted when its team id is among the teams in
                // _teamService.Teams. Teams is rebuilt for each item.
                vm.ShouldHighlight = Teams.Select(team => team.TeamId).Contains(item.TeamId);
                SetRankIdentifier(vm, item.Ordinal);
                return vm;
            }).ToList();
        }

        /// <summary>
        /// Ordinals are zero-based. Ordinals 0, 1 and 2 get the gold, silver and bronze images with
        /// no rank text. Any other ordinal gets text only: for example, ordinal 3 is shown as "4".
        /// </summary>
        private static void SetRankIdentifier(MentorRankCellViewModel vm, int ordinal)
        {
            if (ordinal == 0)
            {
                vm.RankImage = new BitmapImage(new System.Uri("pack://application:,,,/Tutor.UI;component/Image/Gold.png"));
            }
            else if (ordinal == 1)
            {
                vm.RankImage = new BitmapImage(new System.Uri("pack://application:,,,/Tutor.UI;component/Image/Silver.png"));
            }
            else if (ordinal == 2)
            {
                vm.RankImage = new BitmapImage(new System.Uri("pack://application:,,,/Tutor.UI;component/Image/Bronze.png"));
            }
            else
            {
                vm.RankText = (ordinal + 1).ToString();
            }
            // Freezing lets the image, which is created inside the request callback, be used by
            // the UI thread. Text-only rows have no image, so nothing is frozen.
            vm.RankImage?.Freeze();
        }
    }
}
