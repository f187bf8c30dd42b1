/*
 * Opens a window for one finished episode. It fills its header from the episode details at once,
 * then loads the teacher's rating, comment and tags through GetCommentApi.
 */
#pragma warning disable 1591

namespace Tutor.Student.MVVM.Control
{
    using Foundation.Json;
    using Foundation.Util;
    using Tutor.Logic.ViewModel;
    using UI.Control;

    public partial class DisplayCommentWindow
    {
        private CommentWindowDataModel Context { get; }

        public DisplayCommentWindow(EpisodeDetailVo episode)
        {
            var startTime = episode.StartTime;
            var endTime = episode.EndTime;
            var commentWindowDataModel = new CommentWindowDataModel
            {
                EpisodeId = episode.Id,
                EpisodeTitle = episode.Name,
                DurationString = DateUtil.DurationTimeStringWithToTime(startTime, endTime, true, false),
                TeacherAvatar = episode.Teacher.Avatar,
                TeacherName = episode.Teacher.Nickname
            };
            Context = commentWindowDataModel;

            // DataContext is set before InitializeComponent so bindings resolve against the model
            // from the first load.
            DataContext = commentWindowDataModel;
            InitializeComponent();

            var api = new API.GetCommentApi(episode.Id);
            // Fills the same model that is bound as DataContext; an empty comment is stored as
            // null, so "" becomes null.
            api.CompleteHandler = result =>
            {
                Context.Rate = result.Rate;
                Context.Comment = result.Comment;
                Context.CreatedTime = result.CreatedTime;
                Context.OnGotSubmittedCommentTags(result.CommentTagList);
                if (string.IsNullOrEmpty(result.Comment))
                {
                    Context.Comment = null;
                }
            };
            api.ErrorHandler = error =>
            {
                // A failed request only shows a toast inside ToastContainer; the header fields
                // stay filled.
                UIHelper.RunInUIThread(() => TutorToastMessage.Show(ToastContainer, "评价内容获取失败，请重试", true, 0.85));
            };
            api.StartRequest();
        }

        private void CloseButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The owner is activated before closing so that focus returns to it.
            Owner.Activate();
            Close();
        }
    }
}
