/*
 * Lets callers hand a plain Action to a Dispatcher, running it synchronously through Invoke or
 * queuing it asynchronously through BeginInvoke, with no arguments.
 */
using System;
using System.Windows.Threading;

namespace Tutor.Foundation.Util.Extension
{
    public static class DispatcherExtension
    {
        public static Object Invoke(this Dispatcher dispatcher, Action method)
        {
            return dispatcher.Invoke((Delegate)method, new object[0]);
        }

        public static Object BeginInvoke(this Dispatcher dispatcher, Action method)
        {
            return dispatcher.BeginInvoke(method);
        }
    }
}
