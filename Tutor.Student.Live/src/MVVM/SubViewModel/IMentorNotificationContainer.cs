/*
 * Accepts mentor notifications and exposes the threshold after which one counts as overdue.
 */
using System;

namespace Tutor.Student.MVVM.SubViewModel
{
    public interface IMentorNotificationContainer
    {
        TimeSpan OverdueThreshold { get; }

        void AddNotification(LargeMentorNotification notification);
    }
}
