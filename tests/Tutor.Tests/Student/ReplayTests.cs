/*
 * Tests the replay pipeline with data built in the replay's big-endian layout. Be and Info write
 * the media info and chunk bodies, and Serve answers like the replay servers. Some tests run a
 * whole XiaoSmallReplayPageViewModel from entry to leaving; others use the data agent, downloader,
 * packet stream, dispatcher and simulate rooms directly. The ReplayDataCacheManager singleton is
 * shared through chunk paths made of episode id, data version, livecast timestamp, chunk type and
 * index, so tests delete or pre-fill those paths before use. The engine loop's thread serves as
 * the UI thread, and the player's SeekFinished post is sent there by reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Newtonsoft.Json;
using ProtoBuf;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Logic.API;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Student.API;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.Model;
using Tutor.Student.MVVM.ViewModel;
using Tutor.Student.Replay;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;
using Tutorial = Tutor.Foundation.Proto.TutorProto;
using Engine = Tutor.EngineWrapper.TutorEngineAdapter;
using RoomKey = Tutor.Foundation.json.RoomKey;
using Small = Tutor.Foundation.Proto.SmallProto;

namespace Tutor.Tests.Student
{
    /// <summary>Replays: entry through the room, replay info, chunk download and cache, packet order and dispatch, loading, watch statistics.</summary>
    [Collection("Local HTTP server as system proxy")]
    public class ReplayTests
    {
        /// <summary>Big-endian ints, longs and raw bytes, as the replay data is laid out.</summary>
        private static byte[] Be(params object[] values)
        {
            var bytes = new List<byte>();
            foreach (var value in values)
            {
                // An int becomes four bytes and any other non-array value is cast to long for
                // eight; BitConverter yields little-endian bytes on a little-endian machine, so
                // they are reversed, while byte arrays go in as they are. Be(1) gives 00 00 00 01.
                var raw = value as byte[] ?? (value is int i ? BitConverter.GetBytes(i) : BitConverter.GetBytes((long)value));
                bytes.AddRange(value is byte[] ? raw : raw.Reverse());
            }
            return bytes.ToArray();
        }

        /// <summary>Chunk start npts per type, in the order AudioRtp, AudioRtcp, VideoRtp, VideoRtcp, UserData.</summary>
        private static EpisodeReplayInfoVo Info(int episodeId, long duration, params long[][] chunks)
        {
            // MediaInfo is episode id and duration, then for each of the five types an int count
            // followed by that many long start npts, then two fixed trailing bytes; Info(33, 3000,
            // [], [], [], [], [0, 1000, 2000]) writes four zero counts and then 3, 0, 1000, 2000.
            var media = new List<object> { episodeId, duration };
            foreach (var starts in chunks)
            {
                media.Add(starts.Length);
                media.AddRange(starts.Cast<object>());
            }
            media.Add(new byte[] { 9, 9 });
            // DataVersion 2 and LivecastTimestamp 1000 match the second and third segments of the
            // cache and OSS paths used with this info below.
            return new EpisodeReplayInfoVo { Id = episodeId, DataVersion = 2, LivecastTimestamp = 1000, DurationMs = duration, MediaInfo = Convert.ToBase64String(Be(media.ToArray())) };
        }

        /// <summary>
        /// The credential's expiry is an hour ahead; in the refresh test the server's 403 is what
        /// leads to the token being fetched again.
        /// </summary>
        private static ReplayDataOssToken Token(string bucket, string sylafenToken) => new ReplayDataOssToken
        {
            OssEndpoint = "http://oss.example", BucketName = bucket, SylafenToken = sylafenToken,
            OssCredential = new OssCredential { OssAccessKeyId = "id", OssAccessKeySecret = "secret", OssSecurityToken = "st", ExpireTime = DateTime.UtcNow.AddHours(1) }
        };

        private static byte[] UserProto(int tag)
        {
            // A one-byte prefix followed by a RoomInfoProto whose Teacher field holds the tag, so
            // the order of decoded user data can be read back as a sequence of tags.
            using (var stream = new MemoryStream())
            {
                stream.WriteByte(0x01);
                Serializer.Serialize(stream, new Tutorial.RoomInfoProto { Teacher = tag });
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Runs an action on the UI thread of these tests, the engine loop's thread. Under Mono the UI
        /// dispatcher takes no post from another thread (its BeginInvoke(Delegate) is not implemented),
        /// so what the player posts to the UI thread from its own threads the test runs there itself.
        /// </summary>
        private static void OnUiThread(Action action)
        {
            // An exception is carried back as the task's result instead of being thrown on the
            // loop thread, and Assert.Null then fails the test on the test thread.
            var done = new TaskCompletionSource<Exception>();
            EngineLoop.RunInLoop(() =>
            {
                try
                {
                    action();
                    done.SetResult(null);
                }
                catch (Exception e)
                {
                    done.SetResult(e);
                }
            });
            Assert.Null(ApiLayerTests.Await(done));
        }

        /// <summary>
        /// What the player posts to the UI thread when a seek has landed at npt (the room rebuilt from
        /// these user data holds no snapshot), run there. The player's own post fails under Mono, in the
        /// seek's barrier, which also ends its packet dispatch: later seeks are not confirmed there.
        /// </summary>
        private static void SeekFinished(ReplayPlayer player, long npt)
        {
            // Reads the player's private packet player and then its message handler by reflection;
            // both field names must match those private fields, or GetField returns null and the
            // call throws.
            var packetPlayer = typeof(ReplayPlayer).GetField("_packetPlayer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
            var post = (Action<ReplayPlayerMessage>)typeof(ReplayPacketPlayer)
                .GetField("_playerMessageHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(packetPlayer);
            var message = new ReplayPlayerMessage { MessageType = ReplayPlayerMessageType.SeekFinished, Npt = npt, SimulateRoom = new SmallReplaySimulateRoom() };
            // Run through OnUiThread so the handler runs on the thread the view models treat as
            // the UI thread.
            OnUiThread(() => post(message));
        }

        /// <summary>
        /// A replay of 10 s: a packet of audio and of user data every 100 ms, in one chunk each, answered
        /// by the fallback replay server (the audio chunk after audioDelay ms).
        /// </summary>
        private static LocalHttpServer.Response Serve(LocalHttpServer.Request request, int episodeId, int audioDelay)
        {
            var path = request.Url.AbsolutePath;
            // One chunk starting at 0 for audio RTP and one for user data, none for the other
            // three types; DataVersion is raised to 3, one of the compatible versions listed
            // below.
            var info = Info(episodeId, 10000, new long[] { 0 }, new long[0], new long[0], new long[0], new long[] { 0 });
            info.DataVersion = 3;
            // Versions 1, 3 and 2 are listed out of order; the entry test checks that 3, the
            // highest, is the one requested.
            if (path.EndsWith("/compatible-info")) return LocalHttpServer.Response.Text("{\"compatibleVersions\":[1,3,2]}");
            if (path.EndsWith($"/episodes/{episodeId}/versional-replay")) return LocalHttpServer.Response.Text(JsonConvert.SerializeObject(info));
            // Any other episode's replay info fails with a message; episode 32 in the entry test
            // gets this error.
            if (path.EndsWith("/versional-replay")) return LocalHttpServer.Response.Text("{\"message\":\"no replay\"}", 500);
            // Requests other than this episode's chunks get an empty JSON list.
            if (!path.Contains($"/episodes/{episodeId}/versional-replay/")) return LocalHttpServer.Response.Text("[]");
            // Each chunk starts with an int 0, and user data then has a room packet as length and
            // bytes; next comes the packet count, 100, and each packet as a long npt, an int
            // length and its bytes.
            var audio = new List<object> { 0, 100 };
            var user = new List<object> { 0, UserProto(0).Length, UserProto(0), 100 };
            // npt runs 0, 100, …, 9900, which gives the 100 packets the count above announces.
            for (long npt = 0; npt < 10000; npt += 100)
            {
                audio.AddRange(new object[] { npt, 1, new byte[] { 0xA1 } });
                user.AddRange(new object[] { npt, UserProto(1).Length, UserProto(1) });
            }
            if (path.Contains("/user-data-chunks/")) return new LocalHttpServer.Response { Body = Be(user.ToArray()) };
            // Only the audio chunk is delayed, so the user data arrives first.
            Thread.Sleep(audioDelay);
            return new LocalHttpServer.Response { Body = Be(audio.ToArray()) };
        }

        /// <summary>The small-class replay room as XiaoSmallReplayPage creates it, its cached chunks removed.</summary>
        private static XiaoSmallReplayPageViewModel Room(int episodeId)
        {
            foreach (var type in new[] { "audio-rtp-chunks", "user-data-chunks" })
            {
                // The paths use the episode id, data version 3 and livecast timestamp 1000 of
                // Serve's info; deleting them forces the room to fetch both chunks over the
                // network.
                File.Delete(ReplayDataCacheManager.GetInstance().GetCachedChunkDataPath($"{episodeId}/3/1000/{type}/0"));
            }
            Tutor.Tests.Logic.Downloads.KeynoteDownloadTests.RegisterApiService();
            LiveViewModelLocator.Register<IUserInfoService>(new UserInfoService(new StudentSummaryVo { Id = 7, Nickname = "小明" }));
            // The page is a PageProxy, so the view model's calls back into its page do nothing.
            return LiveViewModelLocator.CreateXiaoSmallReplayPageViewModel(
                new EpisodeDetailVo { Id = episodeId, Teacher = new TeacherVo { Id = 1 }, RoomKey = new RoomKey { UserType = UserType.Student } },
                PageProxy.Of<ISmallReplayPage>());
        }

        /// <summary>What the page does when it is left (not room.Cleanup(): the courseware part's cleanup renders WPF bitmaps).</summary>
        private static void Leave(XiaoSmallReplayPageViewModel room)
        {
            OnUiThread(() =>
            {
                room.ReplayProgress.DestroyPlayer();
                EngineManager.Destroy();
            });
            LiveViewModelLocator.Reset();
        }

        [Fact]
        public void Entering_a_replay_plays_the_newest_compatible_version_fetching_each_chunk_once_for_player_and_prefetch_and_a_failure_reaches_the_page()
        {
            const int episodeId = 31;
            // An audioDelay of 1000 keeps the audio chunk's answer pending after the seek's user
            // data has arrived.
            using (var server = new LocalHttpServer(r => Serve(r, episodeId, 1000)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                OnUiThread(DispatcherHelper.Initialize);
                try
                {
                    var room = Room(episodeId);
                    try
                    {
                        room.StartReplay();
                        // Chunk request paths, cut after "replay/" down to type and index and then
                        // sorted, so the order in which they arrived does not matter.
                        Func<string[]> chunks = () => server.Requests.Select(r => r.Url.AbsolutePath).Where(a => a.Contains("-chunks/"))
                            .Select(a => a.Substring(a.LastIndexOf("replay/") + 7)).OrderBy(a => a).ToArray();

                        // The seek to the start has its user data and the player is fetching the audio when
                        // the seek's result reaches the room, which then prefetches from there on.
                        Assert.True(SpinWait.SpinUntil(() => chunks().Length == 2, 20000));
                        Assert.Contains("dataVersion=3", server.Requests.Last(r => r.Url.AbsolutePath.EndsWith("/versional-replay")).Url.Query);
                        Assert.Equal(10000, room.ReplayProgress.DurationTime);
                        SeekFinished(room.ReplayProgress.Player, 0);

                        // Elapsed time above zero shows playback has begun; the half second after
                        // it gives the prefetch time to issue any further request.
                        Assert.True(SpinWait.SpinUntil(() => room.ReplayProgress.Player.CurrentElapsedTime() > 0, 20000));
                        Thread.Sleep(500);
                        // Each chunk was requested exactly once in all, although both the player
                        // and the prefetch need it.
                        Assert.Equal(new[] { "audio-rtp-chunks/0", "user-data-chunks/0" }, chunks());
                    }
                    finally
                    {
                        Leave(room);
                    }

                    // A second room for episode 32: Serve answers its replay info with a 500 and a
                    // message, which must reach the page as an ApiErrorMessage from ReplayInfoApi.
                    var error = new TaskCompletionSource<ApiErrorMessage>();
                    Messenger.Default.Register<ApiErrorMessage>(this, e => error.TrySetResult(e));
                    room = Room(32);
                    try
                    {
                        room.StartReplay();
                        var message = ApiLayerTests.Await(error);
                        Assert.Equal(typeof(ReplayInfoApi), message.ApiType);
                        Assert.Equal("no replay", message.ErrorMessage);
                    }
                    finally
                    {
                        Messenger.Default.Unregister<ApiErrorMessage>(this);
                        Leave(room);
                    }
                }
                finally
                {
                    DispatcherHelper.Reset();
                }
            }
        }

        [Fact]
        public void A_seek_landing_in_a_room_without_courseware_finishes_the_replay_loading_as_well_as_the_live_one()
        {
            // No server is set up: only the view model's handling of one seek message is
            // exercised.
            var room = Room(39);
            var finished = new List<LiveInitPhaseType>();
            // Records the phase of each LiveInitMessage that reports completion, in arrival order.
            Messenger.Default.Register<LiveInitMessage>(this, m =>
            {
                if (m.InitFinished) finished.Add(m.LiveType);
            });
            try
            {
                // The room as the seek rebuilds it from the user data: a snapshot with no courseware yet.
                var snapshot = new ProtoTuple<Small.RoomSnapshotProto>();
                // The snapshot's room info has a page state and no keynote: a room without
                // courseware.
                snapshot.Proto.RoomInfo = new Small.RoomInfoProto { PageState = new Small.PageStateProto() };
                var seekRoom = new SmallReplaySimulateRoom();
                // The serialized snapshot is decoded back into a proto and fed to the simulate
                // room, as a seek would build it.
                seekRoom.OnProtos(new[] { ProtoConstructor.ConstructFromBinaryData(snapshot.Serialize()) });

                room.PdfContent.OnReplayMessage(new ReplayPlayerMessage { MessageType = ReplayPlayerMessageType.SeekFinished, SimulateRoom = seekRoom });

                // The replay page's indicator waits for LiveReplay, the live pages' for Live.
                Assert.Equal(new[] { LiveInitPhaseType.Live, LiveInitPhaseType.LiveReplay }, finished.ToArray());
            }
            finally
            {
                Messenger.Default.Unregister<LiveInitMessage>(this);
                LiveViewModelLocator.Reset();
            }
        }

        [Fact]
        public void The_watched_stretches_of_a_replay_are_posted_split_at_a_seek_when_the_player_is_left()
        {
            const int episodeId = 37;
            using (var server = new LocalHttpServer(r => Serve(r, episodeId, 0)))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                OnUiThread(DispatcherHelper.Initialize);
                var room = Room(episodeId);
                try
                {
                    room.StartReplay();
                    // The player exists only after the replay info has been fetched, so the test
                    // waits for it before taking a reference.
                    Assert.True(SpinWait.SpinUntil(() => room.ReplayProgress.Player != null, 20000));
                    var player = room.ReplayProgress.Player;
                    SeekFinished(player, 0); // the seek to the start, which entering begins with

                    // The page's timer reads the position every 200 ms; a second on, the student seeks to 5 s.
                    Func<long> watch = () =>
                    {
                        // Seven ticks of 200 ms, about 1.4 s of watching, each updating
                        // ElapsedTime as the page's timer does.
                        for (var i = 0; i < 7; i++)
                        {
                            Thread.Sleep(200);
                            room.ReplayProgress.UpdateElapsedTime();
                        }
                        return room.ReplayProgress.ElapsedTime;
                    };
                    var left = watch();
                    // Both the seek and its confirmation run on the UI thread, splitting the
                    // watched time into a stretch ending at left and one starting at 5000.
                    OnUiThread(() => player.Seek(5000));
                    SeekFinished(player, 5000);
                    var end = watch();
                    // Stats are posted once the player is destroyed, so the wait for the POST
                    // starts only after this.
                    OnUiThread(room.ReplayProgress.DestroyPlayer);

                    Func<LocalHttpServer.Request> post = () => server.Requests.FirstOrDefault(r => r.Url.AbsolutePath.EndsWith($"/replay-stats/episodes/{episodeId}/watch-stats"));
                    Assert.True(SpinWait.SpinUntil(() => post() != null, 20000));
                    Assert.Equal("POST", post().Method);
                    var entries = JsonConvert.DeserializeObject<ReplayWatchStatParam>(post().BodyText).StatParamEntries;
                    Assert.Equal(2, entries.Count);
                    // The first stretch runs from 0 to the position read before the seek, the
                    // second from the seek target to the last reading.
                    Assert.Equal((0L, left), (entries[0].StartNpt, entries[0].EndNpt));
                    Assert.Equal((5000L, end), (entries[1].StartNpt, entries[1].EndNpt));
                    // About 1.4 s of play puts left above 1000, and it stays below the 5000 seek
                    // target.
                    Assert.InRange(left, 1000, 5000);
                    Assert.InRange(end, 5000, 10000); // under Mono the second seek stays unconfirmed (see SeekFinished)
                    // Each stretch lasted about 1.4 s of wall time, inside the allowed 1 to 5
                    // seconds.
                    Assert.All(entries, e => Assert.InRange(e.DurationInSeconds, 1, 5));
                }
                finally
                {
                    Leave(room);
                    DispatcherHelper.Reset();
                }
            }
        }

        [Theory]
        [InlineData(1000, 1)]
        [InlineData(2500, 2)]
        [InlineData(3001, -1)]
        public void The_chunk_index_at_an_npt_is_the_last_chunk_starting_at_or_before_it(long npt, int index)
        {
            // User data chunks start at 0, 1000 and 2000 in a 3000 ms replay: npt 1000 is chunk
            // 1's own start, 2500 falls in chunk 2, and 3001, past the duration, gives -1.
            var agent = new ReplayDataAgent(Info(33, 3000, new long[0], new long[0], new long[0], new long[0], new long[] { 0, 1000, 2000 }));

            Assert.Equal(index, agent.GetUserDataChunkIndexAtNpt(npt));
        }

        [Fact]
        public void An_expired_oss_token_is_refreshed_once_then_the_fallback_server_is_used()
        {
            var info = Info(34, 3000, new long[0], new long[0], new long[0], new long[0], new long[] { 0 });
            info.ReplayDataOssToken = Token("bkt", "t1");
            // OSS hosts always answer 403, the token endpoint returns a second bucket and token,
            // and any other host serves two bytes as the fallback server.
            using (var server = new LocalHttpServer(request =>
                request.Url.AbsolutePath.EndsWith("/oss-token") ? LocalHttpServer.Response.Text("{\"ossEndpoint\":\"http://oss.example\",\"bucketName\":\"bkt2\",\"sylafenToken\":\"t2\",\"ossCredential\":{\"ossAccessKeyId\":\"id2\",\"ossAccessKeySecret\":\"s2\"}}")
                : request.Url.Host.EndsWith("oss.example") ? LocalHttpServer.Response.Text("", 403)
                : new LocalHttpServer.Response { Body = new byte[] { 7, 7 } }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // DownloadSync returns only when the chain is over: OSS with the first token, the
                // refresh, OSS with the new token, then the fallback.
                var data = new ReplayDataDownloader(info, "34/2/1000/user-data-chunks/0", 34, ReplayDataChunkType.UserData, 0).DownloadSync();

                Assert.Equal(new byte[] { 7, 7 }, data);
                var urls = server.Requests.Select(r => r.Url).ToList();
                // Four requests in that order; a second refresh after the second 403 would make
                // five.
                Assert.Equal(4, urls.Count);
                // The bucket name is put in front of the endpoint's host, and the object key is
                // the chunk path given to the downloader.
                Assert.Equal("bkt.oss.example", urls[0].Host);
                Assert.Equal("/34/2/1000/user-data-chunks/0", urls[0].AbsolutePath);
                Assert.Contains("Signature=", urls[0].Query);
                Assert.EndsWith("&sylafenToken=t1", urls[0].Query);
                Assert.EndsWith("/episodes/34/versional-replay/oss-token", urls[1].AbsolutePath);
                Assert.Equal("bkt2.oss.example", urls[2].Host);
                Assert.EndsWith("/episodes/34/versional-replay/user-data-chunks/0", urls[3].AbsolutePath);
                Assert.Contains("dataVersion=2", urls[3].Query);
                // The refreshed token is written back into the info object itself, so later
                // downloads with this info start from it.
                Assert.Equal("t2", info.ReplayDataOssToken.SylafenToken);
            }
        }

        [Fact]
        public void A_cached_chunk_is_served_without_the_network_until_its_md5_no_longer_matches()
        {
            var served = new byte[] { 1, 2, 3 };
            var info = Info(35, 3000, new long[0], new long[0], new long[0], new long[0], new long[] { 0 });
            // CHF and UserDataChunkChv are set so the cached chunk is checked against the md5 of
            // the served bytes, one entry for the one user data chunk.
            info.CHF = 1;
            info.UserDataChunkChv = new List<string> { Md5.ComputeStream(new MemoryStream(served)) };
            info.ReplayDataOssToken = Token("bkt", "t1");
            // Removes any copy left by an earlier run, so the first download must go to the
            // network.
            File.Delete(ReplayDataCacheManager.GetInstance().GetCachedChunkDataPath("35/2/1000/user-data-chunks/0"));
            using (var server = new LocalHttpServer(_ => new LocalHttpServer.Response { Body = served }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var agent = new ReplayDataAgent(info);

                Assert.Equal(served, agent.DownloadReplayChunkSync(35, ReplayDataChunkType.UserData, 0));
                Assert.Equal(served, agent.DownloadReplayChunkSync(35, ReplayDataChunkType.UserData, 0));
                // One request for two downloads: the second came from the cache.
                Assert.Single(server.Requests);

                served = new byte[] { 4, 5 };
                // Only the expected md5 changes while the cached file still holds 1, 2, 3, so it
                // no longer matches and the chunk is fetched again.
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
            // The keys use Info's data version 2 and livecast timestamp 1000, so the player finds
            // both chunks without any server.
            cache.TrySaveChunkDataToCache("38/2/1000/audio-rtp-chunks/0", Be(audio.ToArray()));
            cache.TrySaveChunkDataToCache("38/2/1000/user-data-chunks/0", Be(user.ToArray()));

            DispatcherHelper.Initialize();
            // The player plays straight from the cached chunks; its two message handlers do
            // nothing.
            var player = new ReplayPlayer(_ => { }, _ => { }, info, new ReplayDataAgent(info), SimulateRoomType.Tutorial, 0, null);
            try
            {
                // Waits until playback has advanced before measuring from the current position.
                Assert.True(SpinWait.SpinUntil(() => player.CurrentElapsedTime() > 0, 5000));
                var clock = Stopwatch.StartNew();
                var from = player.CurrentElapsedTime();
                player.SetPlaySpeed(4);
                Thread.Sleep(600);
                // ran is the media time covered in about 600 ms of wall time, most of it at speed
                // 4.
                var ran = player.CurrentElapsedTime() - from;

                // At the old speed it could not run further than the time passed; the player's clock
                // (Environment.TickCount) and the stopwatch may differ by some milliseconds each.
                Assert.InRange(ran, 2 * clock.ElapsedMilliseconds, 4 * (clock.ElapsedMilliseconds + 20));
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
            // Audio at 50, 150 and 250 with payloads A1 to A3 and video at 20, 120 and 220 with B1
            // to B3, three packets per chunk.
            cache.TrySaveChunkDataToCache("36/2/1000/audio-rtp-chunks/0", Be(0, 3, 50L, 1, new byte[] { 0xA1 }, 150L, 1, new byte[] { 0xA2 }, 250L, 1, new byte[] { 0xA3 }));
            cache.TrySaveChunkDataToCache("36/2/1000/video-rtp-chunks/0", Be(0, 3, 20L, 1, new byte[] { 0xB1 }, 120L, 1, new byte[] { 0xB2 }, 220L, 1, new byte[] { 0xB3 }));
            var room = UserProto(0);
            // User data: a room packet with tag 0, then messages at 0, 100 and 200 with tags 1 to
            // 3.
            cache.TrySaveChunkDataToCache("36/2/1000/user-data-chunks/0", Be(0, room.Length, room, 3,
                0L, UserProto(1).Length, UserProto(1), 100L, UserProto(2).Length, UserProto(2), 200L, UserProto(3).Length, UserProto(3)));

            // The replay engine is put in place directly (the replay entry test connects it through the agent).
            var engine = typeof(EngineManager).GetProperty(nameof(EngineManager.ReplayEngineTuple));
            // A Replay engine tuple is set in the static property directly and set back to null in
            // finally, so later tests start without one.
            engine.SetValue(null, new Tutor.EngineWrapper.ConcurrentEngineTuple(Tutor.EngineWrapper.EngineType.Replay));
            while (Engine.ReceivedPackets.TryDequeue(out _)) { }
            var stream = new MixedReplayPacketStream(new OnlineReplayPacketSource(info, ReplayDataChunkTypeExtension.AllDataChunkTypes(), new ReplayDataAgent(info)), 0);
            var protos = new ConcurrentQueue<ProtoUnknown>();
            var dispatcher = new ReplayPacketDispatcher(protos.Enqueue);
            try
            {
                // Reset to npt 0 before Start, so reading begins at the replay's start.
                stream.Reset(0);
                stream.Start();
                // Video counts as available before its chunk is in (ReplayPacketFetcher), so the chunks
                // are let in before the packets are read.
                Thread.Sleep(1000);
                var packets = new List<ReplayPacket>();
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    // Reads only while a packet is available and before npt 1000, retrying until
                    // all ten are in: the room packet, three messages, three audio and three
                    // video.
                    while (stream.Available() && stream.Peek()?.Npt < 1000)
                    {
                        packets.Add(stream.Read());
                    }
                    return packets.Count == 10;
                }, 5000));
                // Two packets at 0, the room packet and the first message, then audio and video
                // interleaved by npt.
                Assert.Equal(new long[] { 0, 0, 20, 50, 100, 120, 150, 200, 220, 250 }, packets.Select(p => p.Npt));

                dispatcher.EnqueueReplayPackets(packets.ToArray());

                // The six media packets must reach the engine and the four user data packets the
                // proto handler.
                Assert.True(SpinWait.SpinUntil(() => Engine.ReceivedPackets.Count == 6 && protos.Count == 4, 5000));
                Assert.Equal(new byte[] { 0xB1, 0xA1, 0xB2, 0xA2, 0xB3, 0xA3 }, Engine.ReceivedPackets.Select(p => p.Item1.Single()));
                // Payloads below 0xB0 are the audio ones, A1 to A3, and only those may be flagged
                // is_audio.
                Assert.All(Engine.ReceivedPackets, p => Assert.Equal(p.Item1[0] < 0xB0, p.Item2.is_audio));
                // Tags 0 to 3 in order show the room packet is delivered before the messages.
                Assert.Equal(new[] { 0, 1, 2, 3 }, protos.Select(p => ((Tutorial.RoomInfoProto)p.Proto).Teacher));
            }
            finally
            {
                dispatcher.Destroy();
                stream.Close();
                engine.SetValue(null, null);
            }
        }

        [Fact]
        public void The_teachers_camera_closed_in_a_one_to_one_replay_is_closed_in_the_snapshot_a_seek_lands_on()
        {
            var room = new TutorialReplaySimulateRoom(1);
            // A snapshot is taken after each further message, so opening and then closing the
            // teacher's camera is seen step by step.
            room.OnProtoMessage(new ProtoMessage(new ProtoUnknown(CommandType.RoomInfo, new Tutorial.RoomInfoProto { Teacher = 1 })));
            room.OnProtoMessage(new ProtoMessage(new ProtoUnknown(CommandType.OpenDevice, new Tutorial.OpenDeviceProto { MediaDeviceType = 1, UserId = 1 })));
            Assert.True(room.ResultRoomSnapshot().RoomInfo.TeacherCameraAvailable);
            room.OnProtoMessage(new ProtoMessage(new ProtoUnknown(CommandType.CloseDevice, new Tutorial.CloseDeviceProto { MediaDeviceType = 1, UserId = 1 })));
            Assert.False(room.ResultRoomSnapshot().RoomInfo.TeacherCameraAvailable);
        }

        [Fact]
        public void A_seek_into_a_user_data_chunk_without_messages_still_gets_its_room_packet()
        {
            var info = Info(40, 1000, new long[0], new long[0], new long[0], new long[0], new long[] { 0 });
            var room = UserProto(5);
            // One user data chunk from 0 in a 1000 ms replay, cached with a room packet tagged 5
            // and a message count of 0.
            ReplayDataCacheManager.GetInstance().TrySaveChunkDataToCache("40/2/1000/user-data-chunks/0", Be(0, room.Length, room, 0));
            var stream = new MixedReplayPacketStream(new OnlineReplayPacketSource(info, new List<ReplayDataChunkType> { ReplayDataChunkType.UserData }, new ReplayDataAgent(info)), 0);
            try
            {
                // What a seek rebuilds its room from (ReplaySeekUtils).
                var packets = stream.GetReplayPackets(500, ReplayDataChunkType.UserData);

                // Npt 500 lies in chunk 0, which has no messages, so the only packet returned is
                // the chunk's room packet.
                Assert.Equal(5, ((Tutorial.RoomInfoProto)packets.Single().ParseByteToProto().Proto).Teacher);
            }
            finally
            {
                stream.Close();
            }
        }
    }
}
