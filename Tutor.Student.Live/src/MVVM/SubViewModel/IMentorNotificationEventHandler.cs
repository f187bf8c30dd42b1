/*
 * Callbacks for when a mentor notification is clicked or closed, each receiving that notification.
 */
namespace Tutor.Student.MVVM.SubViewModel
{
    public interface IMentorNotificationEventHandler
    {
        void MentorNotificationOnClick(LargeMentorNotification notification);
        void MentorNotificationOnClose(LargeMentorNotification notification);
    }
}
