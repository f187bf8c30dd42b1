/*
 * Lets the student rate a finished episode, pick up to three tags of that rating and write a
 * comment, then posts it through PostCommentApi; Completed runs once the server has it.
 */
using System;
using System.Linq;
using System.Windows;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.ViewModel;
using Tutor.Student.API;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Control
{
    public partial class PostCommentWindow
    {
        private CommentWindowDataModel Context { get; }

        public Action Completed { get; set; }

        public PostCommentWindow(EpisodeDetailVo episode, bool supportTag)
        {
            Context = new CommentWindowDataModel
            {
                EpisodeId = episode.Id,
                EpisodeTitle = episode.Name,
                DurationString = DateUtil.DurationTimeStringWithToTime(episode.StartTime, episode.EndTime, true, false),
                TeacherAvatar = episode.Teacher.Avatar,
                TeacherName = episode.Teacher.Nickname,
                SupportTag = supportTag
            };
            // The model is the data context before InitializeComponent, so the markup's bindings
            // find it as they are created.
            DataContext = Context;
            InitializeComponent();

            // Tags are fetched only when supported; the result is applied on the UI thread because
            // the model feeds bound views.
            if (supportTag)
            {
                new GetCommentTagsApi(episode.Id)
                {
                    CompleteHandler = groups => UIHelper.RunInUIThread(() => Context.OnGotCommentTagLists(groups))
                }.StartRequest();
            }
        }

        private void Rate_OnChecked(object sender, RoutedEventArgs e)
        {
            Context.OnOverallCommentSelectionChanged();
        }

        private void Tag_OnClick(object sender, RoutedEventArgs e)
        {
            var tag = (sender as FrameworkElement)?.DataContext as CommentTagItem;
            // Clicks from elements whose data is not a comment tag are ignored.
            if (tag == null)
            {
                return;
            }
            // A selected tag can always be cleared; an unselected one is selected only while
            // IsMaximumTagSelected is false, so clicks past the limit do nothing.
            if (tag.SelectionStatus == OptionStatus.SELECTED)
            {
                tag.SelectionStatus = OptionStatus.UNSELECTED;
            }
            else if (!Context.IsMaximumTagSelected())
            {
                tag.SelectionStatus = OptionStatus.SELECTED;
            }
        }

        /// <summary>
        /// Tag ids go as null when the model returns no tag list, since the call uses the
        /// null-conditional operator.
        /// </summary>
        private void Submit_OnClick(object sender, RoutedEventArgs e)
        {
            // Without a rating nothing is posted; the toast asks for one first.
            if (Context.Rate == CommentRate.Undefined)
            {
                TutorToastMessage.Show(ToastContainer, "请先选择评价", true);
                return;
            }
            // The body names the episode, the rating as the server spells it, the text and the tag ids.
            new PostCommentApi
            {
                // Completed runs before the window closes and only on success; an error keeps the
                // window open with a retry toast, so the student can submit again.
                CompleteHandler = _ => UIHelper.RunInUIThread(() =>
                {
                    Completed?.Invoke();
                    Close();
                }),
                ErrorHandler = _ => UIHelper.RunInUIThread(() => TutorToastMessage.Show(ToastContainer, "评价提交失败，请重试", true))
            }.StartPost(new
            {
                episodeId = Context.EpisodeId,
                rate = Context.RateString,
                comment = Context.Comment,
                tagIds = Context.GetUserSelectedCommentTags()?.Select(t => t.Id).ToList()
            });
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The owner is activated first so focus returns to it rather than to another window.
            Owner?.Activate();
            Close();
        }
    }
}
