/*
 * Shows a draggable help window listing fixed questions, each with a title and a list of answer
 * lines. The constructor fills Questions before making the window its own DataContext, so bindings
 * find the list already in place. Questions raises no change notice, so replacing it later would
 * not refresh those bindings.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Tutor.UI.View
{
    public partial class HelpCenter : Window
    {
        public List<Question> Questions { get; set; }
        public HelpCenter()
        {
            InitializeComponent();
            Init();
            DataContext = this;
        }

        private void Init()
        {
            var answer1 = new List<string> { "关闭迅雷、快车等下载软件", "关闭老师视频、我的视频", "使用电脑管理软件优化" };
            var item1 = new Question { Title = "视频卡顿，听不清声音怎么办？", Answer = answer1 };

            var answer2 = new List<string> { "教室尚未开放（1对1提前30分钟，系列班课提前10分钟）", "老师尚未设置辅导内容", "尚未完成课前练习" };
            var item2 = new Question { Title = "无法进入教室有哪些情况？", Answer = answer2 };

            var answer3 = new List<string> { "检查电脑能否连接到互联网", "点击页面的重试按钮或者退出教室重新登录" };
            var item3 = new Question { Title = "网络突然掉线怎么办？", Answer = answer3 };

            Questions = new List<Question> { item1, item2, item3 };
        }

        private void OnCloseButton(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // DragMove is valid only while the left button is down, so moves made with it released
            // return early.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            DragMove();
        }

        public class Question
        {
            public string Title { get; set; }
            public List<string> Answer { get; set; }
        }
    }
}
