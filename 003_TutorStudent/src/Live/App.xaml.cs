/*
 * The application class; its static constructor initializes MVVM Light's DispatcherHelper before
 * any App instance exists, so later code can use it to run work on the UI thread.
 */
using System.Windows;
using System.Windows.Threading;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Logger;
using Tutor.Logic.MVVM.Helper;
using Tutor.Student.Helper;
using Tutor.Student.Updater;
using Tutor.Student.UrlLaunch;
using GalaSoft.MvvmLight.Threading;
using Tutor.Student.Utility;
using Tutor.Foundation.NativeApi;
using Tutor.Logic.UrlLaunch.Params;
using Tutor.Logic.Utility;
using Tutor.Student.Config;
using NLog;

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
    }
}
