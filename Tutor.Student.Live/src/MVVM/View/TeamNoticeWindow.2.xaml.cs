/*
 * Shows a team notice as a window whose content comes entirely from data binding. The constructor
 * builds a TeamNoticeViewModel from the teacher name, time and content and assigns it as
 * DataContext before InitializeComponent, so the XAML bindings resolve against it as they are
 * created. The view model holds the three strings as change-notifying properties; the close
 * handler just closes the window.
 */
using System.Windows;
using System.Windows.Controls;
using Tutor.UI.Dialog;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Flow;
using Tutor.Transaction;
using Tutor.Foundation.DataModel;
using Tutor.Foundation.Service;
using Tutor.Foundation.ApiService;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Logic.ApiService.OperationExecutor;
using Tutor.Logic.ApiService;
using Tutor.UI.Control;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Tutor.UI.Animations;
using System.Windows.Shell;
using Tutor.Student.Replay;
using Tutor.Logic.View;
using Tutor.Logic.BaseBiz;
using Tutor.Logic.Replay;
using Tutor.Logic.Replay.BackgroundExecutor;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Student.MVVM.Mixin;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// TeamNoticeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TeamNoticeWindow : Window
    {
        public TeamNoticeWindow(string teacherName, string time, string content)
        {
            // A fixed suffix and a trailing space are appended to the name before display; a null
            // teacherName still yields the suffix, because string concatenation treats null as
            // empty.
            DataContext = new TeamNoticeViewModel(teacherName+"老师 ", time, content);
            InitializeComponent();
        }

        private void OnCloseButton(object sender, RoutedEventArgs e)
        {
            Close();

        }

    }

    public class TeamNoticeViewModel : ViewModelBase
    {
        private string _teamNoticeTeacher;
        public string TeamNoticeTeacher
        {
            get { return _teamNoticeTeacher; }
            // MvvmLight's Set stores the value and raises PropertyChanged only when the new value
            // differs from the old one.
            set { Set(() => TeamNoticeTeacher, ref _teamNoticeTeacher, value); }
        }

        private string _teamNoticeTime;
        public string TeamNoticeTime
        {
            get { return _teamNoticeTime; }
            set { Set(() => TeamNoticeTime, ref _teamNoticeTime, value); }
        }

        private string _teamNoticeContent;
        public string TeamNoticeContent
        {
            get { return _teamNoticeContent; }
            set { Set(() => TeamNoticeContent, ref _teamNoticeContent, value); }
        }

        public TeamNoticeViewModel(string teacherName, string time,string content)
        {
            TeamNoticeTeacher = teacherName;
            TeamNoticeTime = time;
            TeamNoticeContent = content;
        }
    }



}
