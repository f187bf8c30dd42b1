/*
 * One role-play seat of a small room: its zone on the courseware and the student playing it.
 */
using GalaSoft.MvvmLight;
using Tutor.Foundation.Proto.SmallProto;

namespace Tutor.Student.MVVM.SubViewModel
{
    /// <summary>
    /// Observable state of one role-play seat. SetRolePlayZone gives it its zone, NewUserInfo seats
    /// a student, UpdateCurrentUserInfo refreshes that student's fields, and ResetUserInfo empties
    /// the seat again.
    /// </summary>
    public class RolePlayItemBase : ObservableObject
    {
        public RolePlayItemBase(bool isReplay)
        {
            IsReplay = isReplay;
        }

        public bool IsReplay { get; }

        /// <summary>
        /// Copied from the zone in SetRolePlayZone; stays 0 until a zone is set.
        /// </summary>
        public int Index { get; private set; }

        public RolePlayZoneProto Zone { get; private set; }

        private int _userId;
        public int UserId { get => _userId; private set => Set(() => UserId, ref _userId, value); }

        private string _nickname;
        public string Nickname { get => _nickname; private set => Set(() => Nickname, ref _nickname, value); }

        private bool _captureDeviceAvailable;
        public bool CaptureDeviceAvailable { get => _captureDeviceAvailable; set => Set(() => CaptureDeviceAvailable, ref _captureDeviceAvailable, value); }

        private bool _isSpeaking;
        public bool IsSpeaking { get => _isSpeaking; set => Set(() => IsSpeaking, ref _isSpeaking, value); }

        private bool _selfRolePlaying;
        public bool SelfRolePlaying { get => _selfRolePlaying; private set => Set(() => SelfRolePlaying, ref _selfRolePlaying, value); }

        private bool _inSeeking;
        public bool InSeeking { get => _inSeeking; set => Set(() => InSeeking, ref _inSeeking, value); }

        /// <summary>
        /// Computed from UserId with no backing field, so the UserId setter raises no change for
        /// it. NewUserInfo and ResetUserInfo raise it by hand.
        /// </summary>
        public bool IsUserSet => UserId > 0;

        public void SetRolePlayZone(RolePlayZoneProto zone)
        {
            Zone = zone;
            // Index mirrors zone.Index; a null zone throws here.
            Index = zone.Index;
        }

        public void NewUserInfo(UserEntryProto user, bool selfRolePlaying)
        {
            SelfRolePlaying = selfRolePlaying;
            UpdateCurrentUserInfo(user);
            // Needed because IsUserSet is computed: without this, bindings on it would keep the
            // old seated or empty state.
            RaisePropertyChanged(() => IsUserSet);
        }

        /// <summary>
        /// Leaves SelfRolePlaying and IsSpeaking as they are and raises no change for IsUserSet.
        /// </summary>
        public void UpdateCurrentUserInfo(UserEntryProto user)
        {
            UserId = user.UserId;
            Nickname = user.Nickname;
            CaptureDeviceAvailable = user.CameraAvailable;
        }

        public void ResetUserInfo()
        {
            // UserId 0 turns IsUserSet false. Zone, Index, IsReplay and InSeeking are kept, so the
            // seat keeps its place on the courseware.
            UserId = 0;
            Nickname = null;
            CaptureDeviceAvailable = false;
            IsSpeaking = false;
            SelfRolePlaying = false;
            RaisePropertyChanged(() => IsUserSet);
        }
    }
}
