using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Threading;
using ProtoBuf;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Thread;
using Tutor.Logic.API;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;
using Large = Tutor.Foundation.Proto.LargeProto;
using Small = Tutor.Foundation.Proto.SmallProto;

namespace Tutor.Tests.Student
{
    /// <summary>
    /// Command bytes a small-class room receives, handed to its dispatcher as the engine hands them.
    /// </summary>
    [Collection("Local HTTP server as system proxy")] // with the other tests that set the process-wide UI dispatcher
    public class LiveRoomDispatchTests
    {
        internal static void Hand<T>(BaseCommandDispatcher dispatcher, Action<T> fill) where T : IExtensible
        {
            var tuple = new ProtoTuple<T>();
            fill(tuple.Proto);
            Hand(dispatcher, tuple.Serialize());
        }

        internal static void Hand(BaseCommandDispatcher dispatcher, byte[] bytes)
        {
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
        public void Chat_ban_and_reward_bytes_become_typed_messages_and_other_rooms_commands_are_dropped()
        {
            // The test thread is the UI thread the dispatcher hands messages to.
            DispatcherHelper.Initialize();
            try
            {
                var received = new List<ProtoMessage>();
                var dispatcher = new SmallCommandDispatcher(received.Add, _ => { }, _ => { });
                Hand<Small.SendMessageProto>(dispatcher, p => { p.UserId = 5; p.Content = "老师好"; });
                Hand<Large.RoomInfoProto>(dispatcher, p => { });
                Hand<Small.BanProto>(dispatcher, p => p.UserId = 6);
                Hand<Small.GiveRewardProto>(dispatcher, p => p.Score = 3);
                Assert.Equal(new[] { CommandType.SmallSendMessage, CommandType.SmallBan, CommandType.SmallGiveReward },
                    received.Select(m => m.CommandType).ToArray());
                var chat = Assert.IsType<Small.SendMessageProto>(received[0].ProtoTuple.Proto);
                Assert.Equal("老师好", chat.Content);
                Assert.Equal(5, chat.UserId);
                Assert.Equal(6, Assert.IsType<Small.BanProto>(received[1].ProtoTuple.Proto).UserId);
                Assert.Equal(3, Assert.IsType<Small.GiveRewardProto>(received[2].ProtoTuple.Proto).Score);
            }
            finally
            {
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
            using (var server = new LocalHttpServer(r => LocalHttpServer.Response.Text(r.Url.AbsolutePath.EndsWith("/marks") ? "{\"npt\":61000}" : "{}")))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var mark = new TaskCompletionSource<ReplayMarkInfoVo>();
                new LiveAddMarkApi(88) { CompleteHandler = m => mark.TrySetResult(m), ErrorHandler = e => mark.TrySetCanceled() }.StartPost();
                var npt = ApiLayerTests.Await(mark).Npt;
                var added = new TaskCompletionSource<bool>();
                new ReplayMarkAddImageApi(88, npt) { CompleteHandler = _ => added.TrySetResult(true), ErrorHandler = e => added.TrySetCanceled() }
                    .StartPost(new ValueWrapper<string>("img-1"));
                ApiLayerTests.Await(added);

                var requests = server.Requests.ToArray();
                Assert.Equal(new[] { "POST", "POST" }, requests.Select(r => r.Method).ToArray());
                Assert.EndsWith("/rooms/88/marks", requests[0].Url.AbsolutePath);
                Assert.EndsWith("/rooms/88/marks/61000/image", requests[1].Url.AbsolutePath);
                Assert.Equal("{\"value\":\"img-1\"}", requests[1].BodyText);
            }
        }
    }

    /// <summary>
    /// Entering a live room (J9-J11): the agent asks the traffic scheduler for the room's servers and
    /// connects the engine stand-in with a ticket built from the answer.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class LiveRoomEntryTests
    {
        private static Tutor.Logic.Agent.LiveEnterRoomAgent Agent(TaskCompletionSource<ApiErrorMessage> result)
        {
            var episode = new EpisodeDetailVo
            {
                Id = 77,
                Category = EpisodeCategory.XiaoSmall,
                RoomKey = new Tutor.Foundation.json.RoomKey { UserType = UserType.Student, Signature = "sig" }
            };
            var dispatcher = new SmallCommandDispatcher(_ => { }, _ => { }, _ => { });
            return new Tutor.Logic.Agent.LiveEnterRoomAgent(episode, dispatcher, 5)
            {
                CompleteHandler = () => result.TrySetResult(null),
                ErrorHandler = e => result.TrySetResult(e)
            };
        }

        [Fact]
        public void The_agent_connects_the_engine_with_the_servers_the_scheduler_assigns()
        {
            const string servers = "{\"engineParams\":{\"mode\":1},\"roomServers\":[{\"host\":\"room.example\",\"port\":9000}]," +
                "\"audioEdgeServers\":[{\"host\":\"a.example\"},{\"host\":\"b.example\"}],\"videoEdgeServers\":[{\"host\":\"v.example\"}]}";
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text(servers)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // The engine's events go to the UI thread: here the engine loop's own thread.
                var ready = new TaskCompletionSource<bool>();
                EngineLoop.RunInLoop(() => { DispatcherHelper.Initialize(); ready.SetResult(true); });
                ApiLayerTests.Await(ready);
                try
                {
                    var result = new TaskCompletionSource<ApiErrorMessage>();
                    Agent(result).StartAgent();
                    Assert.Null(ApiLayerTests.Await(result));

                    var request = server.Requests.Single(r => r.Url.AbsolutePath.EndsWith("/assign/all"));
                    Assert.Contains("77", request.Url.Query);
                    for (int i = 0; i < 100 && Tutor.EngineWrapper.TutorEngineAdapter.LastTicket.id != 77; i++)
                    {
                        System.Threading.Thread.Sleep(50);
                    }
                    var ticket = Tutor.EngineWrapper.TutorEngineAdapter.LastTicket;
                    Assert.Equal(77, ticket.id);
                    Assert.Equal(5, ticket.user_id);
                    Assert.Equal("sig", ticket.signature);
                    Assert.Equal(2, ticket.audio_edge_servers_length);
                    Assert.Contains("\"mode\"", ticket.engine_parameters);
                }
                finally
                {
                    DispatcherHelper.Reset();
                }
            }
        }

        [Fact]
        public void A_scheduler_error_reaches_the_room_as_an_api_error()
        {
            using (var server = new LocalHttpServer(_ => LocalHttpServer.Response.Text("{}", 500)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var result = new TaskCompletionSource<ApiErrorMessage>();
                Agent(result).StartAgent();
                Assert.NotNull(ApiLayerTests.Await(result));
            }
        }
    }
}
