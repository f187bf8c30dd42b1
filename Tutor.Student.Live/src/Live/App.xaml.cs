/*
 * The application class; its static constructor initializes MVVM Light's DispatcherHelper before
 * any App instance exists, so later code can use it to run work on the UI thread. At start it sends
 * a crash dump left by the last run; at exit it sends the buffered logs and shuts the browser down.
 */
using System.Windows;
using System.Windows.Threading;
using Tutor.Foundation.Util;
using GalaSoft.MvvmLight.Threading;
using NLog;
using Tutor.Logic.Crash;
using Tutor.Logic.Frog;
using Tutor.Logic.RealTimeLog;
using Tutor.UI.Control;

namespace Tutor.Student.Live
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        static App()
        {
            DispatcherHelper.Initialize();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Touching Crash reads the crash info the last run saved; its file is removed before the
            // upload looks, which skips when that file exists.
            Crash.RemoveFile();
            CrashUtil.UploadCrashReportIfNeeded();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            RealTimeLogger.Upload();
            FrogTasks.WaitOnExit();
            WebPageBrowserBase.Shutdown();
            base.OnExit(e);
        }
    }
}
