/*
 * Runs the live page of a large class: the constructor builds the view model through
 * LiveViewModelLocator and wires the app-box mixins, the chat popup mixin and mentor chat error
 * handlers. On load the page registers with the default Messenger and then asks the view model to
 * request server content. Incoming proto messages are dispatched by command type to handlers for
 * room info, stages, end of class, H5 dialogs, app-box state and quizzes. The tab handlers keep
 * each chat view model's visibility, unread flag and message buffering in step with the tab that
 * is shown, with separate tab controls for students and for assist or mentor users. Reconnect
 * resets the view model before requesting content again, and CleanupRaw disposes the popup mixin
 * and cleans up the view model.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using ProtoBuf;
using Tutor.Foundation.Chat;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.CommonProto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Logic.Frog;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.URL;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.Student.MVVM.Convert;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Mixin;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.SubViewModel.ChatSubViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Convert;
using Tutor.UI.Control;
using Xceed.Wpf.Toolkit.Core.Utilities;

#endregion

namespace Tutor.Student.MVVM.View
{
    public sealed partial class XiaoLargeForeLivePage : LivePageBase, ILessonLivePage, IToastService, ILoadingService, ICleanupable,
        IPlayPageCommonService, IVideoLoadingService, IAppboxLoadingService, ILoadH5Service,
        IMentorNotificationEventHandler, ICountDownTimerService
    {
        #region 字段&属性

        /// <summary>
        /// 第一次TabControl触发TabControl_OnSelectionChanged事件时, 无论是初次加载触发的还是mentor切tab时触发的都不需要往后台发请求
        /// 如果往后台发请求,会导致后台不断收到到命令.
        /// </summary>
        private bool _firstTabControlnSelectionChanged = true;

        /// <summary>
        /// Hides the base Context with the concrete view model type. It is assigned once in the
        /// constructor, together with DataContext.
        /// </summary>
        public new XiaoLargeForeLivePageViewModel Context { get; set; }

        /// <summary>
        /// Fixed by the constructor. When true, OnPageLoaded removes the previous navigation
        /// journal entry, so going back skips that page.
        /// </summary>
        private readonly bool _shouldRemoveBackEntry;

        /// <summary>
        /// These overrides give the base page the XAML elements it uses for toasts, the loading
        /// overlay, dialogs and volume.
        /// </summary>
        protected override Grid ToastContainer
        {
            get { return CenterTopToastContainer; }
        }

        protected override Grid LoadingContainer
        {
            get { return FullPageContainer; }
        }

        protected override Grid DialogGrid
        {
            get { return DialogContainer; }
        }

        protected override VolumeControl Volume
        {
            get { return VolumeControl; }
        }

        /// <summary>
        /// Read live from the view model's lesson status, so it reflects the value the constructor
        /// may have set.
        /// </summary>
        protected override bool NightMode
        {
            get { return Context.LessonStatus.NightMode; }
        }

        /// <summary>
        /// Created in the constructor and disposed in CleanupRaw. It handles right-clicks on chat
        /// messages and chat scroll requests.
        /// </summary>
        private ChatAreaPopupMixin ChatAreaPopupMixin { get; set; }
        #endregion

        #region ctor

        /// <summary>
        /// The optional arguments default to no pending agenda items, no lesson detail, no night
        /// mode and keeping the back entry.
        /// </summary>
        public XiaoLargeForeLivePage(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams, AgendaItemVo[] pendingAgendaItems = null,
            bool shouldRemoveBackEntry = false, LessonDetailVo lessonDetail = null, bool nightMode = false) :
                base(episode)
        {
            // Context and DataContext are set before InitializeComponent, so bindings created
            // while the XAML loads already see the view model.
            DataContext = Context = LiveViewModelLocator.CreateXiaoLargeForeLivePageViewModel(
                episode, team, teams, lessonDetail, this, this);
            InitializeComponent();

            // Animation is switched off while NightMode is set, so the mask switches at once on
            // entry. It is switched back on for later toggles.
            if (nightMode)
            {
                NightModeMask.NeedAnimation = false;
                Context.LessonStatus.NightMode = true;
                NightModeMask.NeedAnimation = true;
            }

            Team = team;
            Teams = teams;
            LessonDetail = lessonDetail;
            _shouldRemoveBackEntry = shouldRemoveBackEntry;
            PendingAgendaItems = pendingAgendaItems;
            // The app-box mixin shares the view model's web app agent, canvas, lesson status and
            // data model. The page itself serves as its loading, toast, H5 and message box
            // service.
            AppBoxMixin = new AppBoxMixin(Context.PdfContent.WebAppAgent)
            {
                PdfContent = Context.PdfContent,
                Canvas = Context.Canvas,
                LessonStatus = Context.LessonStatus,
                AppBoxContainer = AppBoxContainer,
                LargeDataModel = Context.DataModel,
                LoadingService = this,
                ToastService = this,
                LoadH5Service = this,
                MessageBoxService = this,
                UpdateMentorToolsQuestionStateService = Context.MentorTool
            };
            // The H5 app box uses the same web app agent but gets only its container.
            H5AppBoxMixin = new H5AppBoxMixin(Context.PdfContent.WebAppAgent)
            {
                AppBoxContainer = H5AppBoxContainer
            };
            ChatAreaPopupMixin = new ChatAreaPopupMixin(Context, Resources);

            // Mentor only. Each team chat that is a MentorLargeTeamChatSubViewModel reports
            // member-detail failures as a toast. Other entries in TeamList are skipped.
            if (Context.IsMentor)
            {
                foreach (var chat in Context.MentorChat.TeamList)
                {
                    var mentorTeamChatVm = chat as MentorLargeTeamChatSubViewModel;
                    if (mentorTeamChatVm != null)
                    {
                        mentorTeamChatVm.OnRequestTeamMembersDetailError += OnGetTeamMembersDetailError;
                    }
                }

                // Widens the assist column to 320 for mentors.
                AssistAreaColumn.Width = new GridLength(320);
            }

            // Exactly one of the two tab controls is visible, chosen by whether the user is an
            // assistant or a mentor.
            AssistAndMentorTabControl.Visibility = Context.IsAssistOrMentor ? Visibility.Visible : Visibility.Collapsed;
            StudentTabControl.Visibility = Context.IsAssistOrMentor ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Empty on purpose here; teardown happens in CleanupRaw and OnPageUnloaded.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region event handler

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            OnPageLoadedBase();
            // When initialisation finishes, the callback hides the loading page and shows the
            // bottom bar.
            LiveInitIndicator.Init(this, LoadingState, () =>
            {
                LoadingPage.Visibility = Visibility.Collapsed;
                BottomBarArea.Visibility = Visibility.Visible;
            }, LiveInitPhaseType.Live);
            // Registrations use the page as recipient. They happen before
            // StartRequestServerContent, so proto replies to that request can reach
            // OnProtoMessage.
            Messenger.Default.Register<ProtoMessage>(this, OnProtoMessage);
            Messenger.Default.Register<EngineErrorMessage>(this, OnEngineError);
            Messenger.Default.Register<EngineMessage>(this, OnEngineMessage);
            Messenger.Default.Register<H5DialogMessage>(this, OnDialogMessage);

            Context.StartRequestServerContent();

            if (_shouldRemoveBackEntry)
            {
                // NavigationService may be null, in which case nothing is removed.
                NavigationService?.RemoveBackEntry();
            }

            if (Context.MentorTool != null)
            {
                // Mentors start on the first team in the mentor tool.
                Context.MentorTool.MentorToolSelectedIndex = 0;
            }

            // Both speaking view models call back into this page's Reconnect. Speaking also
            // triggers the speaking card animation.
            Context.XiaoSpeaking.ReconnectAction = Reconnect;
            Context.Speaking.ReconnectAction = Reconnect;
            Context.Speaking.ShowSpeakingCardAction = ShowSpeakingCard;
            LectureSpeakingCard.HideWhenNotShowed(Context.Speaking);
        }

        private void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            OnPageUnloadedBase();
            // Extra unload work runs after the base unload. The separate chat window, if one
            // exists, is closed with the page.
            DoExtraUnloadedWork();
            ChatAreaWindow?.Close();
        }

        /// <summary>
        /// Order matters: the base reconnects first, then the view model drops its state, then
        /// content is requested again as on first load.
        /// </summary>
        protected override void Reconnect()
        {
            base.Reconnect();
            Context.Reset();
            Context.StartRequestServerContent();
        }

        /// <summary>
        /// The base cleanup runs first, then the popup mixin is disposed and the view model is
        /// cleaned up.
        /// </summary>
        protected override void CleanupRaw()
        {
            base.CleanupRaw();
            ChatAreaPopupMixin.Dispose();
            Context.Cleanup();
        }

        #endregion

        #region Proto

        /// <summary>
        /// Each cast assumes the proto type matches its command type. Command types not listed are
        /// ignored.
        /// </summary>
        private void OnProtoMessage(ProtoMessage message)
        {
            IExtensible proto = message.ProtoTuple.Proto;
            switch (message.CommandType)
            {
                case CommandType.LargeStudentEnterResult:
                    OnStudentEnterResult((StudentEnterResultProto)proto);
                    break;
                case CommandType.LargeMentorEnterResult:
                    OnMentorEnterResult((MentorEnterResultProto)proto);
                    break;
                case CommandType.LargeRoomInfo:
                    OnRoomInfo((RoomInfoProto)proto);
                    break;
                case CommandType.LargeActiveStage:
                    OnActiveStage((ActiveStageProto)proto);
                    break;
                case CommandType.LargeUpdateStage:
                    OnUpdateStage((UpdateStageProto)proto);
                    break;
                case CommandType.LargeEndClass:
                    // End of class is handled here only when room info has no stages, that is,
                    // when the stage list is null or empty. When stages exist, the class ends only
                    // when OnActiveStage reaches a POSTCLASS stage.
                    if (!(Context.DataModel.RoomInfo?.StageInfo?.Stage?.Count > 0))
                    {
                        OnEndClass();
                    }
                    break;
                case CommandType.H5Dialog:
                    OnH5Dialog((H5DialogProto)proto);
                    break;
                case CommandType.AppBoxState:
                    OnAppBoxState((AppBoxStateProto)proto);
                    break;
                case CommandType.LargePageState:
                    // The page state wraps an app-box state, which is passed on unwrapped just
                    // like AppBoxState.
                    OnAppBoxState(((PageStateProto)proto).AppBoxState);
                    break;
                case CommandType.LargeSingleQuestionQuizStateProto:
                    OnSingleQuestionQuizState((SingleQuestionQuizStateProto)proto);
                    break;
            }
        }

        private void OnAppBoxState(AppBoxStateProto proto)
        {
            // false marks a live update, unlike the isInit: true call in OnRoomInfo.
            AppBoxMixin.OnAppBoxState(proto, false);
        }

        /// <summary>
        /// After a failed connection, the lesson timer is unregistered, both recordings are
        /// cancelled, the engine is destroyed, and the chat window and ring are cleared.
        /// </summary>
        protected override void OnEngineConnectFailed()
        {
            Context.LessonStatus.UnRegClassElapsedTimer();
            Context.XiaoSpeaking.CancelRecord();
            Context.Speaking.CancelRecord();
            Context.DestroyEngine();
            ChatAreaWindow?.Close();
            Ring.Hide(RingContainer);
        }

        protected override void OverrideOnBellPlayEnded()
        {
            // The ring is hidden on the UI thread through UIHelper.
            UIHelper.RunInUIThread(() => Ring.Hide(RingContainer));
        }

        /// <summary>
        /// 聊天框失去焦点
        /// </summary>
        private void ClearChatMessageTextBoxFocus()
        {
            // Finds the first ChatAreaControl under AssistArea. If there is none, nothing happens.
            var chatAreaControl = VisualTreeHelperEx.FindDescendantByType<ChatAreaControl>(AssistArea);
            chatAreaControl?.ClearChatMessageTextBoxFocus();
        }

        private void OnActiveStage(ActiveStageProto proto)
        {
            var dataModel = Context.DataModel;
            // Stage lookups need the stage info in the data model. Without it the message is
            // ignored.
            if (dataModel.RoomInfo?.StageInfo == null)
            {
                return;
            }

            // ElementAt throws if StageIndex is outside the stage list. If stage 3 is POSTCLASS,
            // activating index 3 ends the class.
            var stageProto = dataModel.RoomInfo.StageInfo.Stage.ElementAt(proto.StageIndex);
            if (stageProto.Type == StageProto.StageType.POSTCLASS)
            {
                OnEndClass();
            }
        }

        private void OnUpdateStage(UpdateStageProto proto)
        {
            var dataModel = Context.DataModel;
            if (dataModel.RoomInfo?.StageInfo == null)
            {
                return;
            }
            // The ring uses the start time of the data model's current stage, not a value from the
            // proto. It is shown and played only when proto.Ring is set.
            var startTime = dataModel.RoomInfo.StageInfo.Stage.ElementAt(dataModel.RoomInfo.StageInfo.CurrentStageIndex).StartTime;
            if (proto.Ring)
            {
                Ring.Show(RingContainer, startTime);
                PlayRing();
            }
        }

        private void OnH5Dialog(H5DialogProto proto)
        {
            // With no team, 0 is passed as the team id.
            var url = UrlFactory.FormatH5DialogUrl(proto.UrlPath, Episode.Id, Team?.TeamId ?? 0, proto.ExtraParams);
            ShowH5Dialog(url);
        }

        private void OnRoomInfo(RoomInfoProto proto)
        {
            // Only a null proto is rejected. The app-box state below comes from
            // Context.DataModel.RoomInfo, not from the proto.
            if (proto == null)
            {
                return;
            }

            AppBoxMixin.OnAppBoxState(Context.DataModel.RoomInfo.PageState?.AppBoxState, isInit: true);
        }

        private void OnMentorEnterResult(MentorEnterResultProto proto)
        {
            // Mentor and student enter results both pass their room info to OnRoomInfo.
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnStudentEnterResult(StudentEnterResultProto proto)
        {
            OnRoomInfo(proto.RoomInfo);
        }

        private void OnSingleQuestionQuizState(SingleQuestionQuizStateProto proto)
        {
            if (proto == null)
            {
                return;
            }

            // End and ShowRank both remove focus from the chat box. Other statuses do nothing.
            switch (proto.Status)
            {
                case QuizStatus.End:
                    ClearChatMessageTextBoxFocus();
                    break;
                case QuizStatus.ShowRank:
                    ClearChatMessageTextBoxFocus();
                    break;
            }
        }
        #endregion

        #region mentor statistics tool

        /// <summary>
        /// The notification's TeamId must be a key in TeamIdMentorToolIndexMap, because the
        /// dictionary indexer throws otherwise.
        /// </summary>
        public void MentorNotificationOnClick(LargeMentorNotification notification)
        {
            // 要跳转到某个小班
            var teamIndex = Context.MentorTool.TeamIdMentorToolIndexMap[notification.TeamId];
            Context.MentorTool.MentorToolSelectedIndex = teamIndex;

            // 要跳转到某个同学
            var student = Context.MentorTool.MentorToolList[teamIndex].StudentStates
                .FirstOrDefault(x => x.UserId == notification.UserId);
            if (student != null)
            {
                student.IsJumpedFromNotification = true;
            }

            // The notification is removed, the mentor tool is hidden through its command with
            // true, and the toggle button is checked to match.
            Context.MentorTool.MentorToolNotifier.DisplayNotifications.Remove(notification);
            Context.MentorTool.HideMentorToolCommand.Execute(true);
            HideMentorToolButton.IsChecked = true;

            // 等待底部浮层动画显示完成后
            UIHelper.RunInUIThreadDelay(
                TimeSpan.FromSeconds(0.2),
                () =>
                {
                    // 通知更改MentorToolIndex后, MentorToolControl还没绑定好, 需要在之后通知修改
                    Messenger.Default.Send(new LargeMentorNotificationScrollMessage
                    {
                        TeamId = notification.TeamId,
                        UserId = notification.UserId
                    });
                });
        }

        /// <summary>
        /// Closing a notification only removes it from the displayed list.
        /// </summary>
        public void MentorNotificationOnClose(LargeMentorNotification notification)
        {
            Context.MentorTool.MentorToolNotifier.DisplayNotifications.Remove(notification);
        }
        #endregion

        #region Assist
        /// <summary>
        /// The newly selected chat is marked read, resumed and made visible. The sender must be a
        /// TabControl.
        /// </summary>
        private void SelectorOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChatSubViewModelBase currentChatItem = (sender as TabControl).SelectedItem as ChatSubViewModelBase;
            if (currentChatItem != null)
            {
                currentChatItem.HasNewMessage = false;
                currentChatItem.ResumeIfNeeded();
                currentChatItem.IsVisible = true;
            }

            // mentor切换小班标签页到组聊天时，清除所有小班的had new message图标
            if (currentChatItem?.IsMentorTeamsChat == true)
            {
                // Every mentor team chat is cleared of its unread flag and told the teams tab is
                // selected.
                foreach (var chat in Context.MentorChat.TeamList)
                {
                    var mentorTeamChatVm = chat as MentorLargeTeamChatSubViewModel;
                    if (mentorTeamChatVm != null)
                    {
                        mentorTeamChatVm.HasNewMessage = false;
                        mentorTeamChatVm.IsMentorTeamsTabSelected = true;
                    }
                }
            }

            // The first removed item is the chat being left. When nothing was removed, the method
            // returns early, which also leaves _firstTabControlnSelectionChanged unchanged.
            var list = e.RemovedItems;

            if (list == null || list.Count == 0)
            {
                return;
            }

            var item = list[0] as ChatSubViewModelBase;
            if (item != null)
            {
                // While the chat area window is open, the chat being left stays visible and keeps
                // collecting messages.
                if (Context.MentorChat?.IsChatAreaWindowOpened != true)
                {
                    item.Messages.CanAddToCollection = false;
                    item.IsVisible = false;
                }
            }

            // Leaving the mentor teams chat clears the selected-tab flag on each team chat.
            if (item?.IsMentorTeamsChat == true)
            {
                foreach (var chat in Context.MentorChat.TeamList)
                {
                    var mentorTeamChatVm = chat as MentorLargeTeamChatSubViewModel;
                    if (mentorTeamChatVm != null)
                    {
                        mentorTeamChatVm.IsMentorTeamsTabSelected = false;
                    }
                }
            }

            // Selecting the ban tab is reported to the view model only from the second handled
            // change onward.
            if (!_firstTabControlnSelectionChanged && BanTabItem != null && BanTabItem.IsSelected)
            {
                var vm = DataContext as LargeLivePageViewModelBase;
                if (vm != null)
                {
                    vm.IsBanTabItemSelected = true;
                }
            }

            if (_firstTabControlnSelectionChanged)
            {
                _firstTabControlnSelectionChanged = false;
            }
        }

        /// <summary>
        /// Marking this handled stops WPF from shifting the window when a touch scroll reaches its
        /// end.
        /// </summary>
        private void OnBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }

        private void OnChatMessageItemRightButtonUp(Grid sender)
        {
            ChatAreaPopupMixin.ChatMessageItemClick(sender);
        }

        /// <summary>
        /// Sets bindings in code once the tab control loads. The ban tab width comes from the tab
        /// control's width and the control itself, through TabHeaderSizeConverter.
        /// </summary>
        private void TabControlLoaded(object sender, RoutedEventArgs e)
        {
            var tab = sender as TabControl;
            var widthBind = new MultiBinding()
            {
                Converter = new TabHeaderSizeConverter()
            };

            var bind1 = new Binding("ActualWidth")
            {
                Source = tab,
            };
            // A binding with no path yields the tab control itself, so the converter can inspect
            // it.
            var bind2 = new Binding()
            {
                Source = tab,
            };
            widthBind.Bindings.Add(bind1);
            widthBind.Bindings.Add(bind2);
            widthBind.NotifyOnSourceUpdated = true;

            BanTabItem.SetBinding(FrameworkElement.WidthProperty, widthBind);

            // Shows the banned count with a 人 suffix. The source is null when BanInfo is absent.
            var bannedCountBind = new Binding("Count")
            {
                Source = Context.BanInfo?.BanInfos,
                StringFormat = "{0}人",
                NotifyOnSourceUpdated = true
            };

            BanHeaderStudentCountTextBlock.SetBinding(TextBlock.TextProperty, bannedCountBind);
            var mentorCountBind = new Binding("Count")
            {
                Source = Context.MentorTool?.Teams,
                Converter = new TabItemHeaderUserCountVisibilityConverter(),
                NotifyOnSourceUpdated = true
            };

            // TabItem.VisibilityProperty is the inherited UIElement property, so this sets the
            // text block's own visibility from the mentor tool's team count.
            BanHeaderStudentCountTextBlock.SetBinding(TabItem.VisibilityProperty, mentorCountBind);
        }

        private void StudentTabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles up from inner selectors, so only events whose source is a
            // TabControl are handled, and they are marked handled.
            var sourceTabControl = e.Source as TabControl;
            if (sourceTabControl != null)
            {
                if (StudentTabControl.SelectedIndex == 0)
                {
                    // 切换到班聊
                    Context.Chat.HasNewMessage = false;
                    // Ranks are reset when the user returns to chat, and refreshing starts when
                    // the rank tab opens.
                    Context.AssistRank?.ResetRanks();
                    Context.Chat.ResumeIfNeeded();
                    Context.Chat.IsVisible = true;
                }
                else if (StudentTabControl.SelectedIndex == 1)
                {
                    // 切换到排行榜
                    FrogHelper.AddFrogItem(FrogEnv.Click("rankingList"));
                    if (Context.Chat.MessageMoreThanOnePage)
                    {
                        // 当前班聊数量大于一页，隐藏未读消息的时候清除缓存消息
                        Context.Chat.Messages.CanAddToCollection = false;
                    }
                    Context.Chat.IsVisible = false;
                    Context.AssistRank?.StartRefresh();
                }

                e.Handled = true;
            }
        }

        private void RankListView_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            var listView = sender as ListView;
            // After each binding update, the rank list scrolls to its first item. An empty list is
            // left alone.
            if (listView?.Items.Count > 0)
            {
                listView.ScrollIntoView(listView.Items[0]);
            }
        }

        private bool ChatAreaControl_OnScrollMessage(ChatSubViewModelBase arg)
        {
            // Returns whatever the popup mixin decides for the scroll request.
            return ChatAreaPopupMixin.OnScrollMessage(arg);
        }
        #endregion

        #region Keynote

        private void ExitButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes the hosting window. Outside a window, GetWindow returns null and nothing
            // happens.
            Window.GetWindow(this)?.Close();
        }

        /// <summary>
        /// Null until first opened. A new window is created on each open.
        /// </summary>
        private ChatAreaWindow ChatAreaWindow { get; set; }

        private void SwitchChatAreaButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The button toggles: an open window is closed, and its Closed handler restores the
            // inline chat state.
            if (ChatAreaWindow?.IsLoaded == true)
            {
                ChatAreaWindow.Close();
                return;
            }

            ChatAreaWindow = new ChatAreaWindow(Context);

            // On close, each mentor chat is hidden and stops collecting messages, the button is
            // unchecked, the flag is cleared, and the first tab is selected.
            ChatAreaWindow.Closed += (o, args) =>
            {
                foreach (var vm in Context.MentorChat.MentorChatVms)
                {
                    vm.ShowLastItemIfNeeded(false);
                    vm.IsVisible = false;
                    vm.Messages.CanAddToCollection = false;
                }

                SwitchChatAreaButton.IsChecked = false;
                Context.MentorChat.IsChatAreaWindowOpened = false;
                AssistAndMentorTabControl.SelectedIndex = 0;
                Context.MentorChat.MentorTeamsChat.ShowLastItemIfNeeded(false);
            };

            // Every mentor chat's messages are cleared before the window is shown, so it starts
            // from empty collections.
            foreach (var item in Context.MentorChat.MentorChatVms)
            {
                item.Messages.Clear();
            }

            ChatAreaWindow.Show();

            // If a team is selected in the teams chat, its label is hidden and the draft message
            // is cleared.
            if (Context.MentorChat.MentorTeamsChat.SelectedTeam != null)
            {
                Context.MentorChat.MentorTeamsChat.HideTeamLabel();
                Context.MentorChat.MentorTeamsChat.ChatMessage = null;
            }

            // SelectorOnSelectionChanged reads this flag to keep chats visible while the window is
            // open.
            Context.MentorChat.IsChatAreaWindowOpened = true;
        }

        private void AppboxControl_OnRetryButonCLick()
        {
            // Retrying downloads the web app again through the app-box mixin.
            AppBoxMixin.DownloadWebApp();
        }

        private void H5AppboxControl_OnClose()
        {
            // Closing the H5 box tries to destroy it through its mixin.
            H5AppBoxMixin.TryDestroyAppBox();
        }

        private void ShowSpeakingCard()
        {
            // Runs on the UI thread and animates only when the card is hidden, so repeated calls
            // do not replay the animation.
            UIHelper.RunInUIThread(() =>
            {
                if (LectureSpeakingCard.IsSpeakingCardHidden)
                {
                    LectureSpeakingCard.ShowSpeakingCardAnimation();
                }
            });
        }

        private void OnGetTeamMembersDetailError(TeamVo team)
        {
            // Builds the toast text from the failed team's name.
            ShowToast(String.Format("获取{0}小班学生姓名列表失败，请稍后重新进教室", team.Name), true);
        }
        #endregion
        #region ICountDownTimerService
        /// <summary>
        /// Both explicit interface overloads forward to CountDownService: one takes a start
        /// position and a duration, the other a UTC start in milliseconds and a duration in
        /// milliseconds.
        /// </summary>
        void ICountDownTimerService.SetCountDownTimer(double initialPos, TimeSpan duration)
        {
            CountDownService.SetCountDownTimer(initialPos, duration);
        }

        void ICountDownTimerService.SetCountDownTimer(long utcMillisecondStartTime, int durationInMilliseconds)
        {
            CountDownService.SetCountDownTimer(utcMillisecondStartTime, durationInMilliseconds);
        }
        #endregion
    }
}
