using System.Collections.Generic;
using Tutor.Student.MVVM.Control;
using Xunit;

namespace Tutor.Tests.Student
{
    /// <summary>The quiz panel's Next button: past the last page only once answered, never in replay or over the statistics.</summary>
    public class QuizPagingTests
    {
        [Fact]
        public void NextOnLastPageNeedsSubmitOutsideReplayAndStatistics()
        {
            var quiz = new QuizControlViewModelBase(null, null, null) { AllQuestionPageIds = new List<int> { 11, 12, 13 } };
            quiz.PageIndex = 1;
            Assert.True(quiz.CanGoNext);
            Assert.True(quiz.CanGoPrevious);
            quiz.PageIndex = 2;
            Assert.False(quiz.CanGoNext);
            quiz.HasSubmitted = true;
            quiz.UpdateButtonStateByIndex();
            Assert.True(quiz.CanGoNext);
            quiz.IsReplay = true;
            quiz.UpdateButtonStateByIndex();
            Assert.False(quiz.CanGoNext);
            quiz.IsReplay = false;
            quiz.ShowStatistics = true;
            quiz.UpdateButtonStateByIndex();
            Assert.False(quiz.CanGoNext);
            Assert.Equal(1, quiz.CurrentQuestionIndex);
        }
    }
}
