/* Sent when the mentor opens the notification tab: its list scrolls to the newest notice. */
namespace Tutor.Student.MVVM.Control
{
    public class LargeMentorNotificationPersistentScrollMessage
    {
    }
}
