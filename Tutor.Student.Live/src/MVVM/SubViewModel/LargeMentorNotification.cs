/*
 * A notice to the mentor about one student (left or came back to the room), with what clicking
 * or closing it does.
 */
using System;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class LargeMentorNotification
    {
        public int UserId { get; set; }
        public int TeamId { get; set; }
        public string Nickname { get; set; }
        public string Content { get; set; }
        public DateTime Timestamp { get; set; }

        public Action ClickHandler { get; set; }
        public Action CloseHandler { get; set; }
    }

    public class LargeMentorNotificationScrollMessage
    {
        public int TeamId { get; set; }
        public int UserId { get; set; }
    }
}
