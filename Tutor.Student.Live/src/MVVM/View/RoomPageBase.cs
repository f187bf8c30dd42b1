/*
 * Base page of the live and replay rooms: the episode and the signed-in user, the error center
 * and what its verdict leads to (carry on, reconnect, go back), the stack of loading notices in
 * the page's loading container, toasts and message boxes, the app box helpers, and the
 * enter / leave work every room page does (keep the display awake, pause courseware preloading,
 * room events, kick-out, About from the page's menu, cleanup once).
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util.Extension;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Message;
using Tutor.Logic.Pdf;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.Const;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using Tutor.UI.View;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// Subclasses call OnPageLoadedBase and OnPageUnloadedBase from their own Loaded and Unloaded
    /// handlers and supply the containers through the virtual properties.
    /// </summary>
    public class RoomPageBase : Page, IToastService, ILoadingService, IMessageBoxService, IVideoLoadingService,
        IAppboxLoadingService, ICleanupable
    {
        // The order of the notices; a reconnecting room hides the others.
        private const int PageLoadingPriority = 0;
        /// <summary>
        /// Together with the audio notice (3) and the room notice (4), these give the stacking
        /// order. If the video and app box notices are both present, the video one is shown, and
        /// removing it brings the app box notice back.
        /// </summary>
        private const int AppBoxLoadingPriority = 1;
        private const int VideoLoadingPriority = 2;

        /// <summary>
        /// Each notice has its own token object. The loading stack compares tokens by reference, so
        /// showing one notice twice replaces it rather than stacking it.
        /// </summary>
        private readonly object _pageLoadingToken = new object();
        private readonly object _appBoxLoadingToken = new object();
        private readonly object _videoLoadingToken = new object();

        /// <summary>
        /// Ensures CleanupRaw runs only once.
        /// </summary>
        private bool _isCleanedUp;
        private StudentFrog.FrogBase _frogEnv;

        protected EpisodeDetailVo Episode { get; }

        protected IUserInfoService UserInfoService { get; }

        protected ErrorCenter ErrorCenter { get; set; }

        protected LoadingStack LoadingStack { get; }

        /// <summary>
        /// These are exposed so subclasses can show and remove their own room and audio notices.
        /// </summary>
        protected object RoomLoadingToken { get; } = new object();

        protected int RoomLoadingPriority => 4;

        protected object AudioLoadingToken { get; } = new object();

        protected int AudioLoadingPriority => 3;

        protected AppBoxMixin AppBoxMixin { get; set; }

        protected H5AppBoxMixin H5AppBoxMixin { get; set; }

        // Toasts
        protected virtual Grid ToastContainer { get; set; }

        // Loading notices
        protected virtual Grid LoadingContainer { get; set; }

        protected virtual VolumeControl Volume { get; set; }

        /// <summary>
        /// The usage-log page of this room, read once the room's services are registered.
        /// </summary>
        protected StudentFrog.FrogBase FrogEnv
        {
            // Built on first read and cached for the life of the page.
            get { return _frogEnv ?? (_frogEnv = LiveFrogHelper.CurrentFrogEnv(Episode)); }
        }

        public RoomPageBase()
        {
        }

        public RoomPageBase(EpisodeDetailVo episode)
        {
            Episode = episode;
            UserInfoService = SimpleIoc.Default.GetInstance<IUserInfoService>();
            // A getter is passed because this constructor runs before the subclass's
            // InitializeComponent, when LoadingContainer is still null. While it is null, the
            // stack keeps its notices but draws nothing.
            LoadingStack = new LoadingStack(() => LoadingContainer);
        }

        protected void OnPageLoadedBase()
        {
            // Courseware preloading is paused while in the room and resumed after cleanup on
            // leaving.
            KeynotePreloader.GetInstance().Pause();
            CommonLogger.Info(string.Format("{0} Entering Room: {1}", GetType().Name, Episode.Id));
            RealTimeLogger.LogEvent(FrogEnv.Event("enterRoom"));
            FrogEnv.Duration("duration").Start();
            // Keeps the display and power on while in the room; OnPageUnloadedBase turns this off
            // again.
            Kernel32Api.EnableConstantDisplayAndPower(true);

            Messenger.Default.Register<ApiErrorMessage>(this, OnApiError);
            Messenger.Default.Register<KickoutMessage>(this, OnKickout);
            // Every room page names its menu MenuList.
            ((MenuControl)FindName("MenuList")).ClickAboutUs += OnAboutUs;
        }

        protected void OnPageUnloadedBase()
        {
            ((MenuControl)FindName("MenuList")).ClickAboutUs -= OnAboutUs;
            // Undoes the loaded steps, then cleans up, and only after that lets the courseware
            // preloading resume.
            Kernel32Api.EnableConstantDisplayAndPower(false);
            CommonLogger.Info(string.Format("{0} Exiting Room: {1}", GetType().Name, Episode.Id));
            TutorMessageBox.Hide(this.GetContainerWindow());
            Cleanup();
            KeynotePreloader.GetInstance().Resume();
        }

        internal static void OnAboutUs(object sender, RoutedEventArgs e)
        {
            ViewModelLocator.Main.NeedDisplayRedPoint = false;
            var aboutWindow = new AboutWindow { Owner = Application.Current.MainWindow };
            aboutWindow.SetUpdateAvailable(ViewModelLocator.Main.GetUpdateAvailable());
            // ShowDialog blocks, so the About window receives version updates only while it is
            // open.
            Foundation.Update.UpdateInfoHelper.VersionUpdate += aboutWindow.VersionChanged;
            aboutWindow.ShowDialog();
            Foundation.Update.UpdateInfoHelper.VersionUpdate -= aboutWindow.VersionChanged;
        }

        private void OnApiError(ApiErrorMessage message)
        {
            // API errors can arrive on any thread, so the error center is consulted on the UI
            // thread.
            UIHelper.RunInUIThread(() => HandleErrorNeedToDo(ErrorCenter.OnApiError(message)));
        }

        private void OnKickout(KickoutMessage message)
        {
            // The room is torn down before the logout message is sent.
            Cleanup();
            KickoutCheckingAgent.SendLogoutMessage();
        }

        protected void HandleErrorNeedToDo(ErrorNeedTodo todo)
        {
            // The verdict is acted on on the UI thread. Ignore, and any value not listed here,
            // does nothing.
            UIHelper.RunInUIThread(_todo =>
            {
                switch (_todo)
                {
                    case ErrorNeedTodo.Goback:
                        NavigateBack();
                        break;
                    case ErrorNeedTodo.ReConnect:
                        Reconnect();
                        break;
                    case ErrorNeedTodo.Ignore:
                        break;
                }
            }, todo);
        }

        /// <summary>
        /// Subclasses restart their room after calling this.
        /// </summary>
        protected virtual void Reconnect()
        {
            // A page built with the parameterless constructor may have no error center, hence the
            // null check.
            if (ErrorCenter != null)
            {
                ErrorCenter.EngineConnected = false;
            }
        }

        protected void NavigateBack()
        {
            CommonLogger.Info("logic page cleanup on navigate back");
            // Cleanup runs before going back. GoBack is skipped when the page has no navigation
            // service.
            Cleanup();

            UIHelper.RunInUIThread(() =>
            {
                NavigationService?.GoBack();
            });
        }

        /// <summary>
        /// Runs CleanupRaw once, however often the page is left.
        /// </summary>
        public void Cleanup()
        {
            if (_isCleanedUp)
            {
                return;
            }

            // The flag is set before CleanupRaw, so a Cleanup call made during the cleanup itself
            // returns at once.
            _isCleanedUp = true;
            CleanupRaw();
        }

        protected virtual void CleanupRaw()
        {
            // Removes every messenger registration of this page, including the ones subclasses
            // made.
            Messenger.Default.Unregister(this);
            H5AppBoxMixin?.TryDestroyAppBox();
            UIHelper.RunInUIThread(() => LoadingStack?.Clear());
            LiveViewModelLocator.Reset();
        }

        #region IToastService

        public void ShowToast(string content, bool autoHide = true)
        {
            UIHelper.RunInUIThread(() => TutorToastMessage.Show(ToastContainer, content, autoHide));
        }

        public void HideToast()
        {
            UIHelper.RunInUIThread(() => TutorToastMessage.Hide(ToastContainer));
        }

        #endregion

        #region ILoadingService / IVideoLoadingService / IAppboxLoadingService

        public void ShowLoading()
        {
            // The loading calls are marshalled to the UI thread because the stack draws into the
            // page's container.
            UIHelper.RunInUIThread(() =>
                LoadingStack.AddLoading(TutorLoadingStyle.Tutor, "加载中...", _pageLoadingToken, PageLoadingPriority));
        }

        public void HideLoading()
        {
            UIHelper.RunInUIThread(() => LoadingStack.RemoveLoading(_pageLoadingToken));
        }

        public void ShowVideoLoading()
        {
            UIHelper.RunInUIThread(() =>
                LoadingStack.AddLoading(TutorLoadingStyle.Tutor, "视频加载中...", _videoLoadingToken, VideoLoadingPriority));
        }

        public void HideVideoLoading()
        {
            UIHelper.RunInUIThread(() => LoadingStack.RemoveLoading(_videoLoadingToken));
        }

        public void ShowAppboxLoading()
        {
            UIHelper.RunInUIThread(() =>
                LoadingStack.AddLoading(TutorLoadingStyle.Tutor, "课件加载中...", _appBoxLoadingToken, AppBoxLoadingPriority));
        }

        public void HideAppBoxLoading()
        {
            UIHelper.RunInUIThread(() => LoadingStack.RemoveLoading(_appBoxLoadingToken));
        }

        #endregion

        #region IMessageBoxService

        public MessageBoxResult ShowMessageBox(string content, string title = "", string leftBtnContent = "",
            string rightBtnContent = "", Action leftBtnAction = null, Action rightBtnAction = null,
            TutorMessageBoxType type = TutorMessageBoxType.Ok, TutorMessageBoxPriority priority = TutorMessageBoxPriority.Normal)
        {
            // Runs synchronously on the UI dispatcher, so a caller on any thread gets the chosen
            // button back.
            return (MessageBoxResult)DispatcherHelper.UIDispatcher.Invoke(new Func<MessageBoxResult>(() =>
                TutorMessageBox.Show(this.GetContainerWindow(), content, title, leftBtnContent, rightBtnContent,
                    leftBtnAction, rightBtnAction, type, priority)));
        }

        #endregion
    }
}
