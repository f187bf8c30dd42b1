/*
 * Builds a window that lists three fixed help questions, each with a title and several answer
 * lines. The constructor fills Questions through Init and then makes the window its own
 * DataContext, so XAML bindings read that list. Closing goes through a button handler, and holding
 * the left button while moving the mouse drags the window.
 */
namespace Tutor.UI.View
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for HelpCenter.xaml
    /// </summary>
    public partial class HelpCenter : Window
    {
        public HelpCenter()
        {
            InitializeComponent();
            // Init runs before the DataContext is set because Questions raises no change
            // notification, so a list assigned after the bindings are evaluated would not appear.
            Init();
            DataContext = this;
        }

        public class Question
        {
            public string Title { get; set; }
            public List<string> Answer { get; set; }
        }

        private void Init()
        {
            var network = new Question { Title = "视频卡顿，听不清声音怎么办？", Answer = new List<string> { "关闭迅雷、快车等下载软件", "关闭老师视频、我的视频", "使用电脑管理软件优化" } };
            var login = new Question { Title = "无法进入教室有哪些情况？", Answer = new List<string> { "教室尚未开放（1对1提前30分钟，系列班课提前10分钟）", "老师尚未设置辅导内容", "尚未完成课前练习" } };
            var lost = new Question { Title = "网络突然掉线怎么办？", Answer = new List<string> { "检查电脑能否连接到互联网", "点击页面的重试按钮或者退出教室重新登录" } };
            Questions = new List<Question> { network, login, lost };
        }

        public List<Question> Questions { get; set; }

        private void OnCloseButton(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // WPF's DragMove throws unless the left button is down, so other mouse moves are
            // ignored here.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            DragMove();
        }
    }
}
