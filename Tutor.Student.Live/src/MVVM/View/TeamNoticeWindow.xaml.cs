/*
 * Shows a group notice built from a teacher name, a time and the notice text, and closes when its
 * close button is clicked. The view model is created once in the constructor and set as
 * DataContext before InitializeComponent, so the bindings find all three values already in place.
 */
using System.Windows;
using Tutor.UI;

namespace Tutor.Student.MVVM.View
{
    /// <summary>
    /// TeamNoticeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TeamNoticeWindow : Window
    {
        public TeamNoticeWindow(string teacherName, string time, string content)
        {
            // The name gets a fixed suffix and a trailing space here, so the view model holds
            // display text; the space separates it from the time shown beside it.
            DataContext = new TeamNoticeViewModel(teacherName + "老师 ",time,content);
            InitializeComponent();
        }

        private void OnCloseButton(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    public class TeamNoticeViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        private string _teamNoticeTeacher;
        private string _teamNoticeTime;
        private string _teamNoticeContent;
        public string TeamNoticeTeacher
        {
            get => _teamNoticeTeacher; 
            set => Set(() => TeamNoticeTeacher, ref _teamNoticeTeacher, value); 
        }
        public string TeamNoticeTime
        {
            get => _teamNoticeTime;
            set => Set(() => TeamNoticeTime, ref _teamNoticeTime, value);
        }
        public string TeamNoticeContent
        {
            get => _teamNoticeContent;
            set => Set(() => TeamNoticeContent, ref _teamNoticeContent, value);
        }
        public TeamNoticeViewModel(string teacherName, string time, string content)
        {
            TeamNoticeTeacher = teacherName;
            TeamNoticeTime = time;
            TeamNoticeContent = content;
        }
    }
}
