/*
 * Hosts the honour-list view model, starts its request on construction and turns a network error
 * into a retry-or-close prompt. Errors arrive through the messenger as an HttpMessage sent to this
 * control type. Choosing retry requests the list again, and any other answer invokes
 * DismissHandler. The close button unregisters from the messenger before dismissing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Service;
using Tutor.Student.API;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.UI.View;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// Interaction logic for ExamHonorListControl.xaml
    /// </summary>
    public sealed partial class ExamHonorListControl : UserControl, IDisposable
    {
        private ExamHonorListViewModel _context;

        public ExamHonorListControl(int jamId, int lessonId)
        {
            InitializeComponent();

            _context = new ExamHonorListViewModel(jamId, lessonId);
            DataContext = _context;

            _context.RequestHonorList();

            // 接受Http异常的信息
            Messenger.Default.Register<HttpMessage>(this, message => {
                // The dialog is marshalled to the UI thread because the error can be sent from
                // whichever thread the request failed on.
                UIHelper.RunInUIThread(() => {
                    var result = TutorMessageBox.Show(
                        Application.Current.MainWindow, "网络加载失败，请重试", "", "", "",
                        null, null,
                        TutorMessageBoxType.RetryCancel,
                        TutorMessageBoxPriority.Normal);
                    // 重试
                    if (result == MessageBoxResult.OK) {
                        _context.RequestHonorList();
                    }
                    // 取消
                    else {
                        Messenger.Default.Unregister(this);
                        DismissHandler();
                    }
                });
            });
        }

        public Action DismissHandler { get; set; }

        private void OnDismissHonorListButtonClick(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister(this);
            DismissHandler();
        }

        /// <summary>
        /// Cleanup runs before Dispose, and Dispose releases the view model's API, so no retry may
        /// be requested after this call.
        /// </summary>
        public void Dispose()
        {
            Messenger.Default.Unregister(this);
            _context.Cleanup();
            _context.Dispose();
        }
    }
}
