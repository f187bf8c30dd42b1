/*
 * Drives the student room's sub view models the way the engine does: each test wraps a sub view
 * model's OnProtoMessage in a Small or Large command dispatcher, hands it serialized protos and
 * checks the resulting state. What the student sends is checked in one of two ways: by comparing
 * the engine adapter's last sent user data with bytes built the same way, or by requests caught by
 * a local HTTP server set as the system proxy. The constructor registers the user, episode, role
 * and team services before each test, and Dispose resets them, so every test starts from the same
 * registrations. The xUnit collection keeps these tests from running in parallel with others
 * sharing the proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using GalaSoft.MvvmLight.Threading;
using ProtoBuf;
using Tutor.EngineWrapper;
using Tutor.Foundation.Json;
using RoomKey = Tutor.Foundation.json.RoomKey;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Service;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.Model;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;
using Common = Tutor.Foundation.Proto.CommonProto;
using Large = Tutor.Foundation.Proto.LargeProto;
using Small = Tutor.Foundation.Proto.SmallProto;

namespace Tutor.Tests.Student
{
    /// <summary>
    /// A student (id 7, team 3) in a room: command bytes go through the room's dispatcher into the
    /// sub view models, as the engine hands them; what the student sends leaves as command bytes.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class RoomViewModelTests : IDisposable
    {
        /// <summary>
        /// The user id registered in the constructor; tests give it to a proto's user id to make a
        /// ban or state apply to this student, and another id to show it is ignored.
        /// </summary>
        private const int Me = 7;
        /// <summary>
        /// Serves both as the student's team and as the only team in the room's list.
        /// </summary>
        private static readonly TeamVo MyTeam = new TeamVo { TeamId = 3, Name = "三班" };

        /// <summary>
        /// xUnit builds a new instance per test, so these registrations are made afresh each time.
        /// </summary>
        public RoomViewModelTests()
        {
            // Gives view-model code that goes through DispatcherHelper a dispatcher to use.
            DispatcherHelper.Initialize();
            var episode = new EpisodeDetailVo { Id = 88, Teacher = new TeacherVo { Id = 1 }, RoomKey = new RoomKey { UserType = UserType.Student } };
            // One LessonDataService instance backs the episode, role and team services registered
            // below.
            var room = new LessonDataService(episode, false, MyTeam, new List<TeamVo> { MyTeam });
            LiveViewModelLocator.Register<IUserInfoService>(new UserInfoService(new StudentSummaryVo { Id = Me, Nickname = "小明" }));
            LiveViewModelLocator.Register<IEpisodeService>(room);
            LiveViewModelLocator.Register<IUserRoleService>(room);
            LiveViewModelLocator.Register<ITeamService>(room);
        }

        /// <summary>
        /// Undoes the constructor after each test so the next test's registrations start from
        /// empty.
        /// </summary>
        public void Dispose()
        {
            LiveViewModelLocator.Reset();
            DispatcherHelper.Reset();
        }

        /// <summary>
        /// Both overloads forward to the shared helper in LiveRoomDispatchTests, so bytes reach the
        /// dispatcher as the engine would deliver them.
        /// </summary>
        private static void Hand<T>(BaseCommandDispatcher dispatcher, Action<T> fill) where T : IExtensible =>
            LiveRoomDispatchTests.Hand(dispatcher, fill);

        private static void Hand(BaseCommandDispatcher dispatcher, byte[] bytes) => LiveRoomDispatchTests.Hand(dispatcher, bytes);

        /// <summary>
        /// Fills a fresh ProtoTuple's proto and serializes it, giving the exact bytes a view model
        /// should produce for the same proto.
        /// </summary>
        private static byte[] Bytes<T>(Action<T> fill) where T : IExtensible
        {
            var tuple = new ProtoTuple<T>();
            fill(tuple.Proto);
            return tuple.Serialize();
        }

        /// <summary>
        /// Polls for up to five seconds until the last sent user data equals the expected bytes; a
        /// null last send counts as an empty array so the comparison never throws.
        /// </summary>
        private static void AssertSent(byte[] expected)
        {
            Assert.True(SpinWait.SpinUntil(
                () => expected.SequenceEqual(Tutor.EngineWrapper.TutorEngineAdapter.LastSentUserData ?? new byte[0]), 5000));
        }

        [Fact]
        public void A_chat_line_leaves_as_the_students_send_message_proto_the_next_waits_two_seconds_and_a_ban_clears_the_input()
        {
            // The small room as its page creates it (the page itself is WPF: a proxy answers for it).
            // The room's courseware agent needs the service MainWindow registers at start.
            Tutor.Tests.Logic.Downloads.KeynoteDownloadTests.RegisterApiService();
            // Builds the whole small room, but with a proxy standing in for the WPF page.
            var room = LiveViewModelLocator.CreateXiaoSmallLivePageViewModel(
                new EpisodeDetailVo { Id = 88, Teacher = new TeacherVo { Id = 1 }, RoomKey = new RoomKey { UserType = UserType.Student } },
                PageProxy.Of<ISmallLivePage>());
            var chat = room.Chat;
            try
            {
                // The chat line reaches the engine adapter only while a command client runs, so
                // the client is started here and stopped in the finally block.
                CommandClientFactory.StartCommandClient(new CommandClientConfig(), new CommandClientCallbacks());
                try
                {
                    // Keeps the previous reference so the wait below detects any new send, not a
                    // particular value.
                    var before = Tutor.EngineWrapper.TutorEngineAdapter.LastSentUserData;
                    chat.SendChatMessage("老师好");
                    Assert.True(SpinWait.SpinUntil(() => Tutor.EngineWrapper.TutorEngineAdapter.LastSentUserData != before, 5000));
                }
                finally
                {
                    CommandClientFactory.StopCommandClient();
                }
                var sent = new List<ProtoMessage>();
                // Decodes the sent bytes with a dispatcher whose first callback collects messages;
                // Assert.Single then proves the send held exactly one proto.
                Hand(new SmallCommandDispatcher(sent.Add, _ => { }, _ => { }), Tutor.EngineWrapper.TutorEngineAdapter.LastSentUserData);
                var proto = Assert.IsType<Small.SendMessageProto>(Assert.Single(sent).ProtoTuple.Proto);
                Assert.Equal(("老师好", Me, "小明", (int)UserType.Student), (proto.Content, proto.UserId, proto.Nickname, proto.UserRole));

                // What the page does after a line: the next one is refused until the timer lets it go.
                var clock = Stopwatch.StartNew();
                // Starting the timer drops Sendable at once; the lower bound of 1900 ms allows
                // some slack around the two-second wait.
                chat.RefreshSendTimer();
                Assert.False(chat.Sendable);
                Assert.True(SpinWait.SpinUntil(() => chat.Sendable, 5000));
                Assert.InRange(clock.ElapsedMilliseconds, 1900, 5000);

                var dispatcher = new SmallCommandDispatcher(chat.OnProtoMessage, _ => { }, _ => { });
                chat.ChatMessage = "再说一句";
                // A ban of user 21 leaves both the flag and the typed text alone; only the ban for
                // Me sets IsBaned and empties the input, and the unban clears the flag.
                Hand<Small.BanProto>(dispatcher, p => p.UserId = 21);
                Assert.Equal((false, "再说一句"), (chat.IsBaned, chat.ChatMessage));
                Hand<Small.BanProto>(dispatcher, p => p.UserId = Me);
                Assert.Equal((true, ""), (chat.IsBaned, chat.ChatMessage));
                Hand<Small.UnbanProto>(dispatcher, p => p.UserId = Me);
                Assert.False(chat.IsBaned);
            }
            finally
            {
                // Not room.Cleanup(): the courseware part's cleanup renders WPF bitmaps.
                chat.Cleanup();
                // Cleanup and then Dispose on the chat part alone.
                chat.Dispose();
            }
        }

        [Fact]
        public void A_ban_of_the_student_reaches_the_status_bar_and_bans_of_others_do_not()
        {
            // Provider hands the sub view model an empty page model; of the dispatcher's four
            // callbacks, only the first is used here.
            var status = new StatusSubViewModel(new Provider(new SmallRoomPageModel()));
            var dispatcher = new LargeCommandDispatcher(status.OnProtoMessage, _ => { }, _ => { }, _ => { });

            // Same team 3 in both bans, so only the user id separates the ignored ban from the
            // applied one.
            Hand<Large.BanProto>(dispatcher, p => { p.UserId = 21; p.TeamId = 3; });
            Assert.False(status.IsBaned);
            Hand<Large.BanProto>(dispatcher, p => { p.UserId = Me; p.TeamId = 3; });
            Assert.True(status.IsBaned);
            Hand<Large.UnbanProto>(dispatcher, p => { p.UserId = Me; p.TeamId = 3; });
            Assert.False(status.IsBaned);
        }

        [Fact]
        public void Raising_a_hand_applies_for_the_mic_then_cancels_and_a_closed_queue_drops_the_application()
        {
            var mic = new LargeMicSubViewModel();
            var dispatcher = new LargeCommandDispatcher(mic.OnProtoMessage, _ => { }, _ => { }, _ => { });
            // The entry comes from the registered user 7 and team 3.
            var me = mic.MyUserEntry();
            Assert.Equal((Me, 3), (me.UserId, me.TeamId));

            // Opens the mic queue; only then can the mic command apply.
            Hand<Large.RoomApplyMicStateProto>(dispatcher, p => { p.On = true; p.ApplyCount = 2; });
            Assert.True(mic.IsMicqueueOn);
            CommandClientFactory.StartCommandClient(new CommandClientConfig(), new CommandClientCallbacks());
            try
            {
                // While not applying, the command sends ApplyMicProto. Once UserMicStateProto
                // reports Applied, the same command sends CancelMicProto, whose target entry is
                // the student's own.
                mic.MicCommand.Execute(null);
                AssertSent(Bytes<Large.ApplyMicProto>(p => p.UserEntry = mic.MyUserEntry()));

                Hand<Large.UserMicStateProto>(dispatcher, p => { p.Applied = true; p.ApplyIndex = 2; });
                Assert.Equal((true, 2), (mic.IsApplyingMic, mic.ApplyIndex));
                mic.MicCommand.Execute(null);
                AssertSent(Bytes<Large.CancelMicProto>(p => { p.UserEntry = mic.MyUserEntry(); p.TargetUserEntry = p.UserEntry; }));
            }
            finally
            {
                CommandClientFactory.StopCommandClient();
            }

            // The client is already stopped; closing the queue must clear the pending application
            // as well as the queue flag.
            Hand<Large.RoomApplyMicStateProto>(dispatcher, p => p.On = false);
            Assert.Equal((false, false), (mic.IsMicqueueOn, mic.IsApplyingMic));
        }

        [Fact]
        public void A_reward_rank_shows_only_when_it_is_the_rooms_current_rank_and_score_updates_animate_after_the_first()
        {
            // The earlier rank's answer comes last.
            using (var server = new LocalHttpServer(r => r.Url.AbsolutePath.EndsWith("/5")
                ? LocalHttpServer.Response.Text("{\"id\":5,\"rewardRankingItems\":[{\"ranking\":1,\"score\":9}]}")
                : Delayed(LocalHttpServer.Response.Text("{\"id\":4,\"rewardRankingItems\":[]}"))))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var model = new SmallRoomPageModel { RoomInfo = new Small.RoomInfoProto() };
                var reward = new SmallRewardSubViewModel(SimpleIocEpisode(), null, new Provider(model));
                var animations = 0;
                reward.AwardAnimation = () => animations++;
                var dispatcher = new SmallCommandDispatcher(reward.OnProtoMessage, _ => { }, _ => { });

                Hand<Small.RewardStateProto>(dispatcher, p => p.RankId = 4);
                Hand<Small.RewardStateProto>(dispatcher, p => p.RankId = 5);
                // The 1500 ms sleep lets the delayed rank 4 answer land; the items still show rank
                // 5's score 9, so an answer for a rank that is no longer current is dropped.
                Assert.True(SpinWait.SpinUntil(() => reward.RewardRankVisible, 20000));
                Thread.Sleep(1500);
                Assert.Equal(new[] { 9 }, reward.RewardRankingItems.Select(i => i.Score).ToArray());

                // Scores 3 then 5 leave OriAwardCount 3, AwardCount 5 and one animation: the first
                // update sets the count without animating.
                Hand<Common.UserRewardUpdatedProto>(dispatcher, p => p.TotalScore = 3);
                Hand<Common.UserRewardUpdatedProto>(dispatcher, p => p.TotalScore = 5);
                Assert.Equal((3, 5, 1), (reward.OriAwardCount, reward.AwardCount, animations));

                // Rank id 0 hides the rank.
                Hand<Small.RewardStateProto>(dispatcher, p => p.RankId = 0);
                Assert.False(reward.RewardRankVisible);
            }
        }

        [Fact]
        public void An_english_quiz_answer_is_posted_once_to_the_students_team_while_the_quiz_is_started()
        {
            using (var server = new LocalHttpServer(r => LocalHttpServer.Response.Text("{}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var quiz = new StudentSingleEnglishQuizSubViewModel(SimpleIocEpisode(), SimpleIocTeam(), new Provider(new SmallRoomPageModel()), null, null);
                var dispatcher = new LargeCommandDispatcher(quiz.OnProtoMessage, _ => { }, _ => { }, _ => { });
                // Submitted before any quiz state arrives, so no post may follow.
                quiz.SubmitQuizAnswer(0);

                // Quiz 61 becomes available with state 100, which brings up the four options A to
                // D.
                Hand<Large.SingleQuestionQuizStateProto>(dispatcher, p => { p.QuizId = 61; p.Available = true; p.State = 100; });
                Assert.Equal("ABCD", string.Concat(quiz.Options.Select(o => o.Text)));
                // Two answers in a row; only the first, answer 1, may be posted.
                quiz.SubmitQuizAnswer(1);
                quiz.SubmitQuizAnswer(2);

                // As ApiLayerTests: the first request of the run may take long. (Real-time logs may post too.)
                Func<LocalHttpServer.Request[]> answers = () => server.Requests.Where(r => r.Url.AbsolutePath.EndsWith("/english-exercise")).ToArray();
                Assert.True(SpinWait.SpinUntil(() => answers().Length == 1, 20000));
                // Gives a second post time to show up before Assert.Single checks that there is
                // only one.
                Thread.Sleep(300);
                var request = Assert.Single(answers());
                // Episode 88, team 3 and quiz 61 all appear in the path.
                Assert.EndsWith("/rooms/88/teams/3/quizzes/61/english-exercise", request.Url.AbsolutePath);
                Assert.Equal("{\"answer\":1}", request.BodyText);
            }
        }

        [Fact]
        public void A_shown_speaking_card_is_raised_and_a_started_one_asks_for_the_score()
        {
            using (var server = new LocalHttpServer(r => LocalHttpServer.Response.Text("{}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // The role service is read back from SimpleIoc.Default.
                var role = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IUserRoleService>();
                var speaking = new SpeakingSubViewModel(SimpleIocEpisode(), null, role, new SpeakingPage(), MyTeam.TeamId);
                var shown = 0;
                speaking.ShowSpeakingCardAction = () => shown++;

                // Showed calls ShowSpeakingCardAction once and sets SpeakingShowed. Started for
                // the same card does not call it again, but asks for the score at
                // speaking-cards/12/speaking.
                speaking.OnLiveSpeakingState(new Common.SpeakingStateProto { CardId = 12, State = (int)Common.SpeakingCardStatus.Showed });
                Assert.Equal((1, true), (shown, speaking.SpeakingShowed));
                speaking.OnLiveSpeakingState(new Common.SpeakingStateProto { CardId = 12, State = (int)Common.SpeakingCardStatus.Started });
                Assert.True(SpinWait.SpinUntil(() => server.Requests.Any(r => r.Url.AbsolutePath.EndsWith("/speaking-cards/12/speaking")), 20000));
                Assert.Equal(1, shown);
            }
        }

        private static ITeamService SimpleIocTeam() => GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<ITeamService>();

        /// <summary>
        /// Sleeps on the server's handler before answering, holding that one response back by 500
        /// ms.
        /// </summary>
        private static LocalHttpServer.Response Delayed(LocalHttpServer.Response response)
        {
            Thread.Sleep(500);
            return response;
        }

        private static IEpisodeService SimpleIocEpisode() => GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IEpisodeService>();

        // The courseware at a speaking section: the speaking part reads nothing else of it.
        private sealed class SpeakingPage : IKeynoteAware
        {
            /// <summary>
            /// Only CurrentSection carries data; the other members return null, zero or default.
            /// </summary>
            public Tutor.Foundation.Proto.Interface.ISectionProto CurrentSection { get; } = new Large.SectionProto { SpeakingText = "Good morning" };
            public Tutor.Foundation.Proto.Interface.IPageProto CurrentPage => null;
            public int CurrentQuestionId => 0;
            public Tutor.Foundation.Const.ContinuousQuizType ContinousQuizType => default;
            public int CurrentQuizPageId => 0;
            public void ShowPage(int pageId) { }
            public List<int> CurrentContinousQuizPageIds => null;
            public List<Large.SectionProto> QuestionSections => null;
            public List<Large.SectionProto> CurrentContinousQuizSection => null;
            public int GetOptionCount() => 0;
            public int GetCorrectOptionIndex() => 0;
            public int GetPageId() => 0;
        }

        /// <summary>
        /// Exposes a given page model as DataModel, so sub view models can read it without a page.
        /// </summary>
        private sealed class Provider : Tutor.Logic.ViewModel.IDataModelProvider<SmallRoomPageModel>
        {
            public Provider(SmallRoomPageModel model) { DataModel = model; }
            public SmallRoomPageModel DataModel { get; }
        }
    }
}
