/*
 * Shows the comment already submitted for an episode. The constructor fills a
 * CommentWindowDataModel from the episode's name, time range and teacher, and sets it as the
 * DataContext before InitializeComponent so the XAML bindings see it. It then starts a
 * GetCommentApi request. On success the request fills in rate, comment, time and tags; on error it
 * shows a toast on the UI thread.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.API;
using Tutor.Logic.Ioc;
using Tutor.Logic.Message;
using Tutor.Foundation.Event;
using Tutor.Foundation.Log;
using Tutor.Foundation.Picture;
using Tutor.Logic.Network;
using Tutor.Logic.ViewModel;
using Action = System.Action;
using Tutor.Student.S2C;
using Tutor.UI.Control;

namespace Tutor.Student.MVVM.Control
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class DisplayCommentWindow
    {
        private CommentWindowDataModel Context { get; }

        public DisplayCommentWindow(EpisodeDetailVo episode)
        {
            var startTime = episode.StartTime;
            var endTime = episode.EndTime;
            var datamodel = new CommentWindowDataModel
            {
                EpisodeId = episode.Id,
                EpisodeTitle = episode.Name,
                DurationString = DateUtil.DurationTimeStringWithToTime(startTime, endTime),
                TeacherAvatar = episode.Teacher.Avatar,
                TeacherName = episode.Teacher.Nickname
            };
            Context = datamodel;
            DataContext = datamodel;
            InitializeComponent();

            var getCommentApi = new GetCommentApi(episode.Id)
            {
                CompleteHandler = (CommentVo result) =>
                {
                    Context.Rate = result.Rate;
                    Context.Comment = result.Comment;
                    Context.CreatedTime = result.CreatedTime;
                    Context.OnGotSubmittedCommentTags(result.CommentTagList);
                    // An empty comment is stored as null, so bindings see no comment rather than
                    // an empty string.
                    if (string.IsNullOrEmpty(result.Comment))
                    {
                        Context.Comment = null;
                    }
                },
                ErrorHandler = (ApiErrorMessage error) =>
                {
                    UIHelper.RunInUIThread(() =>
                    {
                        TutorToastMessage.Show(ToastContainer, "评价内容获取失败，请重试");
                    });
                }
            };
            getCommentApi.StartRequest();
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The owner is activated before this window closes so that focus returns to it.
            Owner.Activate();
            Close();
        }
    }
}
