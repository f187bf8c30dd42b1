/*
 * Lets a student enter a pincode and then opens the live or replay page for the episode it names.
 * Pressing Return shows a "verifying" toast and runs the view model's check command. The result
 * comes back through the default Messenger. A NavigationMessage makes GotoPage read the stored
 * episode JSON and hand it to Navigate, which picks a page by status and category and gates live
 * entry by start time. A UnitErrorMessage, sent by the view model or raised locally by Navigate,
 * goes to OnUnitError, which re-enables input and shows a localized toast. OnPageLoaded and
 * OnPageUnloaded must stay paired, because each registration made on load is removed on unload.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Tutor.Logic.View;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Logic.Message;
using Tutor.UI.View;
using Tutor.Student.MVVM.ViewModel;
using Tutor.UI.Control;
using static Tutor.Foundation.Util.Logger;
using Tutor.Foundation.Util;
using Tutor.Student.MVVM.Interface;
using Tutor.Logic.Crash;
using Tutor.Logic.Frog;
using Tutor.Foundation.json;
using EpisodeCategory = Tutor.Foundation.Json.EpisodeCategory;
using EpisodeStatus = Tutor.Foundation.Json.EpisodeStatus;
using System.Net;

namespace Tutor.Student.MVVM.View
{
    public partial class PincodePage : Page, IRedPointDisplayable
    {
        /// <summary>
        /// 直播课最大提前进入教室时间：10分钟
        /// </summary>
        private static readonly int LessonMaxAheadTime = 10 * 60 * 1000;
        /// <summary>
        /// 方法最大提前进入教室时间：30分钟
        /// </summary>
        private static readonly int TutorialMaxAheadTime = 30 * 60 * 1000;

        /// <summary>
        /// Created once in the constructor and also set as the DataContext, so XAML bindings and
        /// this code-behind work on the same view model instance.
        /// </summary>
        private PincodePageViewModel Context { get; set; }

        public PincodePage()
        {
            InitializeComponent();
            Context = new PincodePageViewModel();
            this.DataContext = Context;
        }

        /// <summary>
        /// Runs on every load, including when the user navigates back to this page, so it resets
        /// the page state and re-adds the handlers that OnPageUnloaded removed.
        /// </summary>
        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // The check command disables the root while a pincode is being resolved, so a page
            // shown again must start enabled.
            Context.IsRootEnabled = true;

            MenuList.ClickAboutUs += PageToAboutWindow;

            //注册消息
            Messenger.Default.Register<UnitErrorMessage>(this, OnUnitError);
            // The page itself is the recipient, which is what lets OnPageUnloaded unregister
            // exactly these two handlers.
            Messenger.Default.Register<NavigationMessage>(this, GotoPage);

            //初始化界面
            PincodeTextBox.Clear();
            PincodeTextBox.Focus();

            // The shared main view model reflects whether the navigation host can go back from
            // this page.
            ViewModelLocator.Main.CanGoback = this.NavigationService.CanGoBack;
            //初始化window标题
            ViewModelLocator.Main.EpisodeTitle = string.Empty;
            //初始化直播间在线人数
            ViewModelLocator.Main.UserCount = 0;
            //隐藏loading界面
            TutorLoading.Hide((Application.Current.MainWindow as IMainWindow).GetTopContainer());

            // The page's red point starts from the main view model's flag.
            // SetShouldDisplayRedPoint and PageToAboutWindow change it later.
            Context.NeedDisplayRedPoint = ViewModelLocator.Main.NeedDisplayRedPoint;
        }

        private void ShowEpisodeList(object sender, RoutedEventArgs e)
        {
        }

        #region IRedPointDisplayable
        /// <summary>
        /// Only the page's own view model is updated here. ViewModelLocator.Main keeps its value.
        /// </summary>
        public void SetShouldDisplayRedPoint(bool shouldDisplay)
        {
            Context.NeedDisplayRedPoint = shouldDisplay;
        }
        #endregion

        /// <summary>
        /// Undoes OnPageLoaded so a page that is off screen no longer reacts to messages or menu
        /// clicks, and the next load does not add the handlers a second time.
        /// </summary>
        private void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            MenuList.ClickAboutUs -= PageToAboutWindow;

            Messenger.Default.Unregister<UnitErrorMessage>(this, OnUnitError);
            Messenger.Default.Unregister<NavigationMessage>(this, GotoPage);

            Context.Cleanup();
        }

        /// <summary>
        /// 页面跳转
        /// </summary>
        /// <param name="message"></param>
        private void GotoPage(NavigationMessage message)
        {
            // The message content is not read. The episode comes from the JSON stored under the
            // PincodeReceipt key, and navigation happens only when the ref flag comes back true.
            bool shouldacceptmsg = false;
            string desStr = InterStorage.Get<string>(Tutor.Student.Logic.Unit.PincodeUnit.PincodeReceipt, ref shouldacceptmsg);

            if (shouldacceptmsg)
            {
                EpisodeDetailVO episode = JsonHelper.StringToObject<EpisodeDetailVO>(desStr);
                Navigate(episode);
            }
        }

        private void Navigate(EpisodeDetailVO episode)
        {

            // The ids are set before navigating, so crash reports and Frog events raised by the
            // next page carry this user and episode. Frog takes the user id as a string.
            int uid = episode.Ticket.User.Id;
            int eid = episode.Id;
            //set user id and episode id when start episode
            Tutor.Logic.Crash.Crash.CrashReportInfo.UserId = uid;
            Tutor.Logic.Crash.Crash.CrashReportInfo.EpisodeId = eid;
            Tutor.Logic.Frog.FrogHelper.UserId = uid.ToString();
            Tutor.Logic.Frog.FrogHelper.EpisodeId = eid;

            //record uid and eid
            // RealTimeLogger reads the user and episode from the registered services.
            //Tutor.Logic.RealTimeLog.RealTimeLogger.UserId = uid.ToString();
            //Tutor.Logic.RealTimeLog.RealTimeLogger.EpisodeId = eid;

            if (episode.Status == EpisodeStatus.Live)
            {
                //如果是直播，检查能否进入房间
                if (CheckOnTime(episode) == false)
                {
                    //不能进入
                    OnUnitError(new UnitErrorMessage() { ErrorCode = TutorErrorCode.PincodeTooAhead, Data = episode.Category });
                    // The category travels in Data so OnUnitError can choose the lesson or the
                    // tutorial wording.
                    return;
                }
                // The three KE categories open the lesson page, and PUTONG and ONE_ON_ONE open the
                // tutorial page. Any other category leaves the page as it is, with no navigation
                // and no toast.
                switch (episode.Category)
                {
                    case EpisodeCategory.TUTOR_TUTORIAL_KE:
                    case EpisodeCategory.TUTOR_TUTORIAL_GROUP_KE:
                    case EpisodeCategory.TUTOR_TUTORIAL_FOLLOW_KE:
                        {
                            // With no navigation host the null-conditional call does nothing.
                            NavigationService?.Navigate(new LessonLivePage(episode));
                            break;
                        }
                    case EpisodeCategory.TUTOR_TUTORIAL_PUTONG:
                    case EpisodeCategory.TUTOR_TUTORIAL_ONE_ON_ONE:
                        {
                            // The tutorial pages take the newer episode type, read from the same JSON.
                            NavigationService?.Navigate(new TutorialLivePage(episode.ObjectToString().StringToObject<Tutor.Foundation.Json.EpisodeDetailVo>()));
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            else if (episode.Status == EpisodeStatus.Completed)
            {
                // A completed episode without replay info cannot be played back yet, so the user
                // gets a toast instead of a page.
                if (episode.ReplayInfo == null)
                {
                    OnUnitError(new UnitErrorMessage() { ErrorCode = TutorErrorCode.ReplayNotReady });
                }
                else
                {
                    switch (episode.Category)
                    {
                        case EpisodeCategory.TUTOR_TUTORIAL_KE:
                        case EpisodeCategory.TUTOR_TUTORIAL_GROUP_KE:
                        case EpisodeCategory.TUTOR_TUTORIAL_FOLLOW_KE:
                            {
                                NavigationService?.Navigate(new LessonReplayPage(episode));
                                break;
                            }
                        case EpisodeCategory.TUTOR_TUTORIAL_PUTONG:
                        case EpisodeCategory.TUTOR_TUTORIAL_ONE_ON_ONE:
                            {
                                // The tutorial pages take the newer episode type, read from the same JSON.
                                NavigationService?.Navigate(new TutorialReplayPage(episode.ObjectToString().StringToObject<Tutor.Foundation.Json.EpisodeDetailVo>()));
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }

        }

        /// <summary>
        /// 是否可以在当前时间进入房间
        /// </summary>
        /// <param name="episode"></param>
        /// <returns></returns>
        private bool CheckOnTime(EpisodeDetailVO episode)
        {
            // The back-door setting skips the time gate entirely.
            if (BackDoorConfig.CanEnterRoom)
            {
                return true;
            }

            //最大提前时间
            int maxAheadTime = 0;
            // Categories not listed keep a limit of 0, so they can only be entered once the start
            // time has passed.
            switch (episode.Category)
            {
                case EpisodeCategory.TUTOR_TUTORIAL_KE:
                case EpisodeCategory.TUTOR_TUTORIAL_GROUP_KE:
                case EpisodeCategory.TUTOR_TUTORIAL_FOLLOW_KE:
                    {
                        maxAheadTime = LessonMaxAheadTime;
                        break;
                    }
                case EpisodeCategory.TUTOR_TUTORIAL_PUTONG:
                case EpisodeCategory.TUTOR_TUTORIAL_ONE_ON_ONE:
                    {
                        maxAheadTime = TutorialMaxAheadTime;
                        break;
                    }
            }

            // t is how many milliseconds remain until the start. For example, with a 10:00 start
            // at 9:52, t = 480000. That is within the lesson limit of 600000, so entry is allowed.
            // At 9:45, t = 900000, which blocks a lesson but is still within the tutorial limit of
            // 1800000.
            long t = episode.StartTime - TimeManager.GetCurrentTimeMillisecond();
            if (t < 0)
            {
                // A negative t means the episode has already started, so entry is always allowed.
                return true;
            }

            // The comparison is strict, so arriving exactly at the limit is still allowed.
            if (t > maxAheadTime)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handles errors both from the Messenger and from direct calls in Navigate. Each known
        /// code marks the message Handled, so a message seen twice shows only one toast.
        /// </summary>
        private void OnUnitError(UnitErrorMessage message)
        {
            if (message.Handled == true)
            {
                return;
            }

            // Input is re-enabled and refocused for every unhandled message, including unknown
            // codes, because the check command left the root disabled.
            Context.IsRootEnabled = true;
            PincodeTextBox.Focus();

            IMainWindow main = Application.Current.MainWindow as IMainWindow;

            ResourceHelper resHelper = ResourceHelper.FromResourceDictionary(Resources, "PincodePageString");

            //移除网络错误提示条
            TutorToastMessage.Hide(ToastContainer);

            switch (message.ErrorCode)
            {
                case TutorErrorCode.PincodeFailed:
                    {
                        message.Handled = true;

                        TutorLoading.Hide(main.GetTopContainer());

                        //显示提示条
                        TutorToastMessage.Show(
                            ToastContainer,
                            resHelper.GetResource("PincodeError").ToString(),
                            ToastMessageId.AnonymousMessage,
                            true
                            );
                        break;
                    }
                case TutorErrorCode.InvalidPincode:
                    {
                        message.Handled = true;

                        TutorLoading.Hide(main.GetTopContainer());
                        
                        // A 404 means the pincode resolved to nothing. Any other status is shown
                        // as a network problem.
                        if (message.StatusCode == HttpStatusCode.NotFound)
                        {
                            //pincode无效
                            TutorToastMessage.Show(
                            ToastContainer,
                            resHelper.GetResource("PincodeError").ToString(),
                            ToastMessageId.AnonymousMessage,
                            true
                            );
                        }
                        else
                        {
                            TutorToastMessage.Show(
                           ToastContainer,
                           resHelper.GetResource("NetworkError").ToString(),
                           ToastMessageId.AnonymousMessage,
                           true
                           );
                        }
                        break;
                    }
                case TutorErrorCode.PincodeTooAhead:
                    {
                        message.Handled = true;

                        TutorLoading.Hide(main.GetTopContainer());

                        // Data holds the category that Navigate put there. Categories outside the
                        // two groups get no toast, although loading is still hidden.
                        switch ((EpisodeCategory)message.Data)
                        {
                            case EpisodeCategory.TUTOR_TUTORIAL_KE:
                            case EpisodeCategory.TUTOR_TUTORIAL_GROUP_KE:
                            case EpisodeCategory.TUTOR_TUTORIAL_FOLLOW_KE:
                                {
                                    //提前时间不够，提示
                                    TutorToastMessage.Show(
                                        ToastContainer,
                                        resHelper.GetResource("LessonAheadTimeError").ToString(),
                                        ToastMessageId.AnonymousMessage,
                                        true
                                        );
                                    break;
                                }
                            case EpisodeCategory.TUTOR_TUTORIAL_PUTONG:
                            case EpisodeCategory.TUTOR_TUTORIAL_ONE_ON_ONE:
                                {
                                    //提前时间不够，提示
                                    TutorToastMessage.Show(
                                        ToastContainer,
                                        resHelper.GetResource("TutorialAheadTimeError").ToString(),
                                        ToastMessageId.AnonymousMessage,
                                        true
                                        );
                                    break;
                                }
                        }
                        break;
                    }
                case TutorErrorCode.ReplayNotReady:
                    {
                        message.Handled = true;

                        TutorLoading.Hide(main.GetTopContainer());

                        TutorToastMessage.Show(
                                        ToastContainer,
                                        resHelper.GetResource("ReplayNotReady").ToString(),
                                        ToastMessageId.AnonymousMessage,
                                        true
                                        );
                        break;
                    }
                // Unknown codes are left unhandled, so other recipients can still act on them.
                default:
                    {
                        break;
                    }
            }
        }

        private void OnPincodeKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return starts a check. The "verifying" toast is replaced when OnUnitError hides
            // the toast container, and it is not replaced when the check succeeds and the page
            // navigates away.
            if(e.Key == Key.Return)
            {
                TutorToastMessage.Show(
                    ToastContainer,
                    "正在验证...",
                    ToastMessageId.AnonymousMessage,
                    true
                    );
                // Context.Pincode is kept in sync by OnPincodeTextBoxTextChanged, so this passes
                // exactly what is in the box.
                Context.CheckPincodeCommand.Execute(Context.Pincode);
            }
        }

        private void PageToAboutWindow(object sender, RoutedEventArgs e)
        {
            // Opening About clears the red point both globally and on this page.
            ViewModelLocator.Main.NeedDisplayRedPoint = false;
            Context.NeedDisplayRedPoint = false;
            AboutWindow aw = new AboutWindow();
            aw.SetUpdateAvailable(ViewModelLocator.Main.GetUpdateAvailable());
            // hook up to version update event
            Foundation.Update.UpdateInfoHelper.VersionUpdate += aw.VersionChanged ;
            aw.Owner = Application.Current.MainWindow;
            aw.ShowDialog();
            Foundation.Update.UpdateInfoHelper.VersionUpdate -= aw.VersionChanged;
        }

        private void OnPincodeTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            var box = sender as Xceed.Wpf.Toolkit.WatermarkTextBox;
            // The button is enabled only when there is text. The length and digit checks happen
            // later, in the view model.
            PincodeImageButton.IsEnabled = box.Text.Length > 0;
            Context.Pincode = box.Text;
        }
    }

    /// <summary>
    /// A one-way converter for the online-user label. For example, 25 becomes "[当前25人在线]" and 0
    /// becomes null, so nothing is shown.
    /// </summary>
    public class EpisodeStudentCountConverter : IMultiValueConverter
    {
        object IMultiValueConverter.Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string displayText = string.Empty;
            try
            {
                // The first value is parsed through its string form. Any exception, such as one
                // from a non-numeric value, is logged, and the result stays the empty string.
                int userCount = int.Parse(values[0].ToString());
                displayText = userCount == 0 ? null: $"[当前{userCount}人在线]";
            }
            catch(Exception e)
            {
                CommonLogger.Warn(Tutor.Foundation.Util.Logger.Formatter4, nameof(EpisodeStudentCountConverter),e.Message, e.StackTrace, e.InnerException?.Message);
            }

            return displayText;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way, so converting back is not supported.
            throw new NotSupportedException();
        }
    }
}
