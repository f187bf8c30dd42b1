/*
 * Drives a student's sign-in panel in a live room: whether sign-in and the rank are offered, the
 * mask over the room, the button text, the team's signed and total counts, and the team rank list.
 * Room config from the enter result sets SignInSupported and RankSupported, and it must be applied
 * before any state, because state handling returns early while sign-in is unsupported;
 * OnStudentEnterResult keeps that order. Sign-in state protos then toggle the mask and fetch
 * either counts or the rank through the API service. SignInCommand posts the sign-in and then
 * either refreshes at once or opens an H5 dialog whose closing refreshes, with the Requesting flag
 * shared between the command and OnTeamSignInUpdated.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Linq;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Service;
using Tutor.Logic.API.Mockup;
using Tutor.Logic.Message;
using Tutor.Logic.URL;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Model;
using Tutor.Student.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    /// Display texts for the rank title and the sign-in button's three labels: not yet signed,
    /// signed, and missed.
    /// </summary>
    internal class SignInStringResource
    {
        internal const string SignInRankTitle = "签到排行榜";
        internal const string SignIn = "签到";
        internal const string SignedIn = "已签到";
        internal const string SignInSettled = "已错过签到时间";
    }

    public class StudentSignInSubViewModel : TeamRankRatioSubViewModelBase<IRoomPageModel>, IProtoMessageHandler
    {
        /// <summary>
        /// Resolved from the MvvmLight default container when the type is first initialised and
        /// shared by every instance, so IApiService must be registered before then.
        /// </summary>
        private static readonly IApiService ApiService = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IApiService>();

        /// <summary>
        /// Set only by OnRoomInfo, before it applies the state; a later ShowRank state animates the
        /// rank only when this still holds Ing.
        /// </summary>
        private SignInState _prevState;

        /// <summary>
        /// When true, a successful sign-in refreshes directly instead of opening the H5 dialog, and
        /// OnTeamSignInUpdated does not consume the Requesting flag.
        /// </summary>
        internal bool IgnoreToast { get; set; }

        private string _episodeTitle;
        public string EpisodeTitle
        {
            get => _episodeTitle;
            set => Set(() => EpisodeTitle, ref _episodeTitle, value);
        }

        private DateTime _episodeStartTime;
        public DateTime EpisodeStartTime
        {
            get => _episodeStartTime;
            set => Set(() => EpisodeStartTime, ref _episodeStartTime, value);
        }

        private string _teacherName;
        public string TeacherName
        {
            get => _teacherName;
            set => Set(() => TeacherName, ref _teacherName, value);
        }

        private bool _signedIn;
        public bool SignedIn
        {
            get => _signedIn;
            set => Set(() => SignedIn, ref _signedIn, value);
        }
        private bool _signInSupported;
        public bool SignInSupported
        {
            get => _signInSupported;
            set => Set(() => SignInSupported, ref _signInSupported, value);
        }
        private bool _rankSupported;
        public bool RankSupported
        {
            get => _rankSupported;
            set => Set(() => RankSupported, ref _rankSupported, value);
        }

        private int _signedCount;
        public int SignedCount
        {
            get => _signedCount;
            set => Set(() => SignedCount, ref _signedCount, value);
        }
        private int _totalCount;
        public int TotalCount
        {
            get => _totalCount;
            set => Set(() => TotalCount, ref _totalCount, value);
        }
        private bool _signInStateSettled;
        public bool SignInStateSettled
        {
            get => _signInStateSettled;
            set => Set(() => SignInStateSettled, ref _signInStateSettled, value);
        }
        private bool _showMask;
        public bool ShowMask
        {
            get => _showMask;
            set => Set(() => ShowMask, ref _showMask, value);
        }

        private string _signInButtonContent = SignInStringResource.SignIn;
        public string SignInButtonContent
        {
            get => _signInButtonContent;
            set => Set(() => SignInButtonContent, ref _signInButtonContent, value);
        }
        
        /// <summary>
        /// Set when the sign-in request starts; cleared on error, or after a success by the first
        /// OnTeamSignInUpdated call that follows while IgnoreToast is false.
        /// </summary>
        private bool _requesting;
        public bool Requesting
        {
            get => _requesting;
            set => Set(() => Requesting, ref _requesting, value);
        }

        private bool _isAdmin;
        public bool IsAdmin
        {
            get => _isAdmin;
            set => Set(() => IsAdmin, ref _isAdmin, value);
        }

        /// <summary>
        /// Title, start time and teacher name are copied once here, so EpisodeDetail and its
        /// Teacher must be non-null at construction.
        /// </summary>
        public StudentSignInSubViewModel(IDataModelProvider<IRoomPageModel> provider, IUserRoleService userRoleService, IEpisodeService episodeService) : base(provider)
        {
            RankTitle = SignInStringResource.SignInRankTitle;
            IsAdmin = userRoleService.IsAdmin;

            EpisodeTitle = episodeService.EpisodeDetail.Name;
            EpisodeStartTime = episodeService.EpisodeDetail.StartTime;
            TeacherName = episodeService.EpisodeDetail.Teacher.Nickname;
        }

        private RelayCommand _signInCommand;
        public RelayCommand SignInCommand =>
            _signInCommand ?? (_signInCommand = new RelayCommand(() =>
            {
                Requesting = true;
                // A student without a team is sent as team id 0.
                ApiService.SignIn(EpisodeService.EpisodeDetail.Id, TeamService.Team?.TeamId ?? 0, (UserSignInInfo result) =>
                {
                    // Requesting stays true on success; OnTeamSignInUpdated clears it afterwards.
                    SignedIn = result.SignIn;
                    if (result.SignIn)
                    {
                        SignInButtonContent = SignInStringResource.SignedIn;
                    }
                    if (IgnoreToast)
                    {
                        OnTeamSignInUpdated();
                    }
                    else
                    {
                        ShowSignInRankAfterToast();
                    }
                }, (error) =>
                {
                    Requesting = false;
                });
            }));

        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeStudentEnterResult:
                case CommandType.SmallStudentEnterResult:
                    OnStudentEnterResult((IStudentEnterResultProto)proto);
                    break;
                case CommandType.LargeRoomInfo:
                case CommandType.SmallRoomInfo:
                    OnRoomInfo((IRoomInfoProto)proto);
                    break;
                case CommandType.SignInState:
                    OnSignInStateProto((SignInStateProto)proto);
                    break;
                case CommandType.TeamSignInUpdated:
                    OnTeamSignInUpdated();
                    break;
            }
        }

        internal void OnStudentEnterResult(IStudentEnterResultProto proto)
        {
            OnRoomConfig(proto.RoomConfig);
            OnRoomInfo(proto.RoomInfo);
        }

        internal void OnRoomConfig(IRoomConfigProto proto)
        {
            // Each flag needs both its Specified marker and a true value; a missing SignInConfig
            // leaves sign-in and the rank switched off.
            SignInSupported = proto.SignInConfig != null && (proto.SignInConfig.OpenSpecified && proto.SignInConfig.Open);
            RankSupported = proto.SignInConfig != null && (proto.SignInConfig.RankSupportedSpecified && proto.SignInConfig.RankSupported);
        }

        internal void OnRoomInfo(IRoomInfoProto proto)
        {
            // A null SignInState, or one without a state, leaves the view unchanged; otherwise the
            // state is remembered as _prevState before being applied.
            if (proto.SignInState?.StateSpecified == true)
            {
                _prevState = (SignInState)proto.SignInState.State;
                OnSignInStateProto(proto.SignInState);
            }
        }

        internal void OnSignInStateProto(SignInStateProto proto)
        {
            if (!SignInSupported)
            {
                return;
            }
            //兼容历史版本
            if (proto == null)
            {
                return;
            }

            if (proto.StateSpecified)
            {
                // Ing fetches counts; ShowRank and NoRank mark the sign-in as settled so
                // OnTeamSignInUpdated stops refreshing; Init and End only hide the mask; any other
                // value does nothing.
                var state = (SignInState)proto.State;
                switch (state)
                {
                    case SignInState.Init:
                        ShowMask = false;
                        break;
                    case SignInState.Ing:
                        ShowMask = true;
                        RefreshSignInState();
                        break;
                    case SignInState.ShowRank:
                        ShowMask = true;

                        SignInStateSettled = true;
                        // Animates only when the last room info reported Ing; a ShowRank that
                        // arrived through room info itself leaves _prevState at ShowRank and does
                        // not animate.
                        RefreshSignInRank(_prevState == SignInState.Ing);
                        break;
                    case SignInState.NoRank:
                        ShowMask = true;

                        SignInStateSettled = true;
                        // Refreshing after SignInStateSettled is set lets an unsigned student's
                        // button switch to the missed label.
                        RefreshSignInState();
                        break;
                    case SignInState.End:
                        ShowMask = false;
                        break;
                }
            }
        }

        internal void OnTeamSignInUpdated()
        {
            // The first call after the student's own request only clears Requesting: whichever of
            // the TeamSignInUpdated proto or the dialog's close action comes first is absorbed,
            // and the next one refreshes.
            if (Requesting && !IgnoreToast)
            {
                Requesting = false;
                return;
            }
            //不再更新
            if (SignInStateSettled || !SignInSupported)
            {
                return;
            }

            // Not signed in, or signed in without rank support, fetches counts; e.g. SignedIn true
            // with RankSupported false takes this branch. Only signed in with rank support loads
            // the rank.
            if (!SignedIn || (SignedIn && !RankSupported))
            {
                RefreshSignInState();
            }
            else if (SignedIn)
            {
                RefreshSignInRank();
            }
        }

        /// <summary>
        /// Opens the sign-in H5 dialog for this episode and team (0 without a team); closing it
        /// runs OnTeamSignInUpdated.
        /// </summary>
        private void ShowSignInRankAfterToast()
        {
            Messenger.Default.Send(new H5DialogMessage()
            {
                Path = UrlFactory.FormatH5DialogUrl("sign-in", EpisodeService.EpisodeDetail.Id, TeamService.Team?.TeamId ?? 0),
                CloseAction = () =>
                {
                    OnTeamSignInUpdated();
                }
            });
        }

        private void RefreshSignInState()
        {
            var request = ApiService.GetTeamSignInInfo(EpisodeService.EpisodeDetail.Id, TeamService.Team?.TeamId ?? 0,
                (TeamSignInInfo result) =>
                {
                    SignedIn = result.SignIn;
                    // Signed in gives the signed label; not signed after settlement gives the
                    // missed label; otherwise the sign-in label stays.
                    SignInButtonContent = SignedIn ? SignInStringResource.SignedIn : (SignInStateSettled ? SignInStringResource.SignInSettled : SignInStringResource.SignIn);
                    if (result.SignIn)
                    {
                        // A signed-in student with rank support gets the rank instead of counts.
                        if (RankSupported)
                            RefreshSignInRank();
                        else
                        {
                            SignedCount = result.SignInUserCount;
                            TotalCount = result.TotalUserCount;
                        }
                    }
                    else
                    {
                        SignedCount = result.SignInUserCount;
                        TotalCount = result.TotalUserCount;
                    }
                }, (error) =>
                {
                    //Ignore
                });
            AddToCleanupList(request);
        }

        private void RefreshSignInRank(bool animated = false)
        {
            var request = ApiService.GetSignInRank(EpisodeService.EpisodeDetail.Id,
                (SignInRank result) =>
                {
                    // Runs on the UI thread because RankItems is cleared and refilled here.
                    UIHelper.RunInUIThread(() =>
                    {
                        ScoreCommitted = result.ScoreCommitted;
                        // The parameter defaults to false, and only the ShowRank branch passes a
                        // value, so only that branch can play the score animation.
                        ShowScoreUpdatedAnimation = animated;
                        RankItems.Clear();
                        SetRankItems(result);
                    });
                }, (error) =>
                {
                    //Ignore
                });
            AddToCleanupList(request);
        }

        private void SetRankItems(SignInRank result)
        {
            ShowRank = true;
            var index = 0;
            foreach (var item in result.SignInRankItems)
            {
                // The index counts every item, including skipped ones, so RankIndex is the 1-based
                // position in the server's list.
                ++index;
                // The first ten items are kept; beyond them only the student's own team is
                // appended, e.g. own team in 15th place gives ranks 1 to 10 plus 15.
                if (RankItems.Count < 10)
                {
                    item.RankIndex = index;
                    RankItems.Add(item);
                }
                else if (item.TeamId == (TeamService.Team?.TeamId ?? 0))
                {
                    item.RankIndex = index;
                    RankItems.Add(item);
                }
            }
        }
    }
}
