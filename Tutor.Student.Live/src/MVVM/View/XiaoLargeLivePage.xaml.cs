/*
 * Live large class (xiao): a LargeLivePageBase over XiaoLargeLivePageViewModel.
 */
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.ViewModel;

namespace Tutor.Student.MVVM.View
{
    public sealed partial class XiaoLargeLivePage : LargeLivePageBase
    {
        /// <summary>
        /// Live page for the xiao large class. It hands the shared arguments to LargeLivePageBase
        /// and then supplies its own view model.
        /// </summary>
        public XiaoLargeLivePage(EpisodeDetailVo episode, TeamVo team, List<TeamVo> teams, AgendaItemVo[] pendingAgendaItems = null,
            bool shouldRemoveBackEntry = false, LessonDetailVo lessonDetail = null, bool nightMode = false) :
                base(episode, team, teams, pendingAgendaItems, shouldRemoveBackEntry, lessonDetail)
        {
            // The view model gets this page twice as arguments, and Init receives it together with
            // the night mode flag.
            Init(LiveViewModelLocator.CreateXiaoLargeLivePageViewModel(episode, team, teams, lessonDetail, this, this), nightMode);
        }

        /// <summary>
        /// Casts DataContext to XiaoLargeLivePageViewModel, so this is valid only once DataContext
        /// holds that type; otherwise the cast throws.
        /// </summary>
        protected override XiaoSpeakingSubViewModel XiaoSpeakingViewModel => ((XiaoLargeLivePageViewModel)DataContext).XiaoSpeaking;
    }
}
