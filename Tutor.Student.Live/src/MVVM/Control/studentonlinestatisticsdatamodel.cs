/*
 * Holds the observable state for one student's statistics row, including identity, device, flags
 * and three timeline collections. It decides whether that student should raise a mentor
 * notification. TryFetchNotification reads the timeline span and two in-room durations, fires
 * triggers into a per-student notifier workflow, and builds a notification only when the
 * workflow's resulting state calls for one.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.Collection;
using Tutor.Logic.Model;
using Tutor.Student.MVVM.SubViewModel;

namespace Tutor.Student.MVVM.Control
{
    public class StudentOnlineStatisticsDataModel : BaseModel
    {
        private double _beforeEpisodeRatio;
        private int _userId;
        private int _teamId;
        private string _nickname;
        private UserAppType _currentUserAppType;
        private bool _overDue;
        private bool _episodeScheduledToStart;
        private double _actualTimelineWidth;
        private bool _isJumpedFromNotification;
        public double BeforeEpisodeRatio { get => _beforeEpisodeRatio; set => Set(() => BeforeEpisodeRatio, ref _beforeEpisodeRatio, value); }
        public int UserId { get => _userId; set => Set(() => UserId, ref _userId, value); }
        public int TeamId { get => _teamId; set => Set(() => TeamId, ref _teamId, value); }
        public string Nickname { get => _nickname; set => Set(() => Nickname, ref _nickname, value); }

        /// <summary>
        /// OnlineStatus is computed from this value, so the setter raises its change by hand after
        /// storing the new device type.
        /// </summary>
        public UserAppType CurrentUserAppType
        {
            get => _currentUserAppType;
            set
            {
                Set(() => CurrentUserAppType, ref _currentUserAppType, value);
                RaisePropertyChanged(nameof(OnlineStatus));
            }
        }

        /// <summary>
        /// Returns a bracketed label: fixed texts for Unknown and Offline, and otherwise the
        /// device's enum description followed by an online marker.
        /// </summary>
        public string OnlineStatus
        {
            get
            {
                if (CurrentUserAppType == UserAppType.Unknown) return "[设备未知]";
                if (CurrentUserAppType == UserAppType.Offline) return "[不在线]";
                return $"[{CurrentUserAppType.GetEnumDescription()} 在线]";
            }
        }

        public bool OverDue { get => _overDue; set => Set(() => OverDue, ref _overDue, value); }
        public bool EpisodeScheduledToStart { get => _episodeScheduledToStart; set => Set(() => EpisodeScheduledToStart, ref _episodeScheduledToStart, value); }
        public double ActualTimelineWidth { get => _actualTimelineWidth; set => Set(() => ActualTimelineWidth, ref _actualTimelineWidth, value); }
        public bool IsJumpedFromNotification { get => _isJumpedFromNotification; set => Set(() => IsJumpedFromNotification, ref _isJumpedFromNotification, value); }

        public ObservableCollection<StudentOnlineTimelineModel> Timeline { get; } = new ObservableCollection<StudentOnlineTimelineModel>();
        /// <summary>
        /// The runtime type is ObservableRangeCollection, but only the ObservableCollection API is
        /// exposed.
        /// </summary>
        public ObservableCollection<StageTimelineModel> Stage { get; } = new ObservableRangeCollection<StageTimelineModel>();
        public ObservableCollection<QuestionTimelineModel> Quiz { get; } = new ObservableCollection<QuestionTimelineModel>();

        /// <summary>
        /// Each student row has its own workflow, so the notification state of one student never
        /// affects another.
        /// </summary>
        private LargeMentorNotifierWorkflow _notifierWorkflow = new LargeMentorNotifierWorkflow();
        public LargeMentorNotification TryFetchNotification(TimeSpan overdueTimeSpan, TimeSpan inRoomTimeSpan, TimeSpan inRoomLastMinuteTimeSpan)
        {
            // Takes a snapshot so that First and Last come from the same set of entries.
            var timelines = Timeline.ToArray();
            if (timelines.Length <= 0)
                return null;
            // The elapsed span runs from the first segment's start to the last segment's end.
            // Below overdueTimeSpan, nothing is judged.
            var timePassed = timelines.Last().EndTime - timelines.First().StartTime;
            if (timePassed < overdueTimeSpan)
                return null;

            // A share of time in the room under 10% counts as leaving. For example, 20 s of 5 min
            // is 20000 / 300000, about 0.067, which fires ExitRoom. Both triggers can fire in the
            // same call, with ExitRoom first.
            if (inRoomTimeSpan.TotalMilliseconds / overdueTimeSpan.TotalMilliseconds < 0.1)
            {
                _notifierWorkflow.TryFire(LargeMentorNotifierWorkflow.Trigger.ExitRoom);
            }
            if (inRoomLastMinuteTimeSpan > MentorToolSubViewModel.BackRoomOnlineThresholdTimeSpan)
            {
                _notifierWorkflow.TryFire(LargeMentorNotifierWorkflow.Trigger.EnterRoom);
            }

            // The state is read after the triggers. In each notifying case the workflow is
            // advanced before the notification is returned.
            var state = _notifierWorkflow.CurrentState;
            switch (state)
            {
                // The content uses TimeSpan.Minutes, which is the minutes component (0 to 59) of
                // overdueTimeSpan.
                case LargeMentorNotifierWorkflow.State.ReadyToNotifyOnBackgroundOrOffline:
                    _notifierWorkflow.TryFire(LargeMentorNotifierWorkflow.Trigger.NotifyNotInRoom);
                    return new LargeMentorNotification
                    {
                        UserId = UserId,
                        Timestamp = TimeManager.Now,
                        Nickname = Nickname,
                        TeamId = TeamId,
                        Content = $"已不在教室超过 {overdueTimeSpan.Minutes} 分钟。",
                    };
                case LargeMentorNotifierWorkflow.State.InRoomNeedToNotify:
                    _notifierWorkflow.TryFire(LargeMentorNotifierWorkflow.Trigger.NotifyInRoom);
                    return new LargeMentorNotification
                    {
                        UserId = UserId,
                        Timestamp = TimeManager.Now,
                        Nickname = Nickname,
                        TeamId = TeamId,
                        Content = $"已回到教室。",
                    };
            }

            // Any other state produces no notification.
            return null;
        }
    }
}
