/*
 * Keeps a bindable list of banned users in a large live room in step with the server, and sends
 * ban and unban requests. Ban and UnBan send a proto filled with the target user and the current
 * user, and remember the target's nickname in CurrentOperatingUserNickname. OnProtoMessage routes
 * incoming commands: a snapshot rebuilds the whole list, ban and unban broadcasts add or remove
 * one entry, and successful ban or unban results do the same for the sender's own request. Every
 * list change is marshalled to the UI thread, and adds skip a user id already present, so a
 * broadcast and a result for the same ban leave one entry.
 */
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.Student.Model;
using Xceed.Wpf.Toolkit.Core.Input;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class MentorAssistLargeBanSubViewModel : TutorViewModelBase, IProtoMessageHandler, IBanningAware
    {
        private readonly IUserInfoService _userInfoService;
        private readonly ITeamService _teamService;
        /// <summary>
        /// Read once in the constructor; when true, snapshots are narrowed to users of the teams
        /// listed by the team service.
        /// </summary>
        private readonly bool _isMentor;

        private RelayCommand<BanInfo> _unBanCommand;

        /// <summary>
        /// Nickname of the target of the most recent Ban or UnBan call; OnBanResult labels the new
        /// entry with this value rather than with anything from the result proto.
        /// </summary>
        public string CurrentOperatingUserNickname { get; set; } = string.Empty;

        public ObservableCollection<BanInfo> BanInfos { get; } = new ObservableCollection<BanInfo>();

        public MentorAssistLargeBanSubViewModel(
                    IUserInfoService userInfoService,
                    IUserRoleService userRoleService,
                    ITeamService teamService)
        {
            _userInfoService = userInfoService;
            _teamService = teamService;
            _isMentor = userRoleService.IsMentor;
        }


        /// <summary>
        /// Created on first access and reused afterwards, so bindings always see the same command
        /// instance.
        /// </summary>
        public RelayCommand<BanInfo> UnBanCommand => _unBanCommand ?? (
            _unBanCommand = new RelayCommand<BanInfo>(UnBan));

        public void Ban(ChatItem item)
        {
            LiveEngineHelper.SendProto<BanProto>(banProto =>
            {
                banProto.UserId = item.UserId;
                banProto.Nickname = item.Nickname;
                banProto.SrcUserId = _userInfoService.User.Id;
                banProto.SrcNickname = _userInfoService.User.Nickname;
                banProto.SrcUserRole = (int)_userInfoService.User.UserType;
                banProto.TeamId = item.TeamId;
            });

            // Stored after sending so a later successful ban result can name the new entry.
            CurrentOperatingUserNickname = item.Nickname;
        }

        public void UnBan(BanInfo item)
        {
            LiveEngineHelper.SendProto<UnbanProto>(unBanProto =>
            {
                unBanProto.UserId = item.UserId;
                unBanProto.Nickname = item.Nickname;
                unBanProto.SrcUserId = _userInfoService.User.Id;
                unBanProto.SrcNickname = _userInfoService.User.Nickname;
                unBanProto.SrcUserRole = (int)_userInfoService.User.UserType;
                unBanProto.TeamId = item.TeamId;
            });

            CurrentOperatingUserNickname = item.Nickname;
        }

        public void OnProtoMessage(ProtoMessage message)
        {
            var proto = message.ProtoTuple.Proto;

            switch (message.CommandType)
            {
                case CommandType.LargeBanSnapshot:
                    // Direct casts: a null proto passes through and is dropped by each handler's
                    // own null check.
                    OnBanSnapshot((BanSnapshotProto)proto);
                    break;
                case CommandType.LargeBan:
                    OnBan((BanProto)proto);
                    break;
                case CommandType.LargeUnBan:
                    OnUnBan((UnbanProto)proto);
                    break;
                case CommandType.LargeBanResult:
                    OnBanResult((BanResultProto)proto);
                    break;
                case CommandType.LargeUnBanResult:
                    OnUnBanResult((UnbanResultProto)proto);
                    break;
            }
        }

        private void OnBanSnapshot(BanSnapshotProto proto)
        {
            if (proto == null)
                return;

            var users = proto.User;
            // Mentors see only banned users of their own teams; other roles get the snapshot list
            // unfiltered.
            var filteredUsers = _isMentor
                ? users.Where(user => IsTeamIdBelongsToMe(user.TeamId)).ToList()
                : users;

            UIHelper.RunInUIThread(() =>
            {
                // The snapshot replaces the list rather than merging into it, so entries it no
                // longer contains disappear.
                BanInfos.Clear();
                foreach (var user in filteredUsers)
                {
                    BanInfos.Add(new BanInfo
                    {
                        UserId = user.UserId,
                        Nickname = user.FormatedUserName(),
                        TeamName = user.TeamName,
                        TeamId = user.TeamId
                    });
                }
                // Announces a change under the name BanedCount once, after the whole rebuild, not
                // once per added item.
                RaisePropertyChanged("BanedCount");
            });
        }

        private void OnBan(BanProto proto)
        {
            if (proto == null)
                return;

            AppendBanItem(proto.Nickname, proto.UserId, proto.TeamName, proto.TeamId);
        }

        private void OnUnBan(UnbanProto proto)
        {
            if (proto == null)
                return;

            RemoveBanItem(proto.UserId);
        }

        private void OnBanResult(BanResultProto proto)
        {
            // For a null proto, proto?.Result is null and null != 0 is true, so a missing proto
            // and any nonzero result both return here; only Result 0 adds an entry.
            if (proto?.Result != 0)
                return;

            AppendBanItem(CurrentOperatingUserNickname, proto.UserId, proto.TeamName, proto.TeamId);
        }

        private void OnUnBanResult(UnbanResultProto proto)
        {
            if (proto == null || proto.Result != 0)
                return;

            RemoveBanItem(proto.UserId);
        }

        private bool IsTeamIdBelongsToMe(int teamId)
        {
            // Comparing with true turns a null team service or team list into false, so a mentor
            // with no teams sees an empty snapshot.
            return _teamService?.Teams?.Any(team => team.TeamId == teamId) == true;
        }

        private void AppendBanItem(string nickname, int userId, string teamName = "", int teamId = -1)
        {
            UIHelper.RunInUIThread(() =>
            {
                // Skips a user id already listed; e.g. a LargeBan broadcast followed by a
                // successful LargeBanResult for user 42 leaves one entry for 42.
                if (BanInfos.FirstOrDefault(ban => ban.UserId == userId) == null) 
                {
                    BanInfos.Add(new BanInfo() { Nickname = nickname.FormatUserName(userId.ToString()), UserId = userId, TeamName = teamName, TeamId = teamId });
                }
            });
        }

        private void RemoveBanItem(int userId)
        {
            UIHelper.RunInUIThread(() =>
            {
                var banInfoList = BanInfos.FirstOrDefault(ban => ban.UserId == userId);
                // An absent id is ignored, so both an unban broadcast and an unban result can
                // arrive for the same user without error.
                if (banInfoList != null)
                    BanInfos.Remove(banInfoList);
            });
        }
    }
}
