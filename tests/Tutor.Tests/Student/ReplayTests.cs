using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Threading;
using ProtoBuf;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Thread;
using Tutor.Logic.API;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.Model;
using Tutor.Student.Replay;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;
using Tutorial = Tutor.Foundation.Proto.TutorProto;
using Engine = Tutor.EngineWrapper.TutorEngineAdapter;

namespace Tutor.Tests.Student
{
    /// <summary>Replays (J12): replay info, chunk download and cache, packet order and dispatch.</summary>
    [Collection("Local HTTP server as system proxy")]
    public class ReplayTests
    {
        /// <summary>Big-endian ints, longs and raw bytes, as the replay data is laid out.</summary>
        private static byte[] Be(params object[] values)
        {
            var bytes = new List<byte>();
            foreach (var value in values)
            {
                var raw = value as byte[] ?? (value is int i ? BitConverter.GetBytes(i) : BitConverter.GetBytes((long)value));
                bytes.AddRange(value is byte[] ? raw : raw.Reverse());
            }
            return bytes.ToArray();
        }

        /// <summary>Chunk start npts per type, in the order AudioRtp, AudioRtcp, VideoRtp, VideoRtcp, UserData.</summary>
        private static EpisodeReplayInfoVo Info(int episodeId, long duration, params long[][] chunks)
        {
            var media = new List<object> { episodeId, duration };
            foreach (var starts in chunks)
            {
                media.Add(starts.Length);
                media.AddRange(starts.Cast<object>());
            }
            media.Add(new byte[] { 9, 9 });
            return new EpisodeReplayInfoVo { Id = episodeId, DataVersion = 2, LivecastTimestamp = 1000, DurationMs = duration, MediaInfo = Convert.ToBase64String(Be(media.ToArray())) };
        }

        private static ReplayDataOssToken Token(string bucket, string sylafenToken) => new ReplayDataOssToken
        {
            OssEndpoint = "http://oss.example", BucketName = bucket, SylafenToken = sylafenToken,
            OssCredential = new OssCredential { OssAccessKeyId = "id", OssAccessKeySecret = "secret", OssSecurityToken = "st", ExpireTime = DateTime.UtcNow.AddHours(1) }
        };

        private static byte[] UserProto(int tag)
        {
            using (var stream = new MemoryStream())
            {
                stream.WriteByte(0x01);
                Serializer.Serialize(stream, new Tutorial.RoomInfoProto { Teacher = tag });
                return stream.ToArray();
            }
        }

