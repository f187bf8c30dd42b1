/*
 * Delegate for the event raised once every download has been attempted.
 */
using System;

namespace Tutor.Student.MVVM.Interface
{
    public delegate void AllDownloadAttemptedHandler(object sender, EventArgs e);
}
