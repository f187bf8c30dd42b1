/*
 * Live large English class (xiao): a LargeLivePageBase over XiaoLargeEngLivePageViewModel.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.ViewModel;

namespace Tutor.Student.MVVM.View
{
    public sealed partial class XiaoLargeEngLivePage : LargeLivePageBase
    {
        /// <summary>
        /// All arguments except nightMode go to the base class. The view model receives this page
        /// twice as its service arguments, and Init takes it together with the night mode.
        /// </summary>
        public XiaoLargeEngLivePage(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams, AgendaItemVo[] pendingAgendaItems = null,
            bool shouldRemoveBackEntry = false, LessonDetailVo lessonDetail = null, bool nightMode = false) :
                base(episode, team, teams, pendingAgendaItems, shouldRemoveBackEntry, lessonDetail)
        {
            Init(LiveViewModelLocator.CreateXiaoLargeEngLivePageViewModel(episode, team, teams, lessonDetail, this, this), nightMode);
        }

        /// <summary>
        /// Throws if the DataContext is not an XiaoLargeEngLivePageViewModel.
        /// </summary>
        protected override XiaoSpeakingSubViewModel XiaoSpeakingViewModel => ((XiaoLargeEngLivePageViewModel)DataContext).XiaoSpeaking;
    }
}
