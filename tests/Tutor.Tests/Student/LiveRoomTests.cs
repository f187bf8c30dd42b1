using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using ProtoBuf;
using Tutor.Foundation.Const;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Logic.API;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Foundation.Util.Extension;
using Tutor.Student.MVVM.SubViewModel;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;
using Common = Tutor.Foundation.Proto.CommonProto;
using Large = Tutor.Foundation.Proto.LargeProto;
using Small = Tutor.Foundation.Proto.SmallProto;
using Tutorial = Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Tests.Student
{
    /// <summary>
    /// Command bytes a small-class room receives, handed to its dispatcher as the engine hands them.
    /// </summary>
    [Collection("Local HTTP server as system proxy")] // with the other tests that set the process-wide UI dispatcher
    public class LiveRoomDispatchTests
    {
        /// <summary>
        /// Builds a proto of type T through the caller's fill action and serializes it with its
        /// ProtoTuple framing, so a test states only the fields it cares about before the bytes go
        /// through the unmanaged-memory overload.
        /// </summary>
        internal static void Hand<T>(BaseCommandDispatcher dispatcher, Action<T> fill) where T : IExtensible
        {
            var tuple = new ProtoTuple<T>();
            fill(tuple.Proto);
            Hand(dispatcher, tuple.Serialize());
        }

        internal static void Hand(BaseCommandDispatcher dispatcher, byte[] bytes)
        {
            // HandleCommand takes a pointer and a length as the engine hands them, so the bytes
            // are copied into unmanaged memory first; the block lives only for the call and is
            // freed in finally even if the dispatcher throws.
            var data = Marshal.AllocHGlobal(bytes.Length);
            Marshal.Copy(bytes, 0, data, bytes.Length);
            try
            {
                dispatcher.HandleCommand(data, bytes.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        [Fact]
        public void Reward_bytes_become_a_typed_message_and_other_rooms_commands_are_dropped()
        {
            // The test thread is the UI thread the dispatcher hands messages to.
            DispatcherHelper.Initialize();
            try
            {
                var received = new List<ProtoMessage>();
                // Only the first constructor callback collects messages; the other two get
                // handlers that do nothing, so the test watches a single channel.
                var dispatcher = new SmallCommandDispatcher(received.Add, _ => { }, _ => { });
                // A large-class room info is handed first; the comparison below expects it to
                // yield no message at this small-class dispatcher.
                Hand<Large.RoomInfoProto>(dispatcher, p => { });
                Hand<Small.GiveRewardProto>(dispatcher, p => p.Score = 3);
                // Exactly one message must arrive, so this one comparison checks both that the
                // large-class command was dropped and that the reward was decoded.
                Assert.Equal(new[] { CommandType.SmallGiveReward }, received.Select(m => m.CommandType).ToArray());
                Assert.Equal(3, Assert.IsType<Small.GiveRewardProto>(received[0].ProtoTuple.Proto).Score);
            }
            finally
            {
                // Reset in finally so that a failed assertion does not leave this thread
                // registered as the UI thread for later tests in the collection.
                DispatcherHelper.Reset();
            }
        }
    }

    /// <summary>
    /// A mark during a live class: the mark is added, then its courseware snapshot's image id is
    /// posted to it (ReplayMarkSubViewModel's two calls), through the local server as system proxy.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class LiveMarkTests
    {
        [Fact]
        public void A_live_mark_comes_back_with_its_time_and_gets_the_snapshot_image_id()
        {
            // The stub answers the add-mark POST with npt 61000 and every other request with an
            // empty JSON object, so the first call's result feeds the second call's URL.
            using (var server = new LocalHttpServer(r => LocalHttpServer.Response.Text(r.Url.AbsolutePath.EndsWith("/marks") ? "{\"npt\":61000}" : "{}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var mark = new TaskCompletionSource<ReplayMarkInfoVo>();
                // An error cancels the task, so the wait ends without a result rather than waiting
                // for one that never comes.
                new LiveAddMarkApi(88) { CompleteHandler = m => mark.TrySetResult(m), ErrorHandler = e => mark.TrySetCanceled() }.StartPost();
                var npt = ApiLayerTests.Await(mark).Npt;
                var added = new TaskCompletionSource<bool>();
                // The npt read back from the first answer, 61000, becomes the mark segment of the
                // image URL, as the second path assertion checks.
                new ReplayMarkAddImageApi(88, npt) { CompleteHandler = _ => added.TrySetResult(true), ErrorHandler = e => added.TrySetCanceled() }
                    .StartPost(new ValueWrapper<string>("img-1"));
                ApiLayerTests.Await(added);

                var requests = server.Requests.ToArray();
                Assert.Equal(new[] { "POST", "POST" }, requests.Select(r => r.Method).ToArray());
                Assert.EndsWith("/rooms/88/marks", requests[0].Url.AbsolutePath);
                Assert.EndsWith("/rooms/88/marks/61000/image", requests[1].Url.AbsolutePath);
                // ValueWrapper<string> goes out as an object with a single value property holding
                // the image id.
                Assert.Equal("{\"value\":\"img-1\"}", requests[1].BodyText);
            }
        }
    }

    /// <summary>
    /// Marks through the room's mark part: a mark within five seconds of the last one, by the clock in
    /// a live class and by the replay position in a replay, is refused without a request.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class MarkThrottleTests
    {
        /// <summary>
        /// A class-status source whose class is always started, given to each
        /// ReplayMarkSubViewModel below.
        /// </summary>
        private sealed class StartedClass : IClassStatusAware
        {
            public bool ClassStarted => true;
        }

        [Fact]
        public void A_mark_within_five_seconds_of_the_last_is_refused_unasked_live_and_in_a_replay()
        {
            // Every request gets npt 10000, so the replay mark at 10000 and the next one at 14999
            // are 4999 ms apart, one short of the five-second window.
            using (var server = new LocalHttpServer(r => LocalHttpServer.Response.Text("{\"npt\":10000}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // Counts add-mark POSTs only: the snapshot-image POST that follows each added mark
                // shares the path prefix, so it is left out by its suffix.
                int Marks() => server.Requests.Count(r => r.Method == "POST" && r.Url.AbsolutePath.Contains("/rooms/88/marks") && !r.Url.AbsolutePath.EndsWith("/image"));
                var episode = new EpisodeDataService(new EpisodeDetailVo { Id = 88, Category = EpisodeCategory.XiaoSmall }, false);
                var marks = new ReplayMarkSubViewModel(episode, new StartedClass());

                // The request is seen by polling the server's log for up to 20 seconds rather than
                // by waiting on the call.
                marks.LiveAddMark(new MemoryStream());
                Assert.True(SpinWait.SpinUntil(() => Marks() == 1, 20000));
                // Issued right after the first mark, well inside five seconds, so the throttle's
                // toast text must be set.
                marks.LiveAddMark(new MemoryStream());
                Assert.Equal(ReplayMarkError.Throttled.GetEnumDescription(), marks.MarkFailureToastText);

                // A second view model with a replay-progress proxy, so its throttle is measured by
                // replay position; the mark at 10000 still posts, so the live mark just made does
                // not throttle it.
                var replayMarks = new ReplayMarkSubViewModel(episode, new StartedClass(), PageProxy.Of<IReplayProgressAware>());
                replayMarks.ReplayAddMark(new MemoryStream(), 10000);
                Assert.True(SpinWait.SpinUntil(() => Marks() == 2, 20000));
                // 14999 − 10000 = 4999 ms, inside five seconds, so this mark is refused.
                replayMarks.ReplayAddMark(new MemoryStream(), 14999);
                Assert.Equal(ReplayMarkError.Throttled.GetEnumDescription(), replayMarks.MarkFailureToastText);
            }
        }
    }

    /// <summary>
    /// Stands in for a WPF room page: every call does nothing and returns the default.
    /// </summary>
    internal sealed class PageProxy : RealProxy, IRemotingTypeInfo
    {
        /// <summary>
        /// The proxied interface only seeds RealProxy; CanCastTo lets the transparent proxy be cast
        /// to any interface, which is how Of&lt;T&gt; serves every page and service interface these
        /// tests need.
        /// </summary>
        public PageProxy() : base(typeof(ISmallLivePage)) { }
        public string TypeName { get; set; }
        public bool CanCastTo(Type type, object o) => type.IsInterface;
        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var type = ((MethodInfo)call.MethodBase).ReturnType;
            // Value-type returns get a fresh default instance, and void, reference and interface
            // returns get null, so bool queries read false and counts read zero.
            return new ReturnMessage(type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null, null, 0, call.LogicalCallContext, call);
        }

        /// <summary>
        /// Each call makes a new proxy, so no state is shared between the pages it stands in for.
        /// </summary>
        internal static T Of<T>() => (T)new PageProxy().GetTransparentProxy();
    }

    /// <summary>
    /// Entering a live room as the pages do: the view model LiveViewModelLocator creates asks
    /// the traffic scheduler for the room's servers and connects the engine stand-in with a ticket
    /// built from the answer; what the room server then sends reaches the room's parts.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class LiveRoomEntryTests : IDisposable
    {
        /// <summary>
        /// The id the registered user info service reports; AwaitTicket checks that it reaches the
        /// ticket as user_id, and the one-to-one test uses it for the student's own StartSend.
        /// </summary>
        private const int Me = 7;

        /// <summary>
        /// The scheduler answer served for every request: one room server, two audio edge servers
        /// and one video edge server; AwaitTicket expects the audio count of 2 and the engine
        /// parameters' mode key in the ticket.
        /// </summary>
        private const string Servers = "{\"engineParams\":{\"mode\":1},\"roomServers\":[{\"host\":\"room.example\",\"port\":9000}]," +
            "\"audioEdgeServers\":[{\"host\":\"a.example\"},{\"host\":\"b.example\"}],\"videoEdgeServers\":[{\"host\":\"v.example\"}]}";

        public LiveRoomEntryTests()
        {
            // The engine's events go to the UI thread: here the engine loop's own thread.
            RunInEngineLoop(DispatcherHelper.Initialize);
            // The rooms' courseware agents need the service MainWindow registers at start.
            Tutor.Tests.Logic.Downloads.KeynoteDownloadTests.RegisterApiService();
            // The rooms LiveViewModelLocator builds in these tests get the student from this
            // service; its Id is the Me compared against the ticket.
            LiveViewModelLocator.Register<IUserInfoService>(new UserInfoService(new StudentSummaryVo { Id = Me, Nickname = "小明" }));
        }

        public void Dispose()
        {
            // xUnit makes a new instance and calls Dispose for each test, so the locator
            // registrations and the dispatcher set in the constructor are undone every time.
            LiveViewModelLocator.Reset();
            DispatcherHelper.Reset();
        }

        private static void RunInEngineLoop(Action action)
        {
            // Blocks the test thread until the action has run on the engine loop's thread, so the
            // test only continues after it.
            var done = new TaskCompletionSource<bool>();
            EngineLoop.RunInLoop(() => { action(); done.SetResult(true); });
            ApiLayerTests.Await(done);
        }

        /// <summary>
        /// The smallest episode the room view models need: a teacher with id 1, whom the one-to-one
        /// test's protos name as teacher, and a student room key whose signature must reach the
        /// ticket.
        /// </summary>
        private static EpisodeDetailVo Episode(int id, EpisodeCategory category) => new EpisodeDetailVo
        {
            Id = id,
            Category = category,
            Teacher = new TeacherVo { Id = 1 },
            RoomKey = new Tutor.Foundation.json.RoomKey { UserType = UserType.Student, Signature = "sig" }
        };

        private static TutorEngineAdapter.sylafen.TicketWpf AwaitTicket(LocalHttpServer server, int episodeId)
        {
            Assert.True(SpinWait.SpinUntil(() => Tutor.EngineWrapper.TutorEngineAdapter.LastTicket.id == episodeId, 20000));
            // The engine loop finishes the connection (its callbacks go to the room) before the test goes on.
            RunInEngineLoop(() => { });
            // Single also asserts that the scheduler was asked exactly once.
            var request = server.Requests.Single(r => r.Url.AbsolutePath.EndsWith("/assign/all"));
            Assert.Contains("roomId=" + episodeId, request.Url.Query);
            var ticket = Tutor.EngineWrapper.TutorEngineAdapter.LastTicket;
            // The user id comes from the registered service, the signature from the episode's room
            // key and the audio edge count from the two entries in the scheduler answer.
            Assert.Equal((Me, "sig", 2), (ticket.user_id, ticket.signature, ticket.audio_edge_servers_length));
            Assert.Contains("\"mode\"", ticket.engine_parameters);
            return ticket;
        }

        /// <summary>The room's state as the room server sends it on entry, every part of it present.</summary>
        private static byte[] EntryResult(Small.KeynoteInfoProto keynote = null)
        {
            var tuple = new ProtoTuple<Small.StudentEnterResultProto>();
            // The page state's page id 3 matches the PDF page the courseware test adds, so the
            // entry result points the room at that page.
            tuple.Proto.RoomInfo = new Small.RoomInfoProto
            {
                StartTime = 1,
                KeynoteInfo = keynote,
                PageState = new Small.PageStateProto { PageId = 3, StrokeInfo = new Small.StrokeInfoProto { PageId = 3 } },
                MicState = new Small.RoomMicStateProto(),
                Membership = new Small.MembershipProto(),
                StageInfo = new Small.StageInfoProto(),
                RewardState = new Small.RewardStateProto(),
                PlayingState = new Common.PlayingStateProto(),
                SignInState = new Common.SignInStateProto(),
                FullAttendanceState = new Common.FullAttendanceStateProto()
            };
            tuple.Proto.StudentState = new Small.StudentStateProto();
            tuple.Proto.TeacherInfo = new Small.TeacherInfoProto();
            tuple.Proto.RoomConfig = new Small.RoomConfigProto();
            tuple.Proto.StudentRoomConfig = new Small.StudentRoomConfigProto();
            return tuple.Serialize();
        }

        [Fact]
        public void The_one_to_one_room_connects_the_engine_with_the_servers_the_scheduler_assigns()
        {
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text(Servers)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var room = LiveViewModelLocator.CreateTutorialLivePageViewModel(Episode(71, EpisodeCategory.Tutorial),
                    PageProxy.Of<ILegacyLivePage>(), PageProxy.Of<ILegacyPlayPage>());
                // This starts the scheduler request; the ticket appears only after the answer
                // arrives, which is why AwaitTicket polls.
                room.StartRequestServerContent();
                AwaitTicket(server, 71);

                // The student is in first: the teacher's camera and sending come after the room info, the teacher's alone count.
                void Receive<T>(Action<T> fill) where T : IExtensible
                {
                    var tuple = new ProtoTuple<T>();
                    fill(tuple.Proto);
                    // ReceiveUserData runs on the engine loop, the thread the engine's callbacks
                    // use, and the wrapper returns only after it has finished there.
                    RunInEngineLoop(() => Tutor.EngineWrapper.TutorEngineAdapter.ReceiveUserData(tuple.Serialize()));
                }
                // Teacher 1 matches the episode's teacher id, so the later StartSend from user 1
                // is recognised as the teacher's.
                Receive<Tutorial.RoomInfoProto>(p => p.Teacher = 1);
                Receive<Tutorial.OpenDeviceProto>(p => { p.MediaDeviceType = 1; p.UserId = 1; });
                Receive<Tutorial.StartSendProto>(p => p.UserId = Me);
                Assert.False(room.LiveAssist.IsReceiveVideo);
                Receive<Tutorial.StartSendProto>(p => p.UserId = 1);
                Assert.True(room.LiveAssist.IsReceiveVideo);
            }
        }

        [Fact]
        public void The_large_class_room_enters_with_the_students_team()
        {
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text(Servers)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // The team passed as the student's team is also the only entry in the team list;
                // its id 3 must reach the ticket's team_id.
                var team = new TeamVo { TeamId = 3, Name = "三班" };
                var room = LiveViewModelLocator.CreateXiaoLargeLivePageViewModel(Episode(72, EpisodeCategory.XiaoLarge),
                    team, new List<TeamVo> { team }, null, PageProxy.Of<ILessonLivePage>(), PageProxy.Of<ICountDownTimerService>());
                room.StartRequestServerContent();
                Assert.Equal(3, AwaitTicket(server, 72).team_id);
            }
        }

        [Fact]
        public void The_small_class_room_enters_and_the_entry_result_reaches_the_parts_after_the_courseware()
        {
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text(Servers)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var room = LiveViewModelLocator.CreateXiaoSmallLivePageViewModel(Episode(73, EpisodeCategory.XiaoSmall), PageProxy.Of<ISmallLivePage>());
                room.StartRequestServerContent();
                AwaitTicket(server, 73);

                // The entry result is the only thing received between these two assertions, so it
                // alone moves the class to started.
                Assert.False(room.LessonStatus.ClassStarted);
                RunInEngineLoop(() => Tutor.EngineWrapper.TutorEngineAdapter.ReceiveUserData(EntryResult()));
                Assert.True(room.LessonStatus.ClassStarted);
            }
        }

        [Theory]
        [InlineData(500, "{}")]
        [InlineData(200, "{\"roomServers\":[],\"audioEdgeServers\":[{}],\"videoEdgeServers\":[{}]}")]
        public void A_scheduler_error_or_an_empty_server_list_reaches_the_room_as_an_error_and_connects_nothing(int status, string body)
        {
            // Both cases give the same answer for every path: a 500 with an empty object, or a 200
            // whose room server list is empty.
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text(body, status)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var error = new TaskCompletionSource<ApiErrorMessage>();
                // Registered with this test instance as recipient, so the Unregister in finally
                // removes only this handler.
                Messenger.Default.Register<ApiErrorMessage>(this, m => error.TrySetResult(m));
                try
                {
                    LiveViewModelLocator.CreateXiaoSmallLivePageViewModel(Episode(74, EpisodeCategory.XiaoSmall), PageProxy.Of<ISmallLivePage>())
                        .StartRequestServerContent();
                    // The scheduler's refusal carries its status; an empty list has no message of its own.
                    Assert.Equal(status == 200 ? null : (HttpStatusCode?)HttpStatusCode.InternalServerError, ApiLayerTests.Await(error)?.StatusCode);
                    // The ticket may still hold an earlier test's id; it only must not hold this
                    // episode's, which shows no engine connection was made.
                    Assert.NotEqual(74, Tutor.EngineWrapper.TutorEngineAdapter.LastTicket.id);
                }
                finally
                {
                    Messenger.Default.Unregister<ApiErrorMessage>(this);
                }
            }
        }

        [Fact]
        public void A_courseware_file_failing_its_md5_check_on_every_server_is_a_failed_download_of_the_room()
        {
            // A random episode id and resource id keep this run's PDF cache path apart from files
            // left by earlier runs, which the File.Exists check at the end would otherwise see.
            var episodeId = new Random().Next(100000, 900000);
            var resourceId = Guid.NewGuid().ToString("N");
            // Routes by path: the scheduler answer, then the courseware resource info, then the
            // file's five bytes, and a 404 for anything else.
            using (var server = new LocalHttpServer(r =>
                r.Url.AbsolutePath.EndsWith("/assign/all") ? LocalHttpServer.Response.Text(Servers)
                : r.Url.AbsolutePath.EndsWith("/resource-info") ? LocalHttpServer.Response.Text($"[{{\"resourceId\":\"{resourceId}\",\"length\":5,\"md5\":\"00000000000000000000000000000000\"}}]")
                : r.Url.AbsolutePath.EndsWith(resourceId) ? new LocalHttpServer.Response { Body = Encoding.ASCII.GetBytes("%PDF-") }
                : LocalHttpServer.Response.Text("", 404, "text/plain")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var room = LiveViewModelLocator.CreateXiaoSmallLivePageViewModel(Episode(episodeId, EpisodeCategory.XiaoSmall), PageProxy.Of<ISmallLivePage>());
                room.StartRequestServerContent();
                AwaitTicket(server, episodeId);

                var section = new Small.SectionProto { Id = 1 };
                // One PDF page whose resource id is the one the stub serves, in one section of one
                // keynote, so exactly one file is downloaded.
                section.Page.Add(new Small.PageProto { Id = 3, Type = (int)PageType.Pdf, ResourceId = resourceId });
                var keynote = new Small.KeynoteInfoProto { Id = 1 };
                keynote.Section.Add(section);
                RunInEngineLoop(() => Tutor.EngineWrapper.TutorEngineAdapter.ReceiveUserData(EntryResult(keynote)));

                // AllDownloadAttempted turns true once every download has been tried; the
                // 30-second bound leaves room for the attempts across servers.
                Assert.True(SpinWait.SpinUntil(() => room.PdfContent.AllDownloadAttempted, 30000));
                // Each server in turn was tried before the download counted as failed (the last two share
                // one address); nothing is kept.
                Assert.Equal(3, server.Requests.Where(r => r.Url.AbsolutePath.EndsWith(resourceId)).Select(r => r.Url.ToString()).Distinct().Count());
                // The file would be stored under the PDF cache folder by episode id and resource
                // id; its absence shows that the rejected bytes were not saved.
                Assert.False(File.Exists(Path.Combine(FileHelper.GetPdfCacheFolder(), episodeId.ToString(), resourceId)));
            }
        }
    }
}
