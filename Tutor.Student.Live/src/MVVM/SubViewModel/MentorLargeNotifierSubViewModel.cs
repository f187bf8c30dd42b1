/*
 * The mentor's notices of a large room: the ones on screen, newest first; a student counts as
 * overdue after OverdueThreshold out of the room.
 */
using System;
using System.Collections.ObjectModel;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class MentorLargeNotifierSubViewModel : TutorViewModelBase<LargeRoomPageModel>, IMentorNotificationContainer
    {
        public MentorLargeNotifierSubViewModel(IDataModelProvider<LargeRoomPageModel> provider) : base(provider)
        {
        }

        public ObservableCollection<LargeMentorNotification> DisplayNotifications { get; } = new ObservableCollection<LargeMentorNotification>();

        // Five minutes out of the room.
        private TimeSpan _overdueThreshold = TimeSpan.FromMinutes(5);

        public TimeSpan OverdueThreshold
        {
            get { return _overdueThreshold; }
            set { Set(() => OverdueThreshold, ref _overdueThreshold, value); }
        }

        public void AddNotification(LargeMentorNotification notification)
        {
            UIHelper.RunInUIThread(() => DisplayNotifications.Insert(0, notification));
        }

        public override void Reset()
        {
            DisplayNotifications.Clear();
            base.Reset();
        }
    }
}
