/*
 * The replay marks of one finished episode, opened from the lesson home page: playing a mark
 * closes the window and enters the replay at the mark's moment, deleting one removes it on the
 * server and from the list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Tutor.Logic.API;
using Tutor.Logic.ViewModel;
using Tutor.Student.MVVM.Control;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.View
{
    public partial class ReplayMarksWindow
    {
        /// <summary>
        /// The episode whose marks are listed; it is sent with every play and delete request.
        /// </summary>
        private readonly int _episodeId;
        private readonly ILessonHomePageService _lessonHomePageService;
        /// <summary>
        /// Bound as the items source in the constructor, so adding to or removing from this
        /// collection updates the on-screen list directly.
        /// </summary>
        private readonly ObservableCollection<ReplayMarkInfoWrapper> _marks = new ObservableCollection<ReplayMarkInfoWrapper>();

        /// <summary>
        /// The marks request starts as soon as the window is built, and the list is bound before
        /// it, so the marks appear whenever the response arrives; a failure only shows a toast
        /// asking to retry.
        /// </summary>
        public ReplayMarksWindow(int lessonId, int episodeId, ILessonHomePageService lessonHomePageService)
        {
            _episodeId = episodeId;
            _lessonHomePageService = lessonHomePageService;
            InitializeComponent();
            MarksItemsControl.ItemsSource = _marks;

            new GetAllReplayMarksApi(episodeId)
            {
                CompleteHandler = marks => UIHelper.RunInUIThread(() =>
                {
                    _marks.Clear();
                    // Marks are listed by their moment. DisplayIndex is read before each Add, so
                    // the numbering runs 1, 2, 3 in time order: marks at 5000 and 2000 become 2000
                    // as 1 and 5000 as 2.
                    foreach (var mark in marks.OrderBy(m => m.Npt))
                    {
                        _marks.Add(new ReplayMarkInfoWrapper { MarkInfo = mark, DisplayIndex = _marks.Count + 1 });
                    }
                }),
                ErrorHandler = _ => UIHelper.RunInUIThread(() => TutorToastMessage.Show(LayoutRoot, "标记加载失败，请重试", true))
            }.StartRequest();
        }

        /// <summary>
        /// A cell can be loaded more than once. Removing each handler before adding it leaves
        /// exactly one subscription from this window, so one click plays or deletes only once.
        /// </summary>
        private void MarkCell_OnLoaded(object sender, RoutedEventArgs e)
        {
            var cell = (ReplayMarkCell)sender;
            cell.PlayAction -= OnPlayMark;
            cell.PlayAction += OnPlayMark;
            cell.DeleteAction -= OnDeleteMark;
            cell.DeleteAction += OnDeleteMark;
        }

        private void OnPlayMark(object sender, ReplayMarkActionEventArgs e)
        {
            // The window closes first, and then the lesson home page enters the replay room of
            // this episode at the mark's moment.
            Close();
            _lessonHomePageService.EnterReplayRoom(_episodeId, e.InfoWrapper.MarkInfo.Npt);
        }

        private void OnDeleteMark(object sender, ReplayMarkActionEventArgs e)
        {
            var wrapper = e.InfoWrapper;
            // On the server a mark is identified by its episode and its moment. The row is removed
            // only after the request succeeds, so a failed delete leaves the list as it was.
            new DeleteReplayMarkApi(_episodeId, wrapper.MarkInfo.Npt)
            {
                CompleteHandler = _ => UIHelper.RunInUIThread(() => _marks.Remove(wrapper)),
                ErrorHandler = _ => UIHelper.RunInUIThread(() => TutorToastMessage.Show(LayoutRoot, "删除失败，请重试", true))
            }.StartRequest();
        }
    }
}
