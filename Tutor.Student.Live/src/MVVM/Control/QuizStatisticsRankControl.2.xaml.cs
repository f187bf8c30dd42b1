/*
 * A rank list control with two bindable inputs: the collection of RankStatisticInfo rows and the
 * text to show when the list is empty. Rank defaults to null and EmptyListTips to an empty string.
 * Adding or removing rows raises ObservableCollection change events, while assigning a new
 * collection goes through the dependency property.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Tutor.Logic.Model;


namespace Tutor.Student.MVVM.Control
{
    public partial class QuizStatisticsRankControl : UserControl
    {
        public static readonly DependencyProperty RankProperty = DependencyProperty.Register("Rank", typeof(ObservableCollection<RankStatisticInfo>), typeof(QuizStatisticsRankControl), new PropertyMetadata(null));
        public ObservableCollection<RankStatisticInfo> Rank
        {
            get { return (ObservableCollection<RankStatisticInfo>)GetValue(RankProperty); }
            set { SetValue(RankProperty, value); }
        }

        public static readonly DependencyProperty EmptyListTipsProperty = DependencyProperty.Register("EmptyListTips", typeof (string), typeof (QuizStatisticsRankControl), new PropertyMetadata(string.Empty));
        public string EmptyListTips
        {
            get { return (string) GetValue(EmptyListTipsProperty); }
            set { SetValue(EmptyListTipsProperty, value); }
        } 

        public QuizStatisticsRankControl()
        {
            InitializeComponent();
        }
    }
}
