/*
 * The mentor's sign-in mask of a large room: counts down to the episode's start time.
 */
using System;
using Tutor.Foundation.Service;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class MentorLargeSignInSubViewModel : TutorViewModelBase<LargeRoomPageModel>
    {
        public MentorLargeSignInSubViewModel(IDataModelProvider<LargeRoomPageModel> provider, IEpisodeService episodeService)
            : base(provider)
        {
            EpisodeStartTime = episodeService.EpisodeDetail.StartTime;
        }

        public DateTime EpisodeStartTime { get; }
    }
}
