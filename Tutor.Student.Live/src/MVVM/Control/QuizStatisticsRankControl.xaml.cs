/*
 * Holds two bindable properties for a quiz ranking list: the collection of rank entries and the
 * text to show when that list is empty. The XAML names an ItemsControl for the display, and the
 * code-behind only loads the markup.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Tutor.Logic.Model;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// QuizStatisticsRankControl.xaml 的交互逻辑
    /// </summary>
    public partial class QuizStatisticsRankControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so Rank stays null until something binds or assigns a
        /// collection.
        /// </summary>
        public static readonly DependencyProperty RankProperty =
            DependencyProperty.Register("Rank", typeof(ObservableCollection<RankStatisticInfo>), typeof(QuizStatisticsRankControl));

        /// <summary>
        /// 排名
        /// </summary>
        public ObservableCollection<RankStatisticInfo> Rank
        {
            get { return (ObservableCollection<RankStatisticInfo>)GetValue(RankProperty); }
            set { SetValue(RankProperty, value); }
        }

        /// <summary>
        /// Defaults to an empty string rather than null, so an unset tip shows as blank text.
        /// </summary>
        public static readonly DependencyProperty EmptyListTipsProperty =
            DependencyProperty.Register("EmptyListTips", typeof(string), typeof(QuizStatisticsRankControl), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 列表为空时的提示文字
        /// </summary>
        public string EmptyListTips
        {
            get { return (string)GetValue(EmptyListTipsProperty); }
            set { SetValue(EmptyListTipsProperty, value); }
        }

        public QuizStatisticsRankControl()
        {
            InitializeComponent();
        }
    }
}
