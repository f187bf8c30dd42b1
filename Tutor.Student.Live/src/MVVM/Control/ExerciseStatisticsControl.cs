/*
 * The statistics of a lecture-room exercise after the answer is in: how many answered of how
 * many, the student's answer against the right one and the ranks (ExerciseStatisticsViewModel).
 */
using System.Windows.Controls;
using System.Windows.Data;
using Tutor.Foundation.json;

namespace Tutor.Student.MVVM.Control
{
    public class ExerciseStatisticsControl : UserControl
    {
        public ExerciseStatisticsViewModel Context { get; }

        public ExerciseStatisticsControl(QuestionVO question, Tutor.Foundation.Data.Engine.ExerciseStatistics statistics,
            AnswerVO userAnswer, int userId, AnswerRankVO answerRank)
        {
            DataContext = Context = new ExerciseStatisticsViewModel(question, statistics, userAnswer, userId, answerRank);
            var text = new TextBlock();
            var counts = new MultiBinding { StringFormat = "{0}/{1}" };
            counts.Bindings.Add(new Binding(nameof(ExerciseStatisticsViewModel.AnswerUserCount)));
            counts.Bindings.Add(new Binding(nameof(ExerciseStatisticsViewModel.TotalUserCount)));
            text.SetBinding(TextBlock.TextProperty, counts);
            var panel = new StackPanel();
            panel.Children.Add(text);
            panel.Children.Add(new ItemsControl { ItemsSource = Context.AnswerStatisticInfos });
            panel.Children.Add(new ItemsControl { ItemsSource = Context.RankStatisticInfos });
            Content = panel;
        }
    }
}
