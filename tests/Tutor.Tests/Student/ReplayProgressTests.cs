using System.Collections.Generic;
using Tutor.Student.MVVM.SubViewModel;
using Xunit;

namespace Tutor.Tests.Student
{
    /// <summary>
    /// After a seek the small and large replay rooms prefetch up to the next page turn.
    /// </summary>
    public class ReplayProgressTests
    {
        [Theory]
        [InlineData(0, 60000)]
        [InlineData(60000, 120000)]
        [InlineData(130000, 130000)]
        public void The_prefetch_runs_to_the_next_page_turn_or_stays_at_the_npt_after_the_last(long npt, long next)
        {
            var progress = new ReplayProgressSubViewModel { PageToInfo = new List<long> { 120000, 60000 } };

            Assert.Equal(next, progress.GetNextPageNpt(npt));
        }
    }
}