        [Fact]
        public void Entering_a_replay_plays_the_newest_compatible_version_on_the_replay_engine_and_a_failure_reaches_the_error_handler()
        {
            var mediaInfo = Info(31, 3000, new long[0], new long[0], new long[0], new long[0], new long[] { 0, 1000 }).MediaInfo;
            using (var server = new LocalHttpServer(request =>
                request.Url.AbsolutePath.EndsWith("/compatible-info") ? LocalHttpServer.Response.Text("{\"compatibleVersions\":[1,3,2]}")
                : request.Url.AbsolutePath.EndsWith("/episodes/31/versional-replay") ? LocalHttpServer.Response.Text("{\"id\":31,\"durationMs\":3000,\"dataVersion\":3,\"mediaInfo\":\"" + mediaInfo + "\"}")
                : LocalHttpServer.Response.Text("{\"message\":\"no replay\"}", 500)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // Either the replay info, handed on once the replay engine is in place, or the error.
                Func<int, object> enter = id =>
                {
                    var result = new TaskCompletionSource<object>();
                    new ReplayEnterRoomAgent(new EpisodeDetailVo { Id = id }, new TutorialCommandDispatcher(null, null, null))
                    {
                        CompleteHandler = info => result.TrySetResult(EngineManager.ReplayEngineTuple != null ? info : null),
                        ErrorHandler = e => result.TrySetResult(e)
                    }.StartAgent();
                    return ApiLayerTests.Await(result);
                };
                try
                {
                    var info = Assert.IsType<EpisodeReplayInfoVo>(enter(31));
                    Assert.Equal((31, 3000L, 3, mediaInfo), (info.Id, info.DurationMs, info.DataVersion, info.MediaInfo));
                    Func<Uri> replayInfoUrl = () => server.Requests.Last(r => r.Url.AbsolutePath.EndsWith("/versional-replay")).Url;
                    Assert.Contains("dataVersion=3", replayInfoUrl().Query);

                    var message = Assert.IsType<ApiErrorMessage>(enter(32));
                    Assert.Equal(typeof(ReplayInfoApi), message.ApiType);
                    Assert.Equal("no replay", message.ErrorMessage);
                    Assert.EndsWith("/episodes/32/versional-replay", replayInfoUrl().AbsolutePath);
                }
                finally
                {
                    var destroyed = new TaskCompletionSource<bool>();
                    EngineLoop.RunInLoop(() => { EngineManager.Destroy(); destroyed.SetResult(true); });
                    ApiLayerTests.Await(destroyed);
                }
            }
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(999, 0)]
        [InlineData(1000, 1)]
        [InlineData(2500, 2)]
        [InlineData(3001, -1)]
        public void The_chunk_index_at_an_npt_is_the_last_chunk_starting_at_or_before_it(long npt, int index)
        {
            var agent = new ReplayDataAgent(Info(33, 3000, new long[0], new long[0], new long[0], new long[0], new long[] { 0, 1000, 2000 }));

            Assert.Equal(index, agent.GetUserDataChunkIndexAtNpt(npt));
        }

        [Fact]
        public void An_expired_oss_token_is_refreshed_once_then_the_fallback_server_is_used()
        {
            var info = Info(34, 3000, new long[0], new long[0], new long[0], new long[0], new long[] { 0 });
            info.ReplayDataOssToken = Token("bkt", "t1");
            using (var server = new LocalHttpServer(request =>
                request.Url.AbsolutePath.EndsWith("/oss-token") ? LocalHttpServer.Response.Text("{\"ossEndpoint\":\"http://oss.example\",\"bucketName\":\"bkt2\",\"sylafenToken\":\"t2\",\"ossCredential\":{\"ossAccessKeyId\":\"id2\",\"ossAccessKeySecret\":\"s2\"}}")
                : request.Url.Host.EndsWith("oss.example") ? LocalHttpServer.Response.Text("", 403)
                : new LocalHttpServer.Response { Body = new byte[] { 7, 7 } }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var data = new ReplayDataDownloader(info, "34/2/1000/user-data-chunks/0", 34, ReplayDataChunkType.UserData, 0).DownloadSync();

                Assert.Equal(new byte[] { 7, 7 }, data);
                var urls = server.Requests.Select(r => r.Url).ToList();
                Assert.Equal(4, urls.Count);
                Assert.Equal("bkt.oss.example", urls[0].Host);
                Assert.Equal("/34/2/1000/user-data-chunks/0", urls[0].AbsolutePath);
                Assert.Contains("Signature=", urls[0].Query);
                Assert.EndsWith("&sylafenToken=t1", urls[0].Query);
                Assert.EndsWith("/episodes/34/versional-replay/oss-token", urls[1].AbsolutePath);
                Assert.Equal("bkt2.oss.example", urls[2].Host);
                Assert.EndsWith("/episodes/34/versional-replay/user-data-chunks/0", urls[3].AbsolutePath);
                Assert.Contains("dataVersion=2", urls[3].Query);
                Assert.Equal("t2", info.ReplayDataOssToken.SylafenToken);
            }
        }

        [Fact]
        public void A_cached_chunk_is_served_without_the_network_until_its_md5_no_longer_matches()
        {
            var served = new byte[] { 1, 2, 3 };
            var info = Info(35, 3000, new long[0], new long[0], new long[0], new long[0], new long[] { 0 });
            info.CHF = 1;
            info.UserDataChunkChv = new List<string> { Md5.ComputeStream(new MemoryStream(served)) };
            info.ReplayDataOssToken = Token("bkt", "t1");
            File.Delete(ReplayDataCacheManager.GetInstance().GetCachedChunkDataPath("35/2/1000/user-data-chunks/0"));
            using (var server = new LocalHttpServer(_ => new LocalHttpServer.Response { Body = served }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var agent = new ReplayDataAgent(info);

                Assert.Equal(served, agent.DownloadReplayChunkSync(35, ReplayDataChunkType.UserData, 0));
                Assert.Equal(served, agent.DownloadReplayChunkSync(35, ReplayDataChunkType.UserData, 0));
                Assert.Single(server.Requests);

                served = new byte[] { 4, 5 };
                info.UserDataChunkChv = new List<string> { Md5.ComputeStream(new MemoryStream(served)) };
                Assert.Equal(served, agent.DownloadReplayChunkSync(35, ReplayDataChunkType.UserData, 0));
                Assert.Equal(2, server.Requests.Count);
            }
        }

        [Fact]
        public void A_speed_change_reaches_the_players_clock()
        {
            // Ten seconds of audio and user data, a packet every 100 ms, already in the cache.
            var info = Info(38, 10000, new long[] { 0 }, new long[0], new long[0], new long[0], new long[] { 0 });
            var audio = new List<object> { 0, 100 };
            var user = new List<object> { 0, UserProto(0).Length, UserProto(0), 100 };
            for (long npt = 0; npt < 10000; npt += 100)
            {
                audio.AddRange(new object[] { npt, 1, new byte[] { 0xA1 } });
                user.AddRange(new object[] { npt, UserProto(1).Length, UserProto(1) });
            }
            var cache = ReplayDataCacheManager.GetInstance();
            cache.TrySaveChunkDataToCache("38/2/1000/audio-rtp-chunks/0", Be(audio.ToArray()));
            cache.TrySaveChunkDataToCache("38/2/1000/user-data-chunks/0", Be(user.ToArray()));

            DispatcherHelper.Initialize();
            var player = new ReplayPlayer(_ => { }, _ => { }, info, SimulateRoomType.Tutorial, 0, null);
            try
            {
                Assert.True(SpinWait.SpinUntil(() => player.CurrentElapsedTime() > 0, 5000));
                var clock = Stopwatch.StartNew();
                var from = player.CurrentElapsedTime();
                player.SetPlaySpeed(4);
                Thread.Sleep(600);
                var ran = player.CurrentElapsedTime() - from;

                // At the old speed it could not run further than the time passed.
                Assert.InRange(ran, 2 * clock.ElapsedMilliseconds, 4 * clock.ElapsedMilliseconds);
            }
            finally
            {
                player.DestroyPlayer();
                DispatcherHelper.Reset();
            }
        }

        [Fact]
        public void Packets_come_in_npt_order_across_types_and_go_to_the_engine_or_the_proto_handler()
        {
            var info = Info(36, 1000, new long[] { 0 }, new long[0], new long[] { 0 }, new long[0], new long[] { 0 });
            var cache = ReplayDataCacheManager.GetInstance();
            cache.TrySaveChunkDataToCache("36/2/1000/audio-rtp-chunks/0", Be(0, 3, 50L, 1, new byte[] { 0xA1 }, 150L, 1, new byte[] { 0xA2 }, 250L, 1, new byte[] { 0xA3 }));
            cache.TrySaveChunkDataToCache("36/2/1000/video-rtp-chunks/0", Be(0, 3, 20L, 1, new byte[] { 0xB1 }, 120L, 1, new byte[] { 0xB2 }, 220L, 1, new byte[] { 0xB3 }));
            var room = UserProto(0);
            cache.TrySaveChunkDataToCache("36/2/1000/user-data-chunks/0", Be(0, room.Length, room, 3,
                0L, UserProto(1).Length, UserProto(1), 100L, UserProto(2).Length, UserProto(2), 200L, UserProto(3).Length, UserProto(3)));

            // The replay engine is put in place directly (the replay entry test connects it through the agent).
            var engine = typeof(EngineManager).GetProperty(nameof(EngineManager.ReplayEngineTuple));
            engine.SetValue(null, new Tutor.EngineWrapper.ConcurrentEngineTuple(Tutor.EngineWrapper.EngineType.Replay));
            while (Engine.ReceivedPackets.TryDequeue(out _)) { }
            var stream = new MixedReplayPacketStream(new OnlineReplayPacketSource(info, ReplayDataChunkTypeExtension.AllDataChunkTypes()), 0);
            var protos = new ConcurrentQueue<ProtoUnknown>();
            var dispatcher = new ReplayPacketDispatcher(protos.Enqueue);
            try
            {
                stream.Reset(0);
                stream.Start();
                var packets = new List<ReplayPacket>();
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    while (stream.Available() && stream.Peek()?.Npt < 1000)
                    {
                        packets.Add(stream.Read());
                    }
                    return packets.Count == 10;
                }, 5000));
                Assert.Equal(new long[] { 0, 0, 20, 50, 100, 120, 150, 200, 220, 250 }, packets.Select(p => p.Npt));

                dispatcher.EnqueueReplayPackets(packets.ToArray());

                Assert.True(SpinWait.SpinUntil(() => Engine.ReceivedPackets.Count == 6 && protos.Count == 4, 5000));
                Assert.Equal(new byte[] { 0xB1, 0xA1, 0xB2, 0xA2, 0xB3, 0xA3 }, Engine.ReceivedPackets.Select(p => p.Item1.Single()));
                Assert.All(Engine.ReceivedPackets, p => Assert.Equal(p.Item1[0] < 0xB0, p.Item2.is_audio));
                Assert.Equal(new[] { 0, 1, 2, 3 }, protos.Select(p => ((Tutorial.RoomInfoProto)p.Proto).Teacher));
            }
            finally
            {
                dispatcher.Destroy();
                stream.Close();
                engine.SetValue(null, null);
            }
        }
    }
}
