/*
 * Hosts the student client's only window. On load it starts an auto-login from a saved cookie
 * while a splash screen covers the window. After the login result or a 4-second timeout, the
 * splash fades and MainFrame goes to the lesson list, home or login page. Agents report back
 * through handler delegates set when they are created, and results are moved onto the UI thread.
 * SplashScreenDismissed is the shared gate: update, XP-support and disk-space dialogs wait on it
 * so none appears under the splash. Update checks run at source initialization and on window
 * restore, at most once a day, and a forced update logs the student out.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Service;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.Update;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Agent;
using Tutor.Logic.Crash;
using Tutor.Logic.Message;
using Tutor.Logic.Pdf;
using Tutor.Logic.Storage;
using Tutor.Logic.Update;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Student.Properties;
using Tutor.UI.Control;
using Tutor.UI.View;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class MainWindow : IMainWindow, IDisposable
    {
        /// <summary>
        /// System-command code compared with the wParam of SysCommand messages in WndProc; a match
        /// starts an update check limited to forced updates.
        /// </summary>
        private const int ScRestore = 0xF120;

        /// <summary>
        /// The window handle
        /// </summary>
        private HwndSource Source { get; set; }

        /// <summary>
        /// Set once the window is restored through a system command; from then on
        /// OnUpdateCheckFinished reacts only to forced updates. Nothing in this class clears it.
        /// </summary>
        private bool ForcedUpdateOnly { get; set; }

        /// <summary>
        /// Written on the UI thread after either auto-login outcome; the splash task in
        /// MainWindow_OnLoaded polls it to end its wait before the 4-second timeout.
        /// </summary>
        private bool AutoLoginFinished { get; set; }

        /// <summary>
        /// Makes SetupMainWindow act only once, so whichever of auto-login or the splash fade calls
        /// it first chooses the start page.
        /// </summary>
        private bool WindowSetupFinished { get; set; }

        /// <summary>
        /// Reads the real window state; the setter also sets WindowButton checked when the state is
        /// normal and unchecked when it is maximized.
        /// </summary>
        private bool Maximized
        {
            get { return WindowState == WindowState.Maximized; }
            set
            {
                if (value)
                {
                    WindowState = WindowState.Maximized;
                    WindowButton.IsChecked = false;
                }
                else
                {
                    WindowState = WindowState.Normal;
                    WindowButton.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Starts at long.MaxValue so the first delta in CheckUpdate is negative and the first
        /// check is never throttled.
        /// </summary>
        private long LastUpdateCheckTimestamp { get; set; } = long.MaxValue;

        /// <summary>
        /// Set by OnSummaryComplete before OnAutoLoginSuccess. SetupMainWindow(true) reads it to
        /// pick the start page, and the splash visibility handler reads it too; null means no
        /// auto-login succeeded.
        /// </summary>
        private StudentSummaryVo summary;
        private StudentSummaryAgent _summaryAgent;
        private readonly DiskSpaceCheckingAgent _diskSpaceCheckingAgent;
        private UpdateCheckAgent _updateCheckAgent;
        private SupportXPCheckAgent _supportXPCheckAgent;
        /// <summary>
        /// Update result held back while the XP notice may still show; OnIKnowClick or
        /// OnSupportXPCheckFinished shows it later and then clears it.
        /// </summary>
        private UpdateCheckInfoItem _updateCheckInfoItem;

        public MainWindow()
        {
            InitializeComponent();

            // When the primary screen is smaller than the 1024 x 600 size, the window starts
            // maximized and the restore button is hidden, so it can't be switched to a size that
            // doesn't fit.
            if // 1024 x 600
            (SystemParameters.PrimaryScreenHeight < Height ||
                SystemParameters.FullPrimaryScreenWidth < Width)
            {
                Maximized = true;
                WindowButton.Visibility = Visibility.Collapsed;
            }

            ViewModelLocator.CreateSettingsViewModel();
            ViewModelLocator.Settings.Version = VersionHelper.GetExecutionVersion();
            // Logout can arrive from any page as a LogoutMessage; MainWindow_OnUnloaded removes
            // this registration.
            Messenger.Default.Register<LogoutMessage>(this, OnLogout);
            // Code that resolves IMainViewModel from the container gets ViewModelLocator.Main
            // through this factory.
            SimpleIoc.Default.Register<IMainViewModel>(() => ViewModelLocator.Main);
            SimpleIoc.Default.Register<Tutor.Logic.API.Mockup.IApiService, Tutor.Logic.API.Mockup.ApiService>();

            _diskSpaceCheckingAgent = new DiskSpaceCheckingAgent
            {
                DiskSpaceLackHandler = OnDiskSpaceLack
            };
        }

        /// <summary>
        /// Reached from OnSummaryComplete, possibly off the UI thread, so only the page setup is
        /// marshalled. The user id goes to crash reports and storage, and the user info service is
        /// registered before SetupMainWindow is queued.
        /// </summary>
        private void OnAutoLoginSuccess(StudentSummaryVo user)
        {
            var uid = user.Id;
            Crash.CrashReportInfo.UserId = uid;
            StorageHelper.LastLoginUserId = uid;
            LiveViewModelLocator.Register<IUserInfoService>(new UserInfoService(user));

            UIHelper.RunInUIThread(() =>
            {
                // Set before SetupMainWindow so the splash poller stops waiting; if the splash has
                // already faded, SetupMainWindow has run with false and this call does nothing.
                AutoLoginFinished = true;
                SetupMainWindow(true);
            });
            KickoutCheckingAgent.StartChecking();
            ViewModelLocator.Main.IsLoggedIn = true;
            KeynotePreloader.GetInstance().Start();
            // A forced update that was answered before this sign-in found no one to sign out.
            if (ViewModelLocator.Settings.ForceUpdate) OnLogout(new LogoutMessage { KeepUsernameAndPassword = true });
        }

        public System.Windows.Controls.Panel GetTopContainer() => GlobalContainer;

        public MainViewModel GetMainViewModel() => ViewModelLocator.Main;

        private void OnAutoLoginError()
        {
            UIHelper.RunInUIThread(() =>
            {
                AutoLoginFinished = true;
                SetupMainWindow(false);
            });
        }

        /// <summary>
        /// The IsLoggedIn check makes a repeated logout message return before touching settings,
        /// cookies or navigation.
        /// </summary>
        private void OnLogout(BaseMessage message)
        {
            SmartThreadPoolManager.BackgroundWorkItemGroup.QueueWorkItem(new Action(KeynotePreloader.GetInstance().Stop));
            UIHelper.RunInUIThread(() =>
            {
                if (!ViewModelLocator.Main.IsLoggedIn) return;
                ViewModelLocator.Main.IsLoggedIn = false;
                var msg = (LogoutMessage)message;

                CommonLogger.Info("Logout");

                SimpleIoc.Default.Unregister<IUserInfoService>();

                // Forced-update logouts pass KeepUsernameAndPassword = true, so saved credentials
                // survive them.
                if (!msg.KeepUsernameAndPassword)
                {
                    Settings.Default.UserName = string.Empty;
                    Settings.Default.UserPassword = string.Empty;
                    Settings.Default.Save();
                }

                Tutor.Foundation.HTTP.CookieManager.ClearCookie();
                KickoutCheckingAgent.StopChecking();

                var page = MainFrame.Content as ILogicPage;

                // Already on the login page: cookies and kickout checks are cleared, but the page
                // is neither cleaned up nor reloaded.
                if (page is LoginPage)
                {
                    return;
                }

                CommonLogger.Info("logic page cleanup on logout");
                page?.Cleanup();

                ViewModelLocator.Main.Reset();
                // Empties the journal so the return button can't go back into signed-in pages; the
                // null check ends the loop if an entry can't be removed.
                while (MainFrame.CanGoBack)
                {
                    if (MainFrame.RemoveBackEntry() == null)
                    {
                        break;
                    }
                }
                MainFrame.Source = new Uri("pack://application:,,,/MVVM/View/LoginPage.xaml");
            });
        }

        private void OnDiskSpaceLack()
        {
            // The box is queued through RunInUIThreadAsyncWaitOn on SplashScreenDismissed, which
            // the splash fade sets, so it is not raised while the splash covers the window.
            UIHelper.RunInUIThreadAsyncWaitOn(SplashScreenDismissed, () =>
            {
                TutorMessageBox.Show(Application.Current.GetActiveWindow(), "磁盘空间不足，请删除部分文件",
                    "", "", "", null, null, TutorMessageBoxType.Ok);
            });
        }

        private void SetupMainWindow(bool loginSuccess)
        {
            if (WindowSetupFinished) return;
            Closing += (s, e) =>
            {
                ViewModelLocator.Cleanup();
            };

            // Clearing these gestures stops keyboard shortcuts such as Backspace or F5 from moving
            // the frame back or reloading the page.
            NavigationCommands.BrowseBack.InputGestures.Clear();
            NavigationCommands.Refresh.InputGestures.Clear();

            if (loginSuccess)
            {
                // Tutee and MultiUser accounts open the lesson list from the Live assembly; every
                // other user type gets the home page.
                if (summary.UserType == UserType.Tutee || summary.UserType == UserType.MultiUser)
                {
                    MainFrame.Source = new Uri("pack://application:,,,/Tutor.Student.Live;component/MVVM/View/EpisodelistPage.xaml");
                }
                else
                {
                    MainFrame.Source = new Uri("pack://application:,,,/MVVM/View/HomePage.xaml");
                }
            }
            else
            {
                MainFrame.Source = new Uri("pack://application:,,,/MVVM/View/LoginPage.xaml");
            }
            WindowSetupFinished = true;
        }

        private void OnMinimize(object sender, RoutedEventArgs e)
        {
            // MVVM Light delivers the message synchronously, so listeners react before the window
            // is minimized.
            Messenger.Default.Send(new MinimizeMessage());
            var window = Application.Current.MainWindow;
            if (window != null)
            {
                window.WindowState = WindowState.Minimized;
            }
        }

        private void OnWindow(object sender, RoutedEventArgs e)
        {
            Resize();
        }

        /// <summary>
        /// 窗口还原最大化
        /// </summary>
        private void Resize()
        {
            Maximized = !Maximized;
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            // The Closed handler calls CleanUp again, so on this path every cleanup step runs a
            // second time.
            CleanUp();
            Close();
        }

        private void CleanUp()
        {
            CommonLogger.Info("logic page cleanup on close window");
            // Removes the hook added in OnSourceInitialized, so WndProc stops receiving messages.
            Source?.RemoveHook(WndProc);
            (MainFrame.Content as ILogicPage)?.Cleanup();
            _diskSpaceCheckingAgent?.Cleanup();
            _supportXPCheckAgent?.Cleanup();
            _updateCheckAgent?.Cleanup();
            _summaryAgent?.Cleanup();
        }

        /// <summary>
        /// 点击返回键, 默认后退一步; 当前为教师空间时, 返回到登录页面
        /// </summary>
        private void OnReturnButton(object sender, RoutedEventArgs e)
        {
            var page = MainFrame.Content as ILogicPage;
            var navi = MainFrame.Content as INavigation;
            // The view model decides whether the click means going back, and GoBackSteps on the
            // page says how many pages to step back. Example: GoBackSteps 3 with back stack A, B,
            // C (C newest): the loop removes C and B, leaving GoBackSteps at 1, and GoBack lands
            // on A.
            if (ViewModelLocator.Main.OnReturnButtonClick(sender, e))
            {
                page?.Cleanup();
                for (; navi != null && navi.GoBackSteps > 1 && MainFrame.CanGoBack; navi.GoBackSteps--)
                {
                    MainFrame.NavigationService.RemoveBackEntry();
                }
                ViewModelLocator.Main.Reset();
                if (MainFrame.CanGoBack)
                {
                    MainFrame.NavigationService.GoBack();
                }
            }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var point = e.GetPosition(this);
            // The rectangle starts at the window origin, which matches TitleBar in row 0; only
            // presses inside it drag or resize the window.
            var titleRect = new Rect(new Size(TitleBar.ActualWidth, TitleBar.ActualHeight));
            if (titleRect.Contains(point))
            {
                // Dragging is skipped when maximized, or when the page's OnPageKillFocus returns
                // true; null (not an ILogicPage) or false allows DragMove.
                if (e.ClickCount == 1 && e.ButtonState == MouseButtonState.Pressed && !Maximized)
                {
                    var clearFocus = (MainFrame.Content as ILogicPage)?.OnPageKillFocus();
                    if (clearFocus == null || !clearFocus.Value)
                    {
                        DragMove();
                    }
                }

                // A double-click on the title bar toggles between maximized and normal, the same
                // as the window button.
                if (e.ClickCount == 2)
                {
                    Resize();
                }
            }
        }

        /// <summary>
        /// Runs once the HWND exists, which the hook needs; the update agent must be created before
        /// CheckUpdate calls StartAgent on it.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            Source = PresentationSource.FromVisual(this) as HwndSource;
            Source?.AddHook(WndProc);

            // Runs before the update agent starts, so on pre-Windows 7 systems
            // StopSupportingXPWindow.MayShow is already true when an update result arrives.
            CheckSupportXP();

            _updateCheckAgent = new UpdateCheckAgent
            {
                UpdateCheckFinishHandler = OnUpdateCheckFinished,
            };
            CheckUpdate();
        }

        /// <summary>
        /// Returns zero without setting handled, so WPF still carries out the restore; the hook
        /// only adds an update check to it.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch ((WindowMessage)msg)
            {
                case WindowMessage.WM_SYSCOMMAND:
                    {
                        if ((int)wParam == ScRestore)
                        {
                            ForcedUpdateOnly = true;
                            CheckUpdate();
                        }
                        break;
                    }
            }

            return IntPtr.Zero;
        }

        private void CheckUpdate()
        {
            // No update check while a live or replay page is open, so neither the dialog nor a
            // forced logout interrupts it.
            if (MainFrame.Content is ILiveLogicPage ||
                MainFrame.Content is IReplayLogicPage) return;
            // Throttled to one check per 24 h (86,400,000 ms). Example: 1 h after a check the
            // delta is 3,600,000 and the call returns; after 25 h it runs. A negative delta (the
            // first call, or a clock moved back) never throttles.
            var now = TimeManager.UtcNowMillisecond;
            var deltaTime = now - LastUpdateCheckTimestamp;
            // controlled period
            if (deltaTime > 0 && deltaTime < 24 * 60 * 60 * 1000) return;
            LastUpdateCheckTimestamp = now;

            // Resetting both flags lets this check's result open a new dialog even if an earlier
            // one was dismissed.
            UpdateInfoWindow.Showing = false;
            UpdateInfoWindow.Dismissed = false;
            _updateCheckAgent.StartAgent();
        }

        private void OnUpdateCheckFinished(UpdateCheckInfoItem item)
        {
            CommonLogger.Info("Update check finished : " + ObjectDumper.Dump(item));

            // Settings always reflect the latest result, even when no dialog follows.
            UpdateSettingsViewModel(item);

            if (item.UpdateState == UpdateState.NoUpdate) return;

            // Showing blocks a second dialog while one is open; Dismissed, cleared in CheckUpdate,
            // blocks it until the next check.
            if (UpdateInfoWindow.Showing) return;
            if (UpdateInfoWindow.Dismissed) return;

            var forceUpdate = item.UpdateState == UpdateState.ForceUpdate;
            if (ForcedUpdateOnly && !forceUpdate) return;

            // A forced update also logs the student out, keeping saved credentials.
            if (forceUpdate)
            {
                OnLogout(new LogoutMessage
                {
                    KeepUsernameAndPassword = true
                });
            }

            // While the XP notice may still show, the item is parked in _updateCheckInfoItem
            // instead, so the two dialogs don't open together.
            if (!StopSupportingXPWindow.MayShow)
            {
                UpdateInfoWindow.Showing = true;
                UIHelper.RunInUIThreadAsyncWaitOn(SplashScreenDismissed, () =>
                {
                    var alert = new UpdateInfoWindow(item)
                    {
                        Owner = this
                    };
                    alert.ShowDialog();
                });
            }
            else
            {
                _updateCheckInfoItem = item;
            }
        }

        private void UpdateSettingsViewModel(UpdateCheckInfoItem item)
        {
            // Both AskUpdate and ForceUpdate mark an update as available and show the red dot; Url
            // and Version are copied for every state.
            var moreThanAskUpdate = item.UpdateState == UpdateState.AskUpdate || item.UpdateState == UpdateState.ForceUpdate;
            ViewModelLocator.Settings.UpdateAvailable = moreThanAskUpdate;
            ViewModelLocator.Settings.NeedDisplayRedPoint = moreThanAskUpdate;

            ViewModelLocator.Settings.DownloadUrl = item.Url;
            UpdateInfoHelper.DownloadUrl = item.Url;
            ViewModelLocator.Settings.UpdateVersion = item.Version;
            ViewModelLocator.Settings.ForceUpdate = item.UpdateState == UpdateState.ForceUpdate;
        }

        private void OnWindowDeactivated(object sender, EventArgs e)
        {
            // Drops Topmost when the window loses activation, so a window made topmost doesn't
            // stay above other applications.
            if (Topmost)
            {
                Topmost = false;
            }
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            HitTest();
        }

        private void OnTouchDown(object sender, TouchEventArgs e)
        {
            HitTest();
        }

        /// <summary>
        /// Passes the pointer position from mouse or touch presses to the current page's HitTest;
        /// nothing happens without a main window or when the page is not an ILogicPage.
        /// </summary>
        private void HitTest()
        {
            var win = Application.Current.MainWindow;
            if (win == null) return;
            var page = MainFrame.Content as ILogicPage;
            var mousePos = win.PointToScreen(Mouse.GetPosition(win));
            mousePos = win.PointFromScreen(mousePos);

            page?.HitTest(mousePos);
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            DpiUtils.Init(this);
            // The browser reads the DPI found above; it keeps its own user agent.
            WebPageBrowserBase.InitCef(null);

            // Clears any earlier summary and agent, so a repeated Loaded starts a fresh
            // auto-login.
            summary = null;
            _summaryAgent?.Cleanup();
            _summaryAgent?.Dispose();

            // Without a saved cookie no agent starts, AutoLoginFinished stays false and the splash
            // waits the full timeout before the login page shows.
            if (CookieManager.IsCookieExists())
            {
                _summaryAgent = new StudentSummaryAgent
                {
                    CompleteHandler = OnSummaryComplete,
                    ErrorHandler = OnSummaryError
                };
                _summaryAgent.StartAgent();
            }

            // Fades opacity to 0 over 0.3 s after a 1 s delay. Example: auto-login done at 0.5 s
            // ends the 200 ms poll at about 0.6 s, so the splash is hidden at about 1.9 s; with no
            // cookie it takes about 5.3 s.
            var animation = new System.Windows.Media.Animation.DoubleAnimation(0, TimeSpan.FromSeconds(0.3))
            {
                BeginTime = TimeSpan.FromSeconds(1),
            };
            animation.Completed += (s, ignore) =>
            {
                // Chooses the login page only if auto-login hasn't already set up the window.
                // Setting the event then releases the dialogs queued on SplashScreenDismissed, and
                // hiding the splash fires SplashScreen_OnIsVisibleChanged.
                SetupMainWindow(false);
                SplashScreenDismissed.Set();
                SplashScreen.Visibility = Visibility.Hidden;
            };

            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var loginTimeout = TimeSpan.FromSeconds(4);
            // Polls every 200 ms on a pool thread and stops at auto-login or after 4 s, whichever
            // comes first; the animation is started back on the UI thread.
            Task.Factory.StartNew(() =>
            {
                do
                {
                    Thread.Sleep(200);
                } while (stopwatch.Elapsed <= loginTimeout && !AutoLoginFinished);
                UIHelper.RunInUIThread(() =>
                {
                    SplashScreen.BeginAnimation(OpacityProperty, animation);
                });
            });

            _diskSpaceCheckingAgent?.StartAgent();
            StyleAgent.DownloadLatestStyle();
        }

        /// <summary>
        /// Every login error code is handled the same way: the login page is shown.
        /// </summary>
        private void OnSummaryError(LoginErrorCode loginRet)
        {
            OnAutoLoginError();
        }

        /// <summary>
        /// summary must be set before OnAutoLoginSuccess, because SetupMainWindow later reads its
        /// UserType.
        /// </summary>
        private void OnSummaryComplete(StudentSummaryVo summaryVo)
        {
            summary = summaryVo;
            OnAutoLoginSuccess(summary);
        }

        private void MainWindow_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _summaryAgent?.Cleanup();
            _summaryAgent?.Dispose();

            Messenger.Default.Unregister(this);
            // Closing the event releases its handle; Dispose later disposes the same object.
            SplashScreenDismissed.Close();
            KeynotePreloader.GetInstance().Stop();
        }

        /// <summary>
        /// Stays unsignaled until the splash fade completes; queued dialog callbacks wait on it
        /// before showing.
        /// </summary>
        private ManualResetEvent SplashScreenDismissed { get; set; } = new ManualResetEvent(false);

        public void Dispose()
        {
            SplashScreenDismissed.Dispose();
            SplashScreenDismissed = null;
        }

        private void SplashScreen_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // After a successful auto-login, a kickout check runs as soon as the splash is hidden.
            if (SplashScreen.Visibility == Visibility.Hidden && summary != null)
            {
                KickoutCheckingAgent.Check();
            }
        }

        private void MainWindow_OnClosed(object sender, EventArgs e)
        {
            CleanUp();
        }

        private void MainWindow_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            (MainFrame.Content as IReplayLogicPage)?.ReplayKeyUp(sender, e);
        }

        private void MainWindow_OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            (MainFrame.Content as IReplayLogicPage)?.ReplayKeyDown(sender, e);
        }

        private void MainWindow_OnStateChanged(object sender, EventArgs e)
        {
            // Every window state change is broadcast; minimized also tells listeners the app is in
            // the background.
            Messenger.Default.Send(new PlayWindowStateChangedMessage { State = WindowState });
            // stop play when keynote window minimized
            Messenger.Default.Send(new BackstageMessage { OnBackstage = WindowState == WindowState.Minimized });
        }

        private void MainFrame_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // Forward navigation is cancelled, so the frame moves only by new navigation or by
            // going back.
            if (e.NavigationMode == System.Windows.Navigation.NavigationMode.Forward)
            {
                e.Cancel = true;
            }
            // The user and the episode of the page being opened are set by now.
            Crash.SerializerToFile();
        }

        #region XP powercraft

        /// <summary>
        /// IKnowClickHandler of the XP window: shows any update result parked while the notice
        /// could show, then clears it.
        /// </summary>
        private void OnIKnowClick()
        {
            if (_updateCheckInfoItem != null)
            {
                UpdateInfoWindow.Showing = true;
                UIHelper.RunInUIThreadAsyncWaitOn(SplashScreenDismissed, () =>
                {
                    var alert = new UpdateInfoWindow(_updateCheckInfoItem)
                    {
                        Owner = this
                    };
                    alert.ShowDialog();
                    _updateCheckInfoItem = null;
                });
            }
        }

        /// <summary>
        /// True from Windows 7 (NT 6.1) upward. Example: XP 5.1 and Vista 6.0 give false; 6.1 and
        /// 10.0 give true.
        /// </summary>
        private bool CheckWin7OrHigher()
        {
            var os = Environment.OSVersion;
            var version = os.Version;
            return os.Platform == PlatformID.Win32NT &&
                (version.Major > 6 || (version.Major == 6 && version.Minor >= 1));
        }

        private void CheckSupportXP()
        {
            if (CheckWin7OrHigher())
                return;

            // With MayShow true, OnUpdateCheckFinished parks update results until the notice is
            // handled.
            StopSupportingXPWindow.MayShow = true;
            StopSupportingXPWindow.Showing = false;
            StopSupportingXPWindow.Dismissed = false;

            _supportXPCheckAgent = new SupportXPCheckAgent
            {
                SupportXPCheckHandler = OnSupportXPCheckFinished
            };
            _supportXPCheckAgent.StartAgent();
        }

        /// <summary>
        /// If support hasn't ended, the notice shows only once: the first run stores the flag and
        /// shows it, and later runs find the flag, clear MayShow and show any parked update
        /// instead. If support has ended, the notice is shown every time.
        /// </summary>
        private void OnSupportXPCheckFinished(bool isStopSupportXP)
        {
            CommonLogger.Info("Check stop supporting XP finished.");

            if (!isStopSupportXP)
            {
                var showXPNotification = GetShowXPNotificationFromDB();
                // Compared with true, so any value other than a stored true counts as not yet
                // shown.
                if (showXPNotification == true)
                {
                    StopSupportingXPWindow.MayShow = false;

                    if (_updateCheckInfoItem != null)
                    {
                        UpdateInfoWindow.Showing = true;
                        UIHelper.RunInUIThreadAsyncWaitOn(SplashScreenDismissed, () =>
                        {
                            var alert = new UpdateInfoWindow(_updateCheckInfoItem)
                            {
                                Owner = this
                            };
                            alert.ShowDialog();
                            _updateCheckInfoItem = null;
                        });
                    }
                    return;
                }
                else
                {
                    PutShowXPNotification();
                }
            }

            // Stops a second notice while one is open or already dismissed.
            if (StopSupportingXPWindow.Showing || StopSupportingXPWindow.Dismissed) return;

            StopSupportingXPWindow.Showing = true;
            UIHelper.RunInUIThreadAsyncWaitOn(SplashScreenDismissed, () =>
            {
                var window = new StopSupportingXPWindow(isStopSupportXP)
                {
                    Owner = this,
                    IKnowClickHandler = OnIKnowClick,
                    Topmost = true
                };
                window.ShowDialog();
            });
        }

        private static void PutShowXPNotification()
        {
            // Records in global storage that the notice for still-supported XP has been shown.
            StorageHelper.Global.PutKeyValue("show_xp_notification", true);
        }

        private static bool? GetShowXPNotificationFromDB()
        {
            return StorageHelper.Global.GetValueForKey<bool>("show_xp_notification");
        }

        #endregion
    }
}
