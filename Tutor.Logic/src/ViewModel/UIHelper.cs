/*
 * Helpers that run actions on the WPF UI dispatcher or in the background, either at once, after a
 * delay, or after a wait handle is signaled. The wait variants return without running anything if
 * the handle is already closed. The direct RunInUIThread calls run inline when already on the UI
 * thread and are queued otherwise, so callers cannot count on the action having finished when the
 * call returns.
 */
using System;
using GalaSoft.MvvmLight.Threading;
using System.Threading;
using Tutor.Foundation;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows.Threading;

namespace Tutor.Logic.ViewModel
{
    public static class UIHelper
    {
        public static void RunInUIThreadSyncWaitOn(WaitHandle handle, Action action)
        {
            // Blocks the calling thread until the handle is signaled. If the handle is disposed
            // during the wait, the error is logged and the action still runs.
            if (handle.SafeWaitHandle.IsClosed)
            {
                return;
            }
            try
            {
                handle.WaitOne();
            }
            catch (ObjectDisposedException ex)
            {
                CommonLogger.Warn(ex, "UIHelper");
            }
            // CheckBeginInvokeOnUI runs the action inline on the UI thread and queues it from any
            // other thread.
            DispatcherHelper.CheckBeginInvokeOnUI(action);
        }

        public static Task RunInUIThreadAsyncWaitOn(WaitHandle handle, Action action)
        {
            // Does the same wait and run as the synchronous version, but on a task, so the
            // caller's thread is not blocked. The returned task ends once the action is queued,
            // not when it has run.
            return Task.Factory.StartNew(() =>
            {
                if (handle.SafeWaitHandle.IsClosed)
                {
                    return;
                }
                try
                {
                    handle.WaitOne();
                }
                catch (ObjectDisposedException ex)
                {
                    CommonLogger.Warn(ex, "UIHelper");
                }
                DispatcherHelper.CheckBeginInvokeOnUI(action);
            });
        }

        public static void RunInUIThreadDelay(TimeSpan delay, Action action)
        {
            Timer timer = null;
            // An Infinite period makes the timer fire once after the delay. The callback disposes
            // the timer it captured before it queues the action.
            timer = new Timer((ignore) =>
            {
                timer?.Dispose();
                DispatcherHelper.CheckBeginInvokeOnUI(action);
            }, null, delay, TimeSpan.FromMilliseconds(Timeout.Infinite));
        }

        public static void BeginRunInUIThread(DispatcherPriority priority, Action method)
        {
            // Always queued, even from the UI thread, at the given priority.
            DispatcherHelper.UIDispatcher.BeginInvoke(method, priority);
        }

        public static void RunInUIThread(Action method)
        {
            if (DispatcherHelper.UIDispatcher.CheckAccess())
            {
                method();
            }
            else
            {
                DispatcherHelper.UIDispatcher.BeginInvoke(method);
            }
        }

        public static void RunInUIThread<T>(Action<T> method, T arg)
        {
            if (DispatcherHelper.UIDispatcher.CheckAccess())
            {
                method(arg);
            }
            else
            {
                DispatcherHelper.UIDispatcher.BeginInvoke(method, arg);
            }
        }

        public static void RunInUIThread<T1, T2>(Action<T1, T2> method, T1 arg1, T2 arg2)
        {
            if (DispatcherHelper.UIDispatcher.CheckAccess())
            {
                method(arg1, arg2);
            }
            else
            {
                DispatcherHelper.UIDispatcher.BeginInvoke(method, arg1, arg2);
            }
        }

        public static void RunInUIThread<T1, T2, T3>(Action<T1, T2, T3> method, T1 arg1, T2 arg2, T3 arg3)
        {
            if (DispatcherHelper.UIDispatcher.CheckAccess())
            {
                method(arg1, arg2, arg3);
            }
            else
            {
                DispatcherHelper.UIDispatcher.BeginInvoke(method, arg1, arg2, arg3);
            }
        }

        public static Task RunInBackgroundAsyncWaitOn(WaitHandle handle, Action t)
        {
            return Task.Factory.StartNew(() =>
            {
                if (handle.SafeWaitHandle.IsClosed)
                {
                    return;
                }
                try
                {
                    // A dispose during the wait throws before the worker is created, so the action
                    // is skipped here, unlike in the UI variants.
                    handle.WaitOne();
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += (s, o) =>
                    {
                        ((Action)o.Argument).Invoke();
                    };
                    // Exceptions thrown by the action surface in RunWorkerCompleted and are only
                    // logged.
                    worker.RunWorkerCompleted += (s, c) =>
                    {
                        if (c.Error != null)
                        {
                            CommonLogger.Warn(c.Error, "UIHelper");
                        }
                    };
                    worker.RunWorkerAsync(t);
                }
                catch (ObjectDisposedException ex)
                {
                    CommonLogger.Warn(ex, "UIHelper");
                }
                
            });
        }

        private static void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            ((Action)e.Argument).Invoke();
        }
    }
}
