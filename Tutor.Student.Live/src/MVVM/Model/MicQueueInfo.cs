/*
 * Bindable state of one mic-queue slot, where each property setter goes through the base model's
 * Set to raise change notifications. UpdateWithUserEntryOnMic fills the slot from a user entry
 * proto and marks it on mic. Reset returns every property to empty, zero or false so the same
 * object can be reused for the next occupant.
 */
using Tutor.Logic.Model;
using Tutor.Logic.ViewModel;
using Tutor.Foundation.Service;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Proto.Extension;

namespace Tutor.Student.MVVM.Model
{
    public class MicQueueInfo : BaseModel
    {
        private string _nickname;
        public string Nickname
        {
            get => _nickname;
            set => Set(() => Nickname, ref _nickname, value);
        }

        private int _userId;
        public int UserId
        {
            get => _userId;
            set => Set(() => UserId, ref _userId, value);
        }

        private string _teamName;
        public string TeamName
        {
            get => _teamName;
            set => Set(() => TeamName, ref _teamName, value);
        }

        private bool _onMic;
        public bool OnMic
        {
            get => _onMic;
            set => Set(() => OnMic, ref _onMic, value);
        }

        private uint _speakingLevel;
        public uint SpeakingLevel
        {
            get => _speakingLevel;
            set => Set(() => SpeakingLevel, ref _speakingLevel, value);
        }

        private string _avatarId;
        public string AvatarId
        {
            get => _avatarId;
            set => Set(() => AvatarId, ref _avatarId, value);
        }

        private bool _isRandom;
        public bool IsRandom
        {
            get => _isRandom;
            set => Set(() => IsRandom, ref _isRandom, value);
        }

        /// <summary>
        /// Copies the identity fields from the proto and sets OnMic to true; SpeakingLevel is not
        /// touched here, so it keeps whatever value it had before the call.
        /// </summary>
        public void UpdateWithUserEntryOnMic(UserEntryProto user, bool isRandom)
        {
            Nickname = user.FormatedUserName();
            UserId = user.UserId;
            TeamName = user.TeamName;
            AvatarId = user.AvatarId;
            OnMic = true;
            IsRandom = isRandom;
        }

        /// <summary>
        /// Clears the slot in place instead of replacing the object, so bindings to this instance
        /// see each property change; strings become empty rather than null.
        /// </summary>
        public void Reset()
        {
            Nickname = string.Empty;
            UserId= 0;
            TeamName = string.Empty;
            OnMic = false;
            SpeakingLevel = 0;
            AvatarId = string.Empty;
            IsRandom = false;
        }
    }
}
