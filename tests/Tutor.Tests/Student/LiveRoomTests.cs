using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Threading;
using ProtoBuf;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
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
    public class LiveRoomDispatchTests
    {
        internal static void Hand<T>(BaseCommandDispatcher dispatcher, Action<T> fill) where T : IExtensible
        {
            var tuple = new ProtoTuple<T>();
            fill(tuple.Proto);
            var bytes = tuple.Serialize();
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
}
