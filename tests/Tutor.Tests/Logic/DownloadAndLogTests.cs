/*
 * Runs the download and logging paths end to end through the local HTTP server acting as the
 * system proxy. The keynote test serves resource info, a first resource host that fails and a
 * second one that works. It then checks the cached file's path and bytes and the order of hosts
 * tried. The usage-log tests fill the frog database past its upload threshold and check the gzip
 * protobuf post and the removal of posted items, and that a failed post leaves the items in place.
 * The real-time test logs events and reads them back from the gzip JSON uploads. The frog tests
 * share one database and its saved sequence counter, so each waits for its batch to end before
 * moving on.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json.Linq;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Proto.Frog;
using Tutor.Foundation.ThreadManager;
using Tutor.Logic.API.Mockup;
using Tutor.Logic.Frog;
using Tutor.Logic.Pdf;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.Storage;
using Tutor.Tests.Logic.Api;
using Tutor.Tests.Support;
using Xunit;

namespace Tutor.Tests.Logic.Downloads
{
    /// <summary>
    /// Courseware comes from the resource servers in UrlFactory order and is checked against the
    /// md5 the resource-info API gives.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class KeynoteDownloadTests
    {
        /// <summary>
        /// A small PDF-like body. The test compares bytes only, so the content matters just for the
        /// length and md5 reported in resource info.
        /// </summary>
        private static readonly byte[] Pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj << /Type /Page /MediaBox [0 0 800 600] >> endobj\n%%EOF\n");

        /// <summary>
        /// MainWindow registers the service the same way when the program starts.
        /// </summary>
        internal static void RegisterApiService()
        {
            // Registers once per process, since several tests call this.
            if (!SimpleIoc.Default.IsRegistered<IApiService>())
            {
                SimpleIoc.Default.Register<IApiService, ApiService>();
            }
        }

        private static string Md5Of(byte[] data)
        {
            using (var md5 = MD5.Create())
            {
                // Produces a lowercase hex digest; the test uppercases it before serving it.
                return string.Concat(md5.ComputeHash(data).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Routes requests by URL. The episode's resource-info call lists one resource with its
        /// length and md5. The first CDN host answers 503 to everything. The second host serves the
        /// PDF only at /resourceId. Anything else gets 404.
        /// </summary>
        private static LocalHttpServer.Response Serve(LocalHttpServer.Request request, int episodeId, string resourceId, string md5)
        {
            if (request.Url.AbsolutePath.EndsWith($"/episodes/{episodeId}/resource-info"))
            {
                return LocalHttpServer.Response.Text($"[{{\"resourceId\":\"{resourceId}\",\"length\":{Pdf.Length},\"md5\":\"{md5}\"}}]");
            }
            if (request.Url.Host == "keynote-pdf.cdn.example")
            {
                return LocalHttpServer.Response.Text("", 503, "text/plain");
            }
            if (request.Url.Host == "keynote-pdf2.cdn.example" && request.Url.AbsolutePath == "/" + resourceId)
            {
                return new LocalHttpServer.Response { Body = Pdf };
            }
            return LocalHttpServer.Response.Text("", 404, "text/plain");
        }

        [Fact]
        public void A_keynote_is_downloaded_from_the_first_resource_server_that_answers_and_checked_by_md5()
        {
            RegisterApiService();
            // A random episode id and a fresh resource id keep this run's cache path apart from
            // files left by an earlier run.
            var episodeId = new Random().Next(100000, 900000);
            var resourceId = Guid.NewGuid().ToString("N");
            // Serving the md5 in uppercase means the download passes only if the agent compares
            // digests without regard to case.
            using (var server = new LocalHttpServer(r => Serve(r, episodeId, resourceId, Md5Of(Pdf).ToUpperInvariant())))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var done = new TaskCompletionSource<string>();
                var agent = new KeynoteDownloadAgent(episodeId)
                {
                    SingleKeynoteDownloadCompleteHandler = (file, id) => done.TrySetResult(file),
                    SingleKeynoteDownloadFailedHandler = (file, id) => done.TrySetException(new Exception("failed " + id)),
                };
                // The agent fetches the episode's resource info first and then downloads each
                // listed id.
                agent.TryDownloadKeynoteAfterFetchingMetaInfo(new[] { resourceId }, EpisodeResourcePriority.CurrentKeynote);

                var fileName = ApiLayerTests.Await(done);
                try
                {
                    // Cache layout: the PDF cache folder, then a folder per episode, then a file
                    // named by resource id.
                    Assert.Equal(Path.Combine(FileHelper.GetPdfCacheFolder(), episodeId.ToString(), resourceId), fileName);
                    Assert.Equal(Pdf, File.ReadAllBytes(fileName));
                    var hosts = server.Requests.Where(r => r.Url.AbsolutePath.EndsWith(resourceId)).Select(r => r.Url.Host).ToList();
                    // Exactly one try at the failing host, followed by the working one: the 503
                    // moved the agent on to the next server.
                    Assert.Equal(new[] { "keynote-pdf.cdn.example", "keynote-pdf2.cdn.example" }, hosts);
                }
                finally
                {
                    // The cached file is removed so a later run starts uncached.
                    FileHelper.TryDeleteFile(fileName);
                }
            }
        }
    }

    /// <summary>
    /// Usage events (frog) and real-time events reach their upload URLs compressed.
    /// </summary>
    [Collection("Local HTTP server as system proxy")]
    public class UsageLogTests
    {
        static UsageLogTests()
        {
            // Each run starts from an empty frog database, whatever an earlier run left behind.
            StorageHelper.FrogDb.DropDb();
        }

        /// <summary>
        /// Upload bodies are gzip-compressed; this restores the raw bytes for parsing.
        /// </summary>
        private static byte[] Gunzip(byte[] data)
        {
            using (var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls every 50 ms for up to 20 s. The final assertion checks again, so a condition
            // met just at the deadline still passes.
            var deadline = DateTime.UtcNow.AddSeconds(20);
            while (!condition() && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition(), "timed out");
        }

        /// <summary>
        /// Items still stored in the frog database, that is, not yet posted and removed.
        /// </summary>
        private static long PendingFrogCount => StorageHelper.FrogDb.Count<FrogItem>();

        private const string SeqIdKey = "com.tutor.frog.seqId";

        /// <summary>
        /// Reads 0 when no counter has been saved yet.
        /// </summary>
        private static long SavedSeqId => StorageHelper.FrogDb.GetValueForKey<long>(SeqIdKey) ?? 0;

        /// <summary>
        /// The poster saves the sequence counter when the server has answered, just before the batch
        /// ends; the short pause lets the batch end before the next test posts.
        /// </summary>
        private static void WaitForTheBatchToEnd(long seqIdBefore, int count)
        {
            // Waits until the counter has risen by at least the number of items. For example, from
            // 40 it must reach 141 for 101 items.
            WaitFor(() => SavedSeqId >= seqIdBefore + count);
            Thread.Sleep(200);
        }

        private static List<string> AddFrogItemsPastTheThreshold(string marker)
        {
            // Dropping leftover items first keeps them out of this batch.
            StorageHelper.FrogDb.Drop<FrogItem>();
            // 101 items cross the upload threshold the tests rely on. The marker makes the URLs
            // unique to this run.
            var urls = Enumerable.Range(0, 101).Select(i => $"/test/{marker}/{i}").ToList();
            foreach (var url in urls)
            {
                FrogHelper.AddFrogItem(url, new Dictionary<string, string> { { "k", "v" } });
            }
            return urls;
        }

        [Fact]
        public void Frog_items_past_the_threshold_are_posted_as_gzip_protobuf_and_removed()
        {
            var posts = new ConcurrentQueue<LocalHttpServer.Request>();
            using (var server = new LocalHttpServer(r =>
            {
                if (r.Url.AbsolutePath == "/statV2") posts.Enqueue(r);
                return LocalHttpServer.Response.Text("", 200, "text/plain");
            }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var seqIdBefore = SavedSeqId;
                var urls = AddFrogItemsPastTheThreshold(Guid.NewGuid().ToString("N"));
                // The post starts in the background once the items pass the threshold, so the test
                // polls for it.
                WaitFor(() => posts.Count > 0);
                FrogTasks.WaitOnExit();
                WaitForTheBatchToEnd(seqIdBefore, urls.Count);
                // After a successful post, every posted item is gone from the database.
                Assert.Equal(0, PendingFrogCount);

                // Single shows that all 101 items went in one post.
                var post = posts.Single();
                Assert.Equal("POST", post.Method);
                Assert.Equal("frog.stats-online.example", post.Url.Host);
                Assert.StartsWith("application/x-protobuf", post.Headers["Content-Type"]);
                var data = ProtoBuf.Serializer.Deserialize<PostData>(new MemoryStream(Gunzip(post.Body)));
                Assert.Equal(4, data.Head.Device);
                // Both lists are sorted, so the order of entries in the post does not matter.
                Assert.Equal(urls.OrderBy(u => u), data.Entries.Select(e => e.Url).OrderBy(u => u));
                // Each entry carries its own sequence id; distinct ids equal the item count.
                Assert.Equal(urls.Count, data.Entries.Select(e => e.SeqId).Distinct().Count());
                Assert.All(data.Entries, e => Assert.Contains(e.KeyValues, kv => kv.Key == "k" && kv.Value == "v"));
            }
        }

        [Fact]
        public void A_failed_frog_post_keeps_the_items()
        {
            var posts = new ConcurrentQueue<LocalHttpServer.Request>();
            using (var server = new LocalHttpServer(r =>
            {
                if (r.Url.AbsolutePath == "/statV2") posts.Enqueue(r);
                // Every post fails with 500, so nothing should be removed.
                return LocalHttpServer.Response.Text("", 500, "text/plain");
            }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                var seqIdBefore = SavedSeqId;
                var urls = AddFrogItemsPastTheThreshold(Guid.NewGuid().ToString("N"));
                WaitFor(() => posts.Count > 0);
                FrogTasks.WaitOnExit();
                WaitForTheBatchToEnd(seqIdBefore, urls.Count);
                // Polls until the database holds all 101 items.
                WaitFor(() => PendingFrogCount == urls.Count);

                Assert.Equal(urls.OrderBy(u => u), StorageHelper.FrogDb.GetAll<FrogItem>().Select(f => f.Url).OrderBy(u => u));
                // Dropped so the kept items cannot join a later test's batch.
                StorageHelper.FrogDb.Drop<FrogItem>();
            }
        }

        [Fact]
        public void Real_time_events_are_flushed_as_gzip_json()
        {
            // The marker picks this run's events out of uploads that may also carry events logged
            // elsewhere.
            var marker = Guid.NewGuid().ToString("N");
            var seen = new ConcurrentDictionary<string, JObject>();
            var posts = new ConcurrentQueue<LocalHttpServer.Request>();
            using (var server = new LocalHttpServer(r =>
            {
                if (r.Url.AbsolutePath.EndsWith("/tutor-log-collector/win/real-time-logs"))
                {
                    posts.Enqueue(r);
                    // Each body is a gzip JSON array. Events are keyed by URL, so an event
                    // uploaded twice overwrites its entry instead of being counted twice.
                    foreach (var item in JArray.Parse(Encoding.UTF8.GetString(Gunzip(r.Body))).Cast<JObject>())
                    {
                        seen[(string)item["url"]] = item;
                    }
                }
                return LocalHttpServer.Response.Text("", 200, "text/plain");
            }))
            using (ApiLayerTests.AsSystemProxy(server))
            {
                // More than 100, since a timed upload may have taken the first few.
                var urls = Enumerable.Range(0, 150).Select(i => $"/test/{marker}/{i}").ToList();
                foreach (var url in urls)
                {
                    // A caller's own "value" field gives way to the value parameters' JSON.
                    RealTimeLogger.LogEvent(url, new Dictionary<string, string> { { "resId", "r1" }, { "value", "p" } },
                        new Dictionary<string, string> { { "k", "v" } }, level: RealTimeLogLevel.Warn);
                }

                // Every hundredth pending event starts an upload on its own.
                WaitFor(() => seen.Keys.Any(k => k.Contains(marker)));
                // Keeps forcing uploads every 200 ms until all 150 URLs have been seen or 20 s
                // pass. The assertions below then name any URL still missing.
                var deadline = DateTime.UtcNow.AddSeconds(20);
                while (!urls.All(seen.ContainsKey) && DateTime.UtcNow < deadline)
                {
                    // Events still in the buffer go with the next upload (the 60 s timer's job).
                    RealTimeLogger.Upload();
                    Thread.Sleep(200);
                }

                Assert.All(urls, url =>
                {
                    Assert.True(seen.TryGetValue(url, out var item), url);
                    Assert.Equal("r1", (string)item["resId"]);
                    Assert.Equal("{\"k\":\"v\"}", (string)item["value"]);
                    // The level travels as the enum's integer value written as a string.
                    Assert.Equal(((int)RealTimeLogLevel.Warn).ToString(), (string)item["level"]);
                });
                // Every upload, timed or forced, is a POST.
                Assert.All(posts, p => Assert.Equal("POST", p.Method));
            }
        }
    }
}
