using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Threading;
using Tutor.Foundation.Json;
using Tutor.Logic.API;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;

namespace Tutor.Tests.Student
{
    /// <summary>
    /// Lesson home (J8) and the exercise reports (J13) against the local server as the system proxy.
    /// LessonHomePageViewModel holds WPF types (Visibility), so J8 goes through the Api chain its
    /// StartRequestDetail and the page's TryEnterRoom run.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class LessonHomeTests
    {
        private static LocalHttpServer.Response Json(string text) => LocalHttpServer.Response.Text(text);

        private static T Run<T>(Action<Action<T>> start)
        {
            var result = new TaskCompletionSource<T>();
            start(r => result.TrySetResult(r));
            return ApiLayerTests.Await(result);
        }

        [Fact]
        public void The_lesson_detail_chain_reads_the_agenda_its_labels_the_notice_and_the_comment_summaries()
        {
            using (var server = new LocalHttpServer(r =>
            {
                var path = r.Url.AbsolutePath;
                if (path.EndsWith("/lessons/5/basic")) return Json("{\"id\":5,\"withMentor\":true,\"outline\":{\"sections\":[{\"agendaItems\":[{\"id\":11,\"type\":\"episode\",\"phase\":\"replay\"},{\"id\":12,\"type\":\"exam\",\"phase\":\"ready\"}]}]}}");
                if (path.EndsWith("/lessons/5/agenda-labels")) return Json("[{\"id\":11,\"labels\":[\"read\"],\"replayProgress\":{\"episodeId\":11,\"progress\":0.5}}]");
                if (path.EndsWith("/api/team-notice")) return Json("{\"id\":3,\"content\":\"hi\",\"read\":false}");
                return path.EndsWith("/comments/students/current/summary")
                    ? Json("[{\"episodeId\":11,\"hasComment\":false,\"qualification\":{\"qualification\":true,\"supportTag\":true}}]")
                    : null;
            }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var lesson = Run<LessonDetailVo>(ok => new LessonDetailApi(5) { CompleteHandler = ok }.StartRequest());
                var items = lesson.Outline.Sections.Single().AgendaItems;
                Assert.Equal(new[] { EpisodePhase.Replay, EpisodePhase.Ready }, items.Select(i => i.Phase).ToArray());
                Assert.Equal(AgendaType.EXAM, items[1].Type);
                var label = Run<System.Collections.Generic.List<AgendaLabelVo>>(ok => new LessonDetailAgendaLabelsApi(lesson.Id) { CompleteHandler = ok }.StartRequest()).Single();
                Assert.Equal(0.5, label.ReplayProgress.Progress);
                Assert.Equal(3, Run<TeamNoticeVo>(ok => new TeamNoticeApi(5) { CompleteHandler = ok }.StartRequest()).Id);
                var summary = Run<System.Collections.Generic.List<CommentSummaryVo>>(ok => new CommentSummaryApi { CompleteHandler = ok }.StartPost(new { ids = new[] { 11 } })).Single();
                Assert.True(summary.Qualification.SupportTag);

                var requests = server.Requests.ToArray();
                Assert.Contains("lessonId=5", requests[2].Url.Query);
                Assert.Equal("POST", requests[3].Method);
                Assert.Equal("{\"ids\":[11]}", requests[3].BodyText);
            }
        }

        [Fact]
        public void Entering_a_room_reads_the_episode_then_its_teams_and_marks_it_read()
        {
            using (var server = new LocalHttpServer(r => Json(r.Url.AbsolutePath.EndsWith("/episodes/21")
                ? "{\"id\":21,\"status\":\"live\",\"category\":\"xiaoLarge\",\"liveCategory\":\"xiaoLargeEnglish\"}"
                : r.Url.AbsolutePath.EndsWith("/teams") ? "[{\"id\":4,\"name\":\"A\"},{\"id\":5}]" : "{}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var episode = Run<EpisodeDetailVo>(ok => new StudentEpisodeDetailApi(21) { CompleteHandler = ok }.StartRequest());
                Assert.Equal(EpisodeStatus.Live, episode.Status);
                Assert.Equal(EpisodeLiveCategory.XiaoLargeEnglish, episode.LiveCategory);
                Assert.False(episode.Category.Is1V1());
                var teams = Run<System.Collections.Generic.List<TeamVo>>(ok => new TeamInfoApi(episode.Id) { CompleteHandler = ok }.StartRequest());
                Assert.Equal(new[] { 4, 5 }, teams.Select(t => t.TeamId).ToArray());
                Run<object>(ok => new StampEpisodeAndJamApi(episodeId: episode.Id, stampCode: "read") { CompleteHandler = _ => ok(null) }.StartPost());

                var requests = server.Requests.ToArray();
                Assert.EndsWith("/tutor-student-episode/win/episodes/21/teams", requests[1].Url.AbsolutePath);
                Assert.EndsWith("/labels/current", requests[2].Url.AbsolutePath);
                Assert.Contains("type=read&jamIds=&episodeIds=21", requests[2].Url.Query);
            }
        }

        [Fact]
        public void A_homework_report_is_shaped_for_its_page_and_its_rewards_follow()
        {
            const string body = "{\"homework\":{\"status\":\"childEnded\",\"analysisUrl\":\"https://a.example/q?i=\"},\"episodeName\":\"Ep\","
                + "\"exerciseReport\":{\"correctRatio\":66.2,\"elapsedTime\":95,\"withSubjectiveQuestion\":false,\"answers\":[{\"questionId\":1},{\"questionId\":2}]},"
                + "\"topRanks\":[{\"rank\":1}]}";
            using (var server = new LocalHttpServer(r => Json(r.Url.AbsolutePath.EndsWith("/report") ? body : "{\"rewardTips\":[{\"score\":5,\"read\":false}]}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // Mono's dispatcher cannot post to another thread, so the report's completion runs
                // on the test thread, which is the UI thread here.
                DispatcherHelper.Initialize();
                try
                {
                    var report = Run<HomeworkReportVo>(ok => new HomeworkReportApi(7, 8, 9) { CompleteHandler = ok }.StartRequest());
                    var model = new LessonHomeworkReportPageViewModel(7, 8, 9);
                    var rewards = Run<RewardTipsVo>(ok => { model.ShowRewardDialog = ok; model.OnApiRequestComplete(report); });
                    Assert.Equal(5, rewards.RewardTips.Single().Score);
                    Assert.True(model.Graded);
                    Assert.False(model.GradedByTeacher);
                    Assert.Equal(67, model.CorrectRatio);
                    Assert.Equal(2, model.Answers.Count);
                    Assert.Equal("https://a.example/q?i=", model.AnalysisUrlPrefix);

                    var urls = server.Requests.Select(r => r.Url).ToArray();
                    Assert.EndsWith("/users/current/homeworks/7/report", urls[0].AbsolutePath);
                    Assert.Contains("lessonId=9&episodeId=8", urls[0].Query);
                    Assert.EndsWith("/episodes/8/homeworks/7/reward", urls[1].AbsolutePath);
                }
                finally
                {
                    DispatcherHelper.Reset();
                }
            }
        }

        [Fact]
        public void An_exam_report_gives_its_analysis_prefix_and_the_jam_rewards()
        {
            using (var server = new LocalHttpServer(r => Json(r.Url.AbsolutePath.EndsWith("/jams/31/report")
                ? "{\"singleQuestionUrlPrefix\":\"https://a.example/s?i=\"}"
                : "{\"rewardTips\":[{\"score\":12,\"read\":true}]}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var model = new ExamReportPageViewModel(31, 9);
                var rewards = Run<RewardTipsVo>(ok => { model.ShowRewardDialog = ok; model.RequestJamReport(); });
                Assert.True(rewards.RewardTips.Single().Read);
                Assert.Equal("https://a.example/s?i=", model.SingleQuestionUrlPrefix);
                Assert.Contains("lessonId=9", server.Requests.First().Url.Query);
                Assert.EndsWith("/tutor-student-jam/win/jams/31/reward", server.Requests.Last().Url.AbsolutePath);
            }
        }
    }
}
