/*
 * Holds one banned user's nickname, user id and team for binding; Nickname, TeamName and TeamId go
 * through the base model's Set so a change raises a property notification, while UserId is a plain
 * auto-property that raises none.
 */
using Tutor.Logic.Model;
using Tutor.Logic.ViewModel;
using Tutor.Foundation.Service;

namespace Tutor.Student.MVVM.Model
{
    public class BanInfo : BaseModel
    {
        private string _nickname;
        public string Nickname
        {
            get => _nickname;
            set => Set(() => Nickname, ref _nickname, value);
        }

        public int UserId { get; set; }

        private string _teamName;
        public string TeamName
        {
            get => _teamName;
            set => Set(() => TeamName, ref _teamName, value);
        }

        private int _teamId;
        public int TeamId
        {
            get => _teamId;
            set => Set(() => TeamId, ref _teamId, value);
        }
    }
}
