/*
 * Live large class (zhong): a LargeLivePageBase over ZhongLargeLivePageViewModel.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.ViewModel;

namespace Tutor.Student.MVVM.View
{
    public sealed partial class ZhongLargeLivePage : LargeLivePageBase
    {
        /// <summary>
        /// Live page for the zhong large class. It passes the shared arguments to
        /// LargeLivePageBase.
        /// </summary>
        public ZhongLargeLivePage(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams, AgendaItemVo[] pendingAgendaItems = null,
            bool shouldRemoveBackEntry = false, LessonDetailVo lessonDetail = null, bool nightMode = false) :
                base(episode, team, teams, pendingAgendaItems, shouldRemoveBackEntry, lessonDetail)
        {
            // Unlike the xiao page, the locator gets this page once. The resulting view model and
            // the night mode flag go to Init.
            Init(LiveViewModelLocator.CreateZhongLargeLivePageViewModel(episode, team, teams, lessonDetail, this), nightMode);
        }
    }
}
