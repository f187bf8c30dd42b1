/*
 * Code-behind for a statistics view that exposes a page-id list and a jump command as bindable
 * properties. Clicking a score button finds the page of the clicked answer and runs the command
 * with it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Tutor.Student.MVVM.Interface;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Control
{
    public partial class LiveQuizStatisticsControl
    {
        /// <summary>
        /// Every control without a bound value shares the one default list instance held in the
        /// metadata.
        /// </summary>
        public static readonly DependencyProperty PagesProperty =
            DependencyProperty.Register(
                "Pages",
                typeof(List<int>),
                typeof(LiveQuizStatisticsControl),
                new FrameworkPropertyMetadata(new List<int>()));

        public static readonly DependencyProperty JumpToPageProperty =
            DependencyProperty.Register(
                "JumpToPage",
                typeof(RelayCommand<int>),
                typeof(LiveQuizStatisticsControl),
                new FrameworkPropertyMetadata(null));

        public List<int> Pages
        {
            get => (List<int>)GetValue(PagesProperty);
            set => SetValue(PagesProperty, value);
        }

        public RelayCommand<int> JumpToPage
        {
            get => (RelayCommand<int>)GetValue(JumpToPageProperty);
            set => SetValue(JumpToPageProperty, value);
        }

        public LiveQuizStatisticsControl()
        {
            InitializeComponent();
        }

        private void ScoreButton_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only clicks on a ButtonWithScore bound to a MyAnswer do anything. QuestionNo starts
            // at 1, so question 3 jumps to Pages[2], and Pages must be in the same order as the
            // question numbers.
            if ((sender as ButtonWithScore)?.DataContext is MyAnswer answer)
            {
                JumpToPage.Execute(Pages[answer.QuestionNo - 1]);
            }
        }
    }
}
