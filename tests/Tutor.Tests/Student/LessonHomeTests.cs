/*
 * Checks several student view models and the episode entry agent against a local HTTP server
 * installed as the system proxy, whose handler picks an answer by request path. The code under
 * test includes the lesson home page, the episode list and the homework and exam reports. Most
 * tests run their work on a UI thread played by the nested UIThread. UIThread is a
 * SynchronizationContext whose posted callbacks queue up and run on the test thread inside
 * RunUntil until a condition holds. Run<T> turns callback-style results into blocking waits.
 * Shared registrations such as IMainViewModel and IUserInfoService are made in each test and
 * removed in its finally block.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;
using Tutor.Logic.API;
using Tutor.Logic.Message;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.View;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;

namespace Tutor.Tests.Student
{
    /// <summary>
    /// Lesson home, the episode list and the exercise reports against the local
    /// server as the system proxy. Entering an episode from either list goes through
    /// EpisodeEntryAgent, which both pages start.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class LessonHomeTests
    {
        private static LocalHttpServer.Response Json(string text) => LocalHttpServer.Response.Text(text);

        /// <summary>
        /// Hands start a callback that completes a TaskCompletionSource, then waits through
        /// ApiLayerTests.Await. TrySetResult keeps only the first result if the callback fires
        /// again.
        /// </summary>
        private static T Run<T>(Action<Action<T>> start)
        {
            var result = new TaskCompletionSource<T>();
            start(r => result.TrySetResult(r));
            return ApiLayerTests.Await(result);
        }

        [Fact]
        public void The_lesson_detail_request_fills_the_finished_and_pending_tabs_with_labels_comments_and_the_notice()
        {
            using (var server = new LocalHttpServer(r =>
            {
                var path = r.Url.AbsolutePath;
                // The agenda items arrive out of order: replay 11, finished exam 12, ready 14 and
                // count-down 13, with ordinals 0, 1, 3 and 2.
                if (path.EndsWith("/lessons/5/basic")) return Json("{\"id\":5,\"outline\":{\"sections\":[{\"agendaItems\":["
                    + "{\"id\":11,\"type\":\"episode\",\"phase\":\"replay\",\"replayReady\":true,\"ordinal\":0},{\"id\":12,\"type\":\"exam\",\"phase\":\"finished\",\"ordinal\":1},"
                    + "{\"id\":14,\"type\":\"episode\",\"phase\":\"ready\",\"ordinal\":3},{\"id\":13,\"type\":\"episode\",\"phase\":\"countDown\",\"ordinal\":2}]}]}}");
                if (path.EndsWith("/lessons/5/agenda-labels")) return Json("[{\"id\":11,\"labels\":[\"read\"],\"replayProgress\":{\"episodeId\":11,\"progress\":0.5}}]");
                if (path.EndsWith("/api/team-notice")) return Json("{\"id\":3,\"content\":\"hi\",\"read\":true}");
                return path.EndsWith("/comments/students/current/summary")
                    ? Json("[{\"episodeId\":11,\"hasComment\":true,\"qualification\":{\"qualification\":true,\"supportTag\":true}}]")
                    : null;
            }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // As in the program: MainWindow registers its view model, the page starts the request on
                // the UI thread and the requests' awaits come back to it (the test thread plays it).
                SimpleIoc.Default.Register<IMainViewModel>(() => ViewModelLocator.Main);
                // The view model is registered and logged in as MainWindow would do it. The
                // finally block undoes both steps in reverse order.
                ViewModelLocator.Main.IsLoggedIn = true;
                var previous = SynchronizationContext.Current;
                var uiThread = new UIThread();
                SynchronizationContext.SetSynchronizationContext(uiThread);
                DispatcherHelper.Initialize();
                try
                {
                    var services = new Services();
                    var model = new LessonHomePageViewModel(new BaseProductListItemVo { LessonId = 5 }, services, services, services);
                    var finished = false;
                    model.OnMainRequestFinished = () => finished = true;
                    model.StartRequestDetail();
                    // The notice comes in its own request, so the wait needs both the main finish
                    // and the notice.
                    uiThread.RunUntil(() => finished && model.TeamNotice != null);

                    // Completed items run by descending ordinal, exam 12 (ordinal 1) before replay
                    // 11 (ordinal 0). Pending items run by ascending ordinal, 13 (ordinal 2)
                    // before 14 (ordinal 3), whatever their order in the answer.
                    Assert.Equal(new[] { 12, 11 }, model.CompletedAgendaItems.Select(i => i.BasicAgenda.Id).ToArray());
                    Assert.Equal(new[] { 13, 14 }, model.PendingAgendaItems.Select(i => i.BasicAgenda.Id).ToArray());
                    var replay = model.CompletedAgendaItems[1];
                    // The replay's progress comes from the agenda-labels answer, matched by id 11.
                    Assert.Equal(0.5, replay.AgendaLabel.ReplayProgress.Progress);
                    Assert.True(replay.CommentReady && replay.HasComment && replay.SupportTag);
                    Assert.True(model.TeamNoticeRead);

                    // The rows read the lessons' phase names: the replay plays back with its marks, a pending row enters.
                    Assert.Equal(new[] { "课程回放", "暂无标记 >", "已观看至50%" }, new[] { replay.EnterRoomButtonText, replay.ReplayMarkText, replay.LabelText });
                    Assert.True(replay.EnterRoomButtonEnable);
                    Assert.Equal("进入教室", model.PendingAgendaItems[0].EnterRoomButtonText);

                    // The comments are asked for the episodes only, not the exam.
                    var summary = server.Requests.Single(r => r.Url.AbsolutePath.EndsWith("/summary"));
                    Assert.Equal("POST", summary.Method);
                    // The body lists the three episodes in answer order, 11, 14 and 13, and leaves
                    // out exam 12.
                    Assert.Equal("{\"ids\":[11,14,13]}", summary.BodyText);
                    Assert.Contains("lessonId=5", server.Requests.Single(r => r.Url.AbsolutePath.EndsWith("/team-notice")).Url.Query);
                }
                finally
                {
                    DispatcherHelper.Reset();
                    SynchronizationContext.SetSynchronizationContext(previous);
                    ViewModelLocator.Main.IsLoggedIn = false;
                    SimpleIoc.Default.Unregister<IMainViewModel>();
                }
            }
        }

        /// <summary>
        /// The UI thread's queue: as in the program, the pages start their requests on the UI thread
        /// and the requests' awaits come back to it; the test thread plays it while Run runs.
        /// </summary>
        internal sealed class UIThread : SynchronizationContext
        {
            /// <summary>
            /// Callbacks posted from any thread wait here until RunUntil takes them on the test
            /// thread.
            /// </summary>
            private readonly BlockingCollection<Action> _posted = new BlockingCollection<Action>();

            public void Run(Action body)
            {
                // Installs this context and the dispatcher helper only for the body. The caller's
                // context is restored afterwards, even if an assertion throws.
                var previous = Current;
                SetSynchronizationContext(this);
                DispatcherHelper.Initialize();
                try
                {
                    body();
                }
                finally
                {
                    DispatcherHelper.Reset();
                    SetSynchronizationContext(previous);
                }
            }

            /// <summary>
            /// Only Post is queued. Send keeps the base behaviour, which runs the callback at once
            /// on the calling thread.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => _posted.Add(() => d(state));

            public void RunUntil(Func<bool> done)
            {
                // One 20-second deadline covers the whole wait, not each callback.
                var deadline = DateTime.UtcNow.AddSeconds(20);
                // The condition is checked before each take, so a condition that is already met
                // runs no queued callback.
                while (!done())
                {
                    // Each take waits only for the time left. Math.Max keeps that time from going
                    // negative, which TryTake would reject, so an expired deadline fails the
                    // assertion at once.
                    Assert.True(_posted.TryTake(out var action, TimeSpan.FromSeconds(Math.Max(0, (deadline - DateTime.UtcNow).TotalSeconds))), "no answer from the code under test");
                    action();
                }
            }
        }

        /// <summary>
        /// Only HideLoading is recorded, and its count marks each finished request.
        /// </summary>
        private sealed class Services : ILoadingService, IToastService, IUpdateUIService, IScrollViewerService
        {
            public int Hidden { get; private set; }
            public void ShowLoading() { }
            public void HideLoading() => Hidden++;
            public void ShowToast(string content, bool autoHide = true) { }
            public void HideToast() { }
            public void UpdateUI() { }
            public void ScrollToTop() { }
            public void ScrollToBottom() { }
        }

        [Fact]
        public void Entering_an_episode_reads_its_real_status_and_takes_the_live_or_replay_page_of_its_category()
        {
            var episodes = new Dictionary<string, string>
            {
                ["21"] = "{\"id\":21,\"status\":\"live\",\"category\":\"xiaoLarge\",\"liveCategory\":\"xiaoLargeEnglish\"}",
                ["22"] = "{\"id\":22,\"status\":\"completed\",\"category\":\"xiaoSmall\",\"liveCategory\":\"xiaoSmall\"}",
                ["23"] = "{\"id\":23,\"status\":\"finished\",\"category\":\"tutorial\",\"liveCategory\":\"tutorial\"}",
                ["24"] = "{\"id\":24,\"status\":\"live\",\"category\":\"testPreJunior\"}",
                ["25"] = "{\"id\":25,\"status\":\"scheduled\",\"category\":\"xiaoSmall\",\"liveCategory\":\"xiaoSmall\"}",
            };
            using (var server = new LocalHttpServer(r =>
            {
                var path = r.Url.AbsolutePath.Split('/');
                // The last path segment picks the answer. The teams segment gets two teams, one
                // without a name, and any other segment is looked up as an episode id.
                return path.Last() == "teams" ? Json("[{\"id\":4,\"name\":\"A\"},{\"id\":5}]") : Json(episodes[path.Last()]);
            }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // Each call runs a new EpisodeEntryAgent and returns the episode, its teams and
                // the name of the page to open.
                Tuple<EpisodeDetailVo, List<TeamVo>, string> Enter(int id) => Run<Tuple<EpisodeDetailVo, List<TeamVo>, string>>(ok =>
                    new EpisodeEntryAgent(id) { CompleteHandler = (episode, teams, pageName) => ok(Tuple.Create(episode, teams, pageName)) }.StartAgent());

                var live = Enter(21);
                Assert.Equal(nameof(XiaoLargeEngLivePage), live.Item3);
                Assert.Equal(new[] { 4, 5 }, live.Item2.Select(t => t.TeamId).ToArray());
                // Only one teams request has been made by now, for episode 21.
                Assert.Single(server.Requests, r => r.Url.AbsolutePath.EndsWith("/tutor-student-episode/win/episodes/21/teams"));
                Assert.Equal(nameof(XiaoSmallReplayPage), Enter(22).Item3);
                // A finished one-to-one episode, listed as a replay, opens its replay.
                Assert.Equal(nameof(TutorialReplayPage), Enter(23).Item3);
                // An older episode without a live category goes by its category.
                Assert.Equal(nameof(XiaoLargeLivePage), Enter(24).Item3);
                // A scheduled episode gives no page name.
                Assert.Null(Enter(25).Item3);
            }
        }

        [Fact]
        public void The_episode_list_shows_the_settled_tab_page_by_page_also_after_the_page_is_loaded_again()
        {
            // Every request gets this answer: two pages in all, with one item in the tutorial
            // category and one without a category.
            const string page = "{\"pageInfo\":{\"totalPage\":2,\"currentPage\":1},\"list\":[{\"id\":3,\"category\":\"tutorial\"},{\"id\":4}]}";
            using (var server = new LocalHttpServer(_ => Json(page)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var student = new StudentSummaryVo { Id = 1, Nickname = "A", UserType = UserType.Tutee };
                LiveViewModelLocator.Register<IUserInfoService>(new UserInfoService(student));
                try
                {
                    var uiThread = new UIThread();
                    uiThread.Run(() =>
                    {
                        // As EpisodelistPage does: the finished tab checked, then its first page.
                        var services = new Services();
                        // Setting IsPendingEpisode to false selects the settled status, as the
                        // queries below show.
                        var model = new EpisodeListPageViewModel(student, services, services) { IsPendingEpisode = false };
                        model.RequestEpisode(0);
                        uiThread.RunUntil(() => services.Hidden == 1);
                        Assert.Equal(2, model.TotalPageCount);
                        // The item with a category becomes an episode agenda item, and the one
                        // without becomes a jam agenda item.
                        Assert.IsType<EpisodeAgendaItemVo>(model.FinishedEpisodes[0].StudentAgendaItem);
                        Assert.IsType<LessonJamAgendaItemVo>(model.FinishedEpisodes[1].StudentAgendaItem);
                        Assert.Empty(model.PendingEpisodes);

                        // The page unloads (Cleanup) and loads again: the next page still arrives.
                        model.Cleanup();
                        model.RequestEpisode(1);
                        uiThread.RunUntil(() => services.Hidden == 2);
                        // The second page brings the same two items and the count stays at 2, so
                        // each page replaces the previous one.
                        Assert.Equal(2, model.FinishedEpisodes.Count);
                    });

                    var queries = server.Requests.Select(r => r.Url).ToList();
                    Assert.EndsWith("/tutor-student-episode/win/agendas/current", queries[0].AbsolutePath);
                    Assert.Contains("status=settled&page=0", queries[0].Query);
                    Assert.Contains("status=settled&page=1", queries[1].Query);
                }
                finally
                {
                    SimpleIoc.Default.Unregister<IUserInfoService>();
                }
            }
        }

        [Fact]
        public void A_homework_report_request_fills_its_page_and_its_rewards_follow()
        {
            // The report body holds a homework with status childEnded and an analysis URL, a
            // correct ratio of 66.2 and two answers.
            const string body = "{\"homework\":{\"status\":\"childEnded\",\"analysisUrl\":\"https://a.example/q?i=\"},\"episodeName\":\"Ep\","
                + "\"exerciseReport\":{\"correctRatio\":66.2,\"elapsedTime\":95,\"withSubjectiveQuestion\":false,\"answers\":[{\"questionId\":1},{\"questionId\":2}]},"
                + "\"topRanks\":[{\"rank\":1}]}";
            using (var server = new LocalHttpServer(r => Json(r.Url.AbsolutePath.EndsWith("/report") ? body : "{\"rewardTips\":[{\"score\":5,\"read\":false}]}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var uiThread = new UIThread();
                uiThread.Run(() =>
                {
                    // As LessonHomeworkReportPage does when it loads.
                    var model = new LessonHomeworkReportPageViewModel(7, 8, 9);
                    RewardTipsVo rewards = null;
                    model.ShowRewardDialog = r => rewards = r;
                    model.RequestHomeworkReport();
                    // The report and the reward come in separate requests, so the wait needs both.
                    uiThread.RunUntil(() => rewards != null && model.Answers.Count > 0);

                    Assert.Equal(5, rewards.RewardTips.Single().Score);
                    Assert.True(model.Graded);
                    Assert.False(model.GradedByTeacher);
                    // A ratio of 66.2 shows as 67, so it is rounded up.
                    Assert.Equal(67, model.CorrectRatio);
                    Assert.Equal(2, model.Answers.Count);
                });

                var reportUrl = server.Requests.Single(r => r.Url.AbsolutePath.EndsWith("/users/current/homeworks/7/report")).Url;
                Assert.Contains("lessonId=9&episodeId=8", reportUrl.Query);
                Assert.Single(server.Requests, r => r.Url.AbsolutePath.EndsWith("/episodes/8/homeworks/7/reward"));
            }
        }

        [Fact]
        public void An_exam_report_gives_the_answers_of_its_chapters_its_analysis_prefix_and_the_jam_rewards()
        {
            // The jam report holds two chapters whose answers carry ordinals 0 to 2, with a real
            // score of 7.96 in the second chapter. Any other path gets the rewards.
            using (var server = new LocalHttpServer(r => Json(r.Url.AbsolutePath.EndsWith("/jams/31/report")
                ? "{\"singleQuestionUrlPrefix\":\"https://a.example/s?i=\",\"chapters\":[{\"answerReports\":[{\"ordinal\":0},{\"ordinal\":1}]},{\"realScore\":7.96,\"answerReports\":[{\"ordinal\":2}]}]}"
                : "{\"rewardTips\":[{\"score\":12,\"read\":true}]}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var model = new ExamReportPageViewModel(31, 9);
                // The reward handler is set before the request starts, so the callback cannot be
                // missed. The answers are checked only after it fires.
                var rewards = Run<RewardTipsVo>(ok => { model.ShowRewardDialog = ok; model.RequestJamReport(); });
                Assert.True(rewards.RewardTips.Single().Read);
                // Answers from both chapters are joined into one list, and the zero-based ordinals
                // 0, 1 and 2 display as 1, 2 and 3.
                Assert.Equal(new[] { 1, 2, 3 }, model.Answers.Select(a => a.DisplayOrdinal).ToArray());
                // A score of 7.96 displays as 8.
                Assert.Equal("8", model.JamReport.Chapters[1].DisplayRealScore);
                Assert.Contains("lessonId=9", server.Requests.Single(r => r.Url.AbsolutePath.EndsWith("/jams/31/report")).Url.Query);
                Assert.Single(server.Requests, r => r.Url.AbsolutePath.EndsWith("/tutor-student-jam/win/jams/31/reward"));
            }
        }

        [Fact]
        public void A_failed_exam_report_request_reaches_its_page()
        {
            // Every request fails with status 500.
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text("{}", 500)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // The page registers for the failure when it loads; its WPF body is not built here.
                var page = (ExamReportPage)FormatterServices.GetUninitializedObject(typeof(ExamReportPage));
                var failure = new TaskCompletionSource<HttpMessage>();
                Messenger.Default.Register<HttpMessage>(page, m => failure.TrySetResult(m));
                try
                {
                    new ExamReportPageViewModel(31, 9).RequestJamReport();
                    // The failure reaches the page as an HttpMessage carrying status 500.
                    Assert.Equal(HttpStatusCode.InternalServerError, ApiLayerTests.Await(failure).StatusCode);
                }
                finally
                {
                    // Removes the page's registration whether or not the assertion passed, so
                    // later failure messages do not reach it.
                    Messenger.Default.Unregister(page);
                }
            }
        }
    }
}
