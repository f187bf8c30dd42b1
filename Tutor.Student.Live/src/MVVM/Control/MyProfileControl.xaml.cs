/*
 * A profile panel that creates its own MyProfileViewModel and also serves as that view model's
 * ILoadingService. The panel asks the view model to refresh when it loads and when the network
 * error hint's refresh button fires. The logout button only broadcasts a LogoutMessage through the
 * MVVM Light messenger.
 */
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Service;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.UI.Control;


namespace Tutor.Student.MVVM.Control
{
    public partial class MyProfileControl : ILoadingService
    {
        private MyProfileViewModel Context { get; }

        public MyProfileControl()
        {
            InitializeComponent();
            // Passing this to the view model lets it show and hide the loading overlay on this
            // control's LayoutRoot.
            DataContext = Context = new MyProfileViewModel(this);
        }

        private void LogoutButton_OnClick(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Send(new LogoutMessage());
        }

        private void MyProfileControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            Context.Refresh();
        }

        private void NetworkErrorHintControl_OnRefresh(NetworkErrorHintControl obj)
        {
            Context.Refresh();
        }

        /// <summary>
        /// Both loading calls go through UIHelper.RunInUIThread because the view model calls them
        /// from API callbacks.
        /// </summary>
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
