/*
 * Messenger payload that carries a window's new WindowState to subscribers.
 */
using System.Windows;

namespace Tutor.Student.MVVM.Control
{
    public class PlayWindowStateChangedMessage
    {
        public WindowState State { get; set; }
    }
}
