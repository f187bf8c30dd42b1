/*
 * Delegate signature for refresh notifications, taking a sender and EventArgs.
 */
using System;

namespace Tutor.Student.MVVM.Control
{
    public delegate void RefreshEventHandler(object sender, EventArgs e);
    
}
