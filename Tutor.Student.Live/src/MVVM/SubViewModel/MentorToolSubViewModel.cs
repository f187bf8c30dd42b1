/*
 * The mentor tool of one team in a large room: the team's students' online statistics; once a
 * minute each student's timeline is checked and a notice (left the room / came back) goes to the
 * notifier, clicking or closing it handled by the page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Control;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class MentorToolSubViewModel : TutorViewModelBase<LargeRoomPageModel>, IProtoMessageHandler
    {
        /// <summary>
        /// In the room for longer than this within the last minute counts as back in the room.
        /// </summary>
        public static readonly TimeSpan BackRoomOnlineThresholdTimeSpan = TimeSpan.FromSeconds(30);

        private readonly IMentorNotificationContainer _notificationContainer;
        private readonly IMentorNotificationEventHandler _notificationEventHandler;

        public MentorToolSubViewModel(IDataModelProvider<LargeRoomPageModel> provider, TeamVo team,
            IMentorNotificationContainer notificationContainer, IMentorNotificationEventHandler notificationEventHandler)
            : base(provider)
        {
            Team = team;
            _notificationContainer = notificationContainer;
            _notificationEventHandler = notificationEventHandler;
            TimerCenter.AddOneMinuteElapsedHandler(CheckNotifications);
        }

        public TeamVo Team { get; }

        public ObservableCollection<StudentOnlineStatisticsDataModel> StudentStates { get; } = new ObservableCollection<StudentOnlineStatisticsDataModel>();

        private int _studentCountOnline;

        public int StudentCountOnline
        {
            get => _studentCountOnline;
            set => Set(() => StudentCountOnline, ref _studentCountOnline, value);
        }

        public void OnProtoMessage(ProtoMessage message)
        {
            if (message.CommandType == CommandType.LargeTeamInfo)
            {
                var proto = (TeamInfoProto) message.ProtoTuple.Proto;
                if (proto.TeamId == Team.TeamId)
                {
                    StudentCountOnline = proto.StudentCountOnline;
                }
            }
        }

        /// <summary>
        /// The question marks of the timelines follow the courseware; redraw them.
        /// </summary>
        public void UpdateTeamQuestionState()
        {
            RaisePropertyChanged(() => StudentStates);
        }

        private void CheckNotifications(object sender, ElapsedEventArgs e)
        {
            var now = TimeManager.Now;
            foreach (var student in StudentStates.ToArray())
            {
                var timelines = student.Timeline.Where(t => t.InRoom).ToArray();
                var inRoom = TimeSpan.FromTicks(timelines.Sum(t => (t.EndTime - t.StartTime).Ticks));
                var lastMinuteStart = now.AddMinutes(-1);
                var inRoomLastMinute = TimeSpan.FromTicks(timelines
                    .Where(t => t.EndTime > lastMinuteStart)
                    .Sum(t => (t.EndTime - (t.StartTime > lastMinuteStart ? t.StartTime : lastMinuteStart)).Ticks));
                var notification = student.TryFetchNotification(_notificationContainer.OverdueThreshold, inRoom, inRoomLastMinute);
                if (notification == null)
                {
                    continue;
                }
                notification.ClickHandler = () => _notificationEventHandler?.MentorNotificationOnClick(notification);
                notification.CloseHandler = () => _notificationEventHandler?.MentorNotificationOnClose(notification);
                _notificationContainer.AddNotification(notification);
            }
        }

        public override void Cleanup()
        {
            TimerCenter.RemoveOneMinuteElapsedHandler(CheckNotifications);
            base.Cleanup();
        }
    }
}
