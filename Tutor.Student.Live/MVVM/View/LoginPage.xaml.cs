/*
 * The sign-in page: phone with a password or an SMS code, through LoginViewModel. A successful
 * sign-in keeps the name and password in Settings, then reads the student's summary and, as
 * MainWindow does after an automatic sign-in, registers the user and opens the episode list
 * (one-to-one and multi-user students) or the home page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.Crash;
using Tutor.Logic.Message;
using Tutor.Logic.Pdf;
using Tutor.Logic.Storage;
using Tutor.Logic.View;
using Tutor.Logic.ViewModel;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Student.Properties;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.View
{
    public partial class LoginPage : Page, ILogicPage, ILoadingService
    {
        /// <summary>
        /// Created once in the constructor as the DataContext. The password box and login-way
        /// handlers write into it.
        /// </summary>
        private LoginViewModel Context { get; }

        private StudentSummaryAgent _summaryAgent;

        public LoginPage()
        {
            InitializeComponent();
            // The saved user name is filled in at creation. A login error shows the text for its
            // code, and the throttle value is ignored.
            DataContext = Context = new LoginViewModel(this)
            {
                UserName = Settings.Default.UserName,
                LoginErrorHandler = (code, throttle) => OnLoginError(code),
                CheckInputHandler = (phone, password, verification) =>
                {
                    // Only an empty verification code raises an error here. The phone and password
                    // flags are not acted on.
                    if (verification == false) ShowError("VerificationIsEmpty");
                },
                LoginSuccessHandler = OnLoginSuccess
            };
            // Assigning the box's password raises its PasswordChanged event. Through
            // OnPasswordChanged, this hands the saved password to the view model.
            PasswordBox.Password = Settings.Default.UserPassword;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            Context.UserPassword = PasswordBox.Password;
        }

        private void OnPasswordWayChecked(object sender, RoutedEventArgs e)
        {
            // Raised inside InitializeComponent, before Context exists; the view model starts with
            // the password way.
            if (Context == null) return;
            // Each radio button switches the view model between password and SMS-code sign-in.
            Context.LoginWay = LoginWays.Password;
        }

        private void OnVerificationWayChecked(object sender, RoutedEventArgs e)
        {
            Context.LoginWay = LoginWays.Verification;
        }

        private void OnLoginError(LoginErrorCode code)
        {
            ShowError(code.ToString());
        }

        /// <summary>
        /// The texts are in LoginPageString.xaml, under the names of the error codes.
        /// </summary>
        private void ShowError(string key)
        {
            // A key with no resource gives null, which leaves the error text empty.
            UIHelper.RunInUIThread(() => ErrorText.Text = TryFindResource(key) as string);
        }

        private void OnLoginSuccess(UserAccountVo account)
        {
            // The credentials are saved before the summary request, so they are kept even if that
            // request fails.
            Settings.Default.UserName = Context.UserName;
            Settings.Default.UserPassword = Context.UserPassword;
            Settings.Default.Save();
            ShowLoading();
            _summaryAgent = new StudentSummaryAgent
            {
                CompleteHandler = OnSummaryComplete,
                ErrorHandler = code =>
                {
                    HideLoading();
                    OnLoginError(code);
                }
            };
            _summaryAgent.StartAgent();
        }

        private void OnSummaryComplete(StudentSummaryVo user)
        {
            Crash.CrashReportInfo.UserId = user.Id;
            StorageHelper.LastLoginUserId = user.Id;
            // The user must be registered before navigating, because the episode list's
            // constructor reads IUserInfoService.
            LiveViewModelLocator.Register<IUserInfoService>(new UserInfoService(user));
            UIHelper.RunInUIThread(() =>
            {
                HideLoading();
                // Tutee and MultiUser students go to the episode list. Every other user type goes
                // to the home page.
                NavigationService?.Navigate(new Uri(user.UserType == UserType.Tutee || user.UserType == UserType.MultiUser
                    ? "pack://application:,,,/Tutor.Student.Live;component/MVVM/View/EpisodelistPage.xaml"
                    : "pack://application:,,,/MVVM/View/HomePage.xaml"));
            });
            // Kick-out checking, the logged-in flag and keynote preloading start only after a
            // summary has arrived.
            KickoutCheckingAgent.StartChecking();
            ViewModelLocator.Main.IsLoggedIn = true;
            KeynotePreloader.GetInstance().Start();
        }

        private void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            Cleanup();
        }

        public void Cleanup()
        {
            // The summary agent exists only after a successful sign-in.
            _summaryAgent?.Cleanup();
            Context.Cleanup();
        }

        public bool OnPageKillFocus()
        {
            return false;
        }

        public bool HitTest(Point pt)
        {
            return false;
        }

        public void ShowLoading()
        {
            UIHelper.RunInUIThread(() => TutorLoading.Show(LayoutRoot, TutorLoadingStyle.Foreground));
        }

        public void HideLoading()
        {
            UIHelper.RunInUIThread(() => TutorLoading.Hide(LayoutRoot));
        }
    }
}
