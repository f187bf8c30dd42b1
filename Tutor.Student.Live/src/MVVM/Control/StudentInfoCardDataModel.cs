/*
 * Holds the details shown on a learner's info card as settable properties. Each property keeps a
 * backing field and is written through Set, together with an expression naming that property. The
 * admin link is derived from UserId and the server type.
 */
using System;
using Tutor.Foundation.Util;
using Tutor.Logic.Model;
using Tutor.Student.Agent;

namespace Tutor.Student.MVVM.Control
{
    public class StudentInfoCardDataModel : BaseModel
    {
        /// <summary>
        /// The obsolete attribute has its error flag set, so any call in compiled code fails to
        /// build. It only fills sample values for design time.
        /// </summary>
        [Obsolete("Design only", true)]
        public StudentInfoCardDataModel()
        {
            Nickname = "葫芦娃大娃";
            AccountPhoneNumber = "13000000001";
            RealName = "王小明";
            ContactPhoneNumber = "13000000002";
            Note = "我备注很长很长很长很长很长很长很长很长很长很长很长很长很长很长很长";
            NextSeasonRenewed = true;
            SystematicSemesterCount = 0;
        }

        /// <summary>
        /// Only the two ids and the nickname are filled. AvatarId and AccountPhoneNumber start null
        /// and the other strings start empty. The renewal flag starts false and the semester count
        /// starts at zero.
        /// </summary>
        public StudentInfoCardDataModel(int userId, int teamId, string nickname)
        {
            UserId = userId;
            TeamId = teamId;
            Nickname = nickname;
        }

        private int _userId;
        public int UserId
        {
            get => _userId;
            set => this.Set(() => UserId, ref _userId, value);
        }

        private int _teamId;
        public int TeamId
        {
            get => _teamId;
            set => this.Set(() => TeamId, ref _teamId, value);
        }
        
        /// <summary>
        /// Recomputed from the current UserId on every read, with no backing field of its own. The
        /// test host is chosen only when the server type is Test.
        /// </summary>
        public string AmazeUrl
            => BackDoorConfig.ServerType == ServerTypeEnum.Test
                   ? $"https://admin-test.example/amaze/#/users/{UserId}?_tab=info"
                   : $"https://admin.example/#/users/{UserId}?_tab=info";

        private string _nickname;
        public string Nickname
        {
            get => _nickname;
            set => this.Set(() => Nickname, ref _nickname, value);
        }

        private string _avatarId;
        public string AvatarId
        {
            get => _avatarId;
            set => this.Set(() => AvatarId, ref _avatarId, value);
        }

        private string _accountPhoneNumber;
        public string AccountPhoneNumber
        {
            get => _accountPhoneNumber;
            set => this.Set(() => AccountPhoneNumber, ref _accountPhoneNumber, value);
        }

        private string _realName = string.Empty;
        public string RealName
        {
            get => _realName;
            set => this.Set(() => RealName, ref _realName, value);
        }

        private string _contactPhoneNumber = string.Empty;
        public string ContactPhoneNumber
        {
            get => _contactPhoneNumber;
            set => this.Set(() => ContactPhoneNumber, ref _contactPhoneNumber, value);
        }

        private string _note = string.Empty;
        public string Note
        {
            get => _note;
            set => this.Set(() => Note, ref _note, value);
        }

        private bool _nextSeasonRenewed;
        public bool NextSeasonRenewed
        {
            get => _nextSeasonRenewed;
            set => this.Set(() => NextSeasonRenewed, ref _nextSeasonRenewed, value);
        }

        // 系统班已进班期数
        private int _systematicSemesterCount;
        /// <summary>
        /// A plain count with no range check, so a negative value is stored as given.
        /// </summary>
        public int SystematicSemesterCount
        {
            get => _systematicSemesterCount;
            set => this.Set(() => SystematicSemesterCount, ref _systematicSemesterCount, value);
        }
    }
}
