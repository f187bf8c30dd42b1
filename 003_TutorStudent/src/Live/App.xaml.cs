/*
 * The application class; its static constructor initializes MVVM Light's DispatcherHelper before
 * any App instance exists, so later code can use it to run work on the UI thread.
 */
using System.Windows;
using System.Windows.Threading;
using Tutor.Foundation.Util;
using GalaSoft.MvvmLight.Threading;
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
