/*
 * Runs the student client's main window: on load it tries an auto-login from a saved cookie while
 * a splash screen covers the window, then fades the splash and sends MainFrame to the lesson list,
 * home or login page. Agents report back through handler delegates set when they are created, and
 * their results are moved onto the UI thread. SplashScreenDismissed is the shared gate that holds
 * queued update and disk-space dialogs until the splash is gone. Update checks start at source
 * initialization and on window restore, are throttled by LastUpdateCheckTimestamp, and a forced
 * update logs the student out while keeping saved credentials.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Service;
using Tutor.Foundation.ThreadManager;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.Agent;
using Tutor.Logic.Crash;
using Tutor.Logic.Message;
using Tutor.Logic.Pdf;
using Tutor.Logic.Update;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using Tutor.UI.View;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

// ReSharper disable once CheckNamespace
namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public sealed partial class MainWindow : Window, IMainWindow, IDisposable
    {
        /// <summary>
        /// Starts at long.MaxValue so the first delta in CheckUpdate is negative and the first
        /// check is never throttled.
        /// </summary>
        private long LastUpdateCheckTimestamp
        {
            get;
            set;
        } = long.MaxValue;

        /// <summary>
        /// Null until OnSummaryComplete stores a successful auto-login; SetupMainWindow(true) reads
        /// its UserType, and the splash visibility handler uses it to tell whether a kickout check
        /// is needed.
        /// </summary>
        private StudentSummaryVo summary;
        private StudentSummaryAgent _summaryAgent;
        private readonly DiskSpaceCheckingAgent _diskSpaceCheckingAgent;
        /// <summary>
        /// Stays unsignaled until the splash fade completes; dialog callbacks queued with
        /// RunInUIThreadAsyncWaitOn wait on it so none opens under the splash.
        /// </summary>
        private ManualResetEvent SplashScreenDismissed
        {
            get;
            set;
        } = new ManualResetEvent(false);

        /// <summary>
        /// Set in OnSourceInitialized once the HWND exists; CleanUp uses it to remove the WndProc
        /// hook.
        /// </summary>
        private HwndSource Source
        {
            get;
            set;
        }
        private UpdateCheckAgent _updateCheckAgent;
        /// <summary>
        /// Set on the first restore system command; from then on OnUpdateCheckFinished acts only on
        /// forced updates, and nothing in this class clears it.
        /// </summary>
        private bool ForcedUpdateOnly
        {
            get;
            set;
        }
        /// <summary>
        /// Written on the UI thread after either auto-login outcome; the splash task polls it to
        /// stop waiting before the 4-second timeout.
        /// </summary>
        private bool AutoLoginFinished
        {
            get;
            set;
        }
        /// <summary>
        /// Makes SetupMainWindow act only once, so whichever of auto-login or the splash fade calls
        /// it first picks the start page.
        /// </summary>
        private bool WindowSetupFinished
        {
            get;
            set;
        }
        /// <summary>
        /// Reads the real window state; the setter also marks WindowButton checked when normal and
        /// unchecked when maximized.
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

        public MainWindow()
        {
            InitializeComponent();
            // When the primary screen is smaller than the designed window size, the window starts
            // maximized and the resize button is hidden; Hidden keeps its layout space, unlike
            // Collapsed.
            if (SystemParameters.PrimaryScreenHeight < Height || SystemParameters.FullPrimaryScreenWidth < Width)
            {
                Maximized = true;
                WindowButton.Visibility = Visibility.Hidden;
            }

            ViewModelLocator.CreateSettingsViewModel();
            ViewModelLocator.Settings.Version = VersionHelper.GetExecutionVersion();

            Messenger.Default.Register<LogoutMessage>(this, OnLogout);

            // Code that resolves IMainViewModel from the container gets ViewModelLocator.Main
            // through this factory.
            SimpleIoc.Default.Register<IMainViewModel>(() => ViewModelLocator.Main);

            _diskSpaceCheckingAgent = new DiskSpaceCheckingAgent
            {
                DiskSpaceLackHandler = OnDiskSpaceLack
            };
        }

        /// <summary>
        /// Can be reached off the UI thread through the summary agent's handler, so only the flag
        /// and page setup are marshalled; the user info service is registered before that setup is
        /// queued.
        /// </summary>
        private void OnAutoLoginSuccess(StudentSummaryVo user)
        {
            var id = user.Id;
            Crash.CrashReportInfo.UserId = id;
            LiveViewModelLocator.Register<IUserInfoService>(new UserInfoService(user));
            UIHelper.RunInUIThread(() =>
            {
                // Set before SetupMainWindow so the splash poller stops; if the splash has already
                // faded, SetupMainWindow has run with false and this call does nothing.
                AutoLoginFinished = true;
                SetupMainWindow(true);
            });

            KickoutCheckingAgent.StartChecking();

            ViewModelLocator.Main.IsLoggedIn = true;

            KeynotePreloader.GetInstance().Start();
        }

        private void OnAutoLoginError()
        {
            UIHelper.RunInUIThread(() =>
            {
                AutoLoginFinished = true;
                SetupMainWindow(false);
            });
        }

        /// <summary>
        /// The preloader is stopped on a background pool thread, while the rest runs on the UI
        /// thread.
        /// </summary>
        private void OnLogout(BaseMessage message)
        {
            SmartThreadPoolManager.BackgroundWorkItemGroup.QueueWorkItem(KeynotePreloader.GetInstance().Stop);
            UIHelper.RunInUIThread(() =>
            {
                // A repeated logout message returns here before touching credentials, cookies or
                // navigation.
                if (!ViewModelLocator.Main.IsLoggedIn)
                    return;
                ViewModelLocator.Main.IsLoggedIn = false;
                var logoutMessage = (LogoutMessage)message;
                Logger.CommonLogger.Info("Logout");
                SimpleIoc.Default.Unregister<IUserInfoService>();
                // Forced-update logouts pass KeepUsernameAndPassword true, so the saved user name
                // and password survive them.
                if (!logoutMessage.KeepUsernameAndPassword)
                {
                    Properties.Settings.Default.UserName = string.Empty;
                    Properties.Settings.Default.UserPassword = string.Empty;
                }

                Foundation.HTTP.CookieManager.ClearCookie();
                KickoutCheckingAgent.StopChecking();

                var logicPage = MainFrame.Content as ILogicPage;

                // Already on the login page: cookies and kickout checks are cleared, but the page
                // is neither cleaned up nor reloaded.
                if (logicPage is LoginPage)
                    return;
                Logger.CommonLogger.Info("logic page cleanup on logout");
                logicPage?.Cleanup();
                ViewModelLocator.Main.Reset();
                // Empties the journal so the return button can't go back into signed-in pages; the
                // null check ends the loop if an entry can't be removed.
                while (MainFrame.CanGoBack)
                {
                    var removedEntry = MainFrame.RemoveBackEntry();
                    if (removedEntry == null)
                        break;
                }
                MainFrame.Source = new Uri("pack://application:,,,/MVVM/View/LoginPage.xaml");
            });
        }

        private void OnDiskSpaceLack()
        {
            // The box is queued on SplashScreenDismissed, so a low-disk report that arrives during
            // the splash waits for the fade.
            UIHelper.RunInUIThreadAsyncWaitOn(SplashScreenDismissed, () =>
            {
                TutorMessageBox.Show(Application.Current.GetActiveWindow(), "磁盘空间不足，请删除部分文件");
            });
        }

        private void SetupMainWindow(bool loginSuccess)
        {
            // The WindowSetupFinished guard also keeps the Closing handler below from being added
            // more than once.
            if (WindowSetupFinished)
                return;

            Closing += (s, e) =>
            {
                ViewModelLocator.Cleanup();
            };

            // Clearing these gestures stops keyboard shortcuts such as Backspace or F5 from moving
            // the frame back or reloading the page.
            NavigationCommands.BrowseBack.InputGestures.Clear();
            NavigationCommands.Refresh.InputGestures.Clear(); //remove F5

            if (loginSuccess)
            {
                // VIPStudent and ClassStudent accounts open the lesson list from the Live
                // assembly; every other user type gets the home page.
                if (summary.UserType == UserType.VIPStudent || summary.UserType == UserType.ClassStudent)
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
            var mainWindow = Application.Current.MainWindow;
            if (mainWindow != null)
                mainWindow.WindowState = WindowState.Minimized;
        }

        private void OnWindow(object sender, RoutedEventArgs e)
        {
            Resize();
        }

        private void Resize()
        {
            Maximized = !Maximized;
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            CleanUp();
            Close();
        }

        private void CleanUp()
        {
            Logger.CommonLogger.Info("logic page cleanup on close window");
            // Removes the hook added in OnSourceInitialized, so WndProc stops receiving messages.
            Source?.RemoveHook(WndProc);
            (MainFrame.Content as ILogicPage)?.Cleanup();
            _diskSpaceCheckingAgent?.Cleanup();
        }

        private void OnReturnButton(object sender, RoutedEventArgs e)
        {
            var logicPage = MainFrame.Content as ILogicPage;
            var navigationPage = MainFrame.Content as INavigation;
            var mainViewModel = ViewModelLocator.Main;
            // The view model decides whether the click means going back. Example: GoBackSteps 3
            // with back stack A, B, C (C newest): the loop removes C and B, leaving GoBackSteps at
            // 1, and GoBack lands on A.
            if (mainViewModel.OnReturnButtonClick(sender, e))
            {
                logicPage?.Cleanup();
                while (navigationPage != null && navigationPage.GoBackSteps > 1 && MainFrame.CanGoBack)
                {
                    navigationPage.GoBackSteps--;
                    MainFrame.NavigationService.RemoveBackEntry();
                }
                mainViewModel.Reset();
                if (MainFrame.CanGoBack)
                {
                    MainFrame.NavigationService.GoBack();
                }
            }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {         
            var p = e.GetPosition(this);
            // The rectangle starts at the window origin, so only presses inside the title bar's
            // area from the top-left corner drag or resize the window.
            var titleBarRect = new Rect(new Size(TitleBar.ActualWidth, TitleBar.ActualHeight));
            if (!titleBarRect.Contains(p))
                return;
            if (e.ClickCount == 1 && e.ButtonState == MouseButtonState.Pressed && !Maximized)
            {
                // Dragging is skipped when the page's OnPageKillFocus returns true; null (content
                // not an ILogicPage) or false allows DragMove.
                var canDragMove = (MainFrame.Content as ILogicPage)?.OnPageKillFocus();
                if (canDragMove == null || !canDragMove.Value)
                {
                    DragMove();
                }
            }
            // A double-click on the title bar toggles maximized and normal, the same as the window
            // button.
            if (e.ClickCount == 2)
            {
                Resize();
            }
        }

        /// <summary>
        /// Runs once the HWND exists, which AddHook needs; the update agent must be created before
        /// CheckUpdate calls StartAgent on it.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            Source = PresentationSource.FromVisual(this) as HwndSource;
            Source?.AddHook(WndProc);

            _updateCheckAgent = new UpdateCheckAgent()
            {
                UpdateCheckFinishHandler = OnUpdateCheckFinished
            };

            CheckUpdate();
        }

        /// <summary>
        /// Returns zero without setting handled, so WPF still carries out the system command; the
        /// hook only adds an update check to it.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            var windowMessage = (WindowMessage)msg;

            // 0xF120 is the Win32 restore command carried in wParam of WM_SYSCOMMAND.
            if (windowMessage == WindowMessage.SYSCOMMAND && (int)wParam == 0xF120)
            {
                ForcedUpdateOnly = true;
                CheckUpdate();
            }

            return IntPtr.Zero;
        }

        private void CheckUpdate()
        {
            // No update check while a live or replay page is open, so neither the dialog nor a
            // forced logout interrupts it.
            if (MainFrame.Content is ILiveLogicPage || MainFrame.Content is IReplayLogicPage)
                return;
            var interval = TimeManager.UtcNowMillisecond - LastUpdateCheckTimestamp;
            // A positive delta below the span from 1.Days() returns early; a negative delta, from
            // the first call or a clock moved back, never throttles.
            if (interval > 0 && interval < 1.Days().TotalMilliseconds)
                return;
            LastUpdateCheckTimestamp = TimeManager.UtcNowMillisecond;
            // Resetting both flags lets this check's result open a new dialog even if an earlier
            // one was dismissed.
            UpdateInfoWindow.Showing = false;
            UpdateInfoWindow.Dismissed = false;
            _updateCheckAgent.StartAgent();
        }

        private void OnUpdateCheckFinished(UpdateCheckInfoItem item)
        {
            Logger.CommonLogger.Info($"Update check finished : {ObjectDumper.Dump(item)}");
            // Settings always reflect the latest result, even when no dialog follows.
            UpdateSettingsViewModel(item);
            if (item.UpdateState == UpdateState.NoUpdate)
                return;

            // Showing blocks a second dialog while one is open; Dismissed blocks it until
            // CheckUpdate clears it on the next check.
            if (UpdateInfoWindow.Showing || UpdateInfoWindow.Dismissed)
                return;

            var forceUpdate = item.UpdateState == UpdateState.ForceUpdate;
            if (ForcedUpdateOnly && !forceUpdate)
                return;

            if (forceUpdate)
            {
                OnLogout(new LogoutMessage { KeepUsernameAndPassword = true });
            }

            UpdateInfoWindow.Showing = true;
            UIHelper.RunInUIThreadAsyncWaitOn(SplashScreenDismissed, () =>
            {
                Window infoWindow = new UpdateInfoWindow(item)
                {
                    Owner = this
                };
                infoWindow.ShowDialog();
            });
        }

        private void UpdateSettingsViewModel(UpdateCheckInfoItem item)
        {
            // Both Update and ForceUpdate mark an update as available and show the red dot; Url
            // and Version are copied for every state.
            var updateAvailable = item.UpdateState == UpdateState.ForceUpdate || item.UpdateState == UpdateState.Update;
            ViewModelLocator.Settings.UpdateAvailable = updateAvailable;
            ViewModelLocator.Settings.NeedDisplayRedPoint = updateAvailable;
            ViewModelLocator.Settings.DownloadUrl = item.Url;
            ViewModelLocator.Settings.UpdateVersion = item.Version;
            ViewModelLocator.Settings.ForceUpdate = item.UpdateState == UpdateState.ForceUpdate;
        }

        private void OnWindowDeactivated(object sender, EventArgs e)
        {         
            // Drops Topmost on deactivation, so a window made topmost doesn't stay above other
            // applications.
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
        /// Forwards the pointer position from mouse or touch presses to the current page's HitTest;
        /// nothing happens without a main window or when the page is not an ILogicPage.
        /// </summary>
        private void HitTest()
        {
            var mainWindow = Application.Current.MainWindow;
            if (mainWindow == null)
                return;

            var logicPage = MainFrame.Content as ILogicPage;
            var position = mainWindow.PointToScreen(Mouse.GetPosition(mainWindow));
            position = mainWindow.PointFromScreen(position);
            
            if (logicPage == null)
                return;

            logicPage.HitTest(position);
        }

        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            DpiUtils.Init(this);

            // Clears any earlier summary and agent, so a repeated Loaded starts a fresh
            // auto-login.
            summary = null;
            _summaryAgent?.Cleanup();
            // Without a saved cookie no agent starts, AutoLoginFinished stays false and the splash
            // waits the full timeout before the login page shows.
            if (Foundation.HTTP.CookieManager.IsCookieExists())
            {
                _summaryAgent = new StudentSummaryAgent
                {
                    CompleteHandler = OnSummaryComplete,
                    ErrorHandler = OnSummaryError
                };
                _summaryAgent.StartAgent();
            }

            // Fades opacity to 0 over 0.3 s after a 1 s delay. Example: auto-login done at 0.5 s
            // ends the 200 ms poll near 0.6 s, so the splash goes at about 1.9 s; with no cookie,
            // about 5.3 to 5.5 s.
            var animation = new DoubleAnimation(0, TimeSpan.FromSeconds(0.3))
            {
                BeginTime = TimeSpan.FromSeconds(1)
            };
            animation.Completed += (s, ignore) =>
            {
                // Picks the login page only if auto-login hasn't set up the window; setting the
                // event then releases queued dialogs, and collapsing the splash fires
                // SplashScreen_OnIsVisibleChanged.
                SetupMainWindow(false);
                SplashScreenDismissed.Set();
                SplashScreen.Visibility = Visibility.Collapsed;
            };
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var loginTimeout = TimeSpan.FromSeconds(4);
            // Polls on a pool thread until auto-login finishes or 4 s pass, then starts the
            // animation back on the UI thread.
            Task.Factory.StartNew(() =>
            {
                do
                {
                    System.Threading.Thread.Sleep(200);
                } while (stopwatch.Elapsed <= loginTimeout && !AutoLoginFinished);

                UIHelper.RunInUIThread(() =>
                {
                    SplashScreen.BeginAnimation(OpacityProperty, animation);
                });
            });
            _diskSpaceCheckingAgent?.StartAgent();
            StyleAgent.DownloadLatestStyle();
        }

        private void OnSummaryError(LoginErrorCode obj)
        {
            // Every login error code is handled the same way: the login page is shown.
            OnAutoLoginError();
        }

        private void OnSummaryComplete(StudentSummaryVo summaryVo)
        {
            // summary must be set before OnAutoLoginSuccess, because SetupMainWindow later reads
            // its UserType.
            summary = summaryVo;
            OnAutoLoginSuccess(summary);
        }

        private void MainWindow_OnUnloaded(object sender, RoutedEventArgs e)
        {
            _summaryAgent?.Cleanup();
            Messenger.Default.Unregister(this);
            // Closing the event releases its handle; Dispose later disposes the same object.
            SplashScreenDismissed.Close();
            KeynotePreloader.GetInstance().Stop();
        }

        public void Dispose()
        {
            SplashScreenDismissed.Dispose();
            SplashScreenDismissed = null;
        }

        private void SplashScreen_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // After a successful auto-login, a kickout check runs as soon as the splash stops
            // being visible.
            if (SplashScreen.Visibility != Visibility.Visible && summary != null)
            {
                KickoutCheckingAgent.Check();
            }
        }

        private void MainWindow_OnClosed(object sender, EventArgs e)
        {
            CleanUp();
        }

        /// <summary>
        /// Key events reach the page only when it is an IReplayLogicPage; other pages get nothing
        /// here.
        /// </summary>
        private void MainWindow_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            (MainFrame.Content as IReplayLogicPage)?.ReplayKeyUp(sender, e);
        }

        private void MainWindow_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            (MainFrame.Content as IReplayLogicPage)?.ReplayKeyDown(sender, e);
        }

        private void MainWindow_OnStateChanged(object sender, EventArgs e)
        {
            // Every state change is broadcast; minimized also tells listeners the app is in the
            // background.
            Messenger.Default.Send(new PlayWindowStateChangedMessage { State = WindowState });
            Messenger.Default.Send(new BackstageMessage{ OnBackstage = WindowState == WindowState.Minimized });
        }

        private void MainFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Forward navigation is cancelled, so the frame moves only by new navigation or by
            // going back.
            if (e.NavigationMode == NavigationMode.Forward)
                e.Cancel = true;
        }
    } 
} 
