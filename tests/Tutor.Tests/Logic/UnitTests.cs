/*
 * Runs two network units through the program's thread pool against local endpoints. An HTTP get to
 * a port that refuses the connection must call its error handler with status 0. An episode list
 * unit is asked for one status and then another, and each reply must carry the status it was asked
 * for, even when the replies arrive in the opposite order. Events and blocking collections hand
 * results back to the test thread within 20 seconds.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Logic.Unit;
using Tutor.Tests.Support;
using Xunit;
using ThreadPool = Tutor.Foundation.Thread.ThreadPool;

namespace Tutor.Tests.Logic
{
    [Collection("Local HTTP server as system proxy")]
    public class HttpGetTaskTests
    {
        [Fact]
        public void A_get_whose_connection_is_refused_reports_an_error_with_status_0()
        {
            var refused = new TcpPortThatRefuses();
            HttpMessage error = null;
            var done = new ManualResetEvent(false);
            // CompleteHandler also sets the event, so a wrong completion ends the wait at once and
            // fails on the null error.
            ThreadPool.QueueOneTask(new HttpGetTask("http://127.0.0.1:" + refused.Port + "/pincode/1234")
            {
                CompleteHandler = m => done.Set(),
                ErrorHandler = m => { error = (HttpMessage)m; done.Set(); }
            });
            Assert.True(done.WaitOne(20000));
            Assert.NotNull(error);
            // No HTTP response was ever read, so the status stays at its default of 0.
            Assert.Equal((HttpStatusCode)0, error.StatusCode);
        }

        [Fact]
        public void An_episode_list_reply_keeps_the_status_it_was_asked_for_when_another_is_asked_before_it_comes()
        {
            var pendingAsked = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            using (var server = new LocalHttpServer(r =>
            {
                // The server holds the pending request until release is set or 20 seconds pass, so
                // the settled request is asked and answered while it is still in flight.
                if (r.Url.Query.Contains("strStatus=pending"))
                {
                    pendingAsked.Set();
                    release.Wait(20000);
                }
                return LocalHttpServer.Response.Text("{}");
            }))
            using (Api.ApiLayerTests.AsSystemProxy(server))
            {
                var replies = new BlockingCollection<EpisodeMessage>();
                var unit = new EpisodeListUnit { CompleteHandler = m => replies.Add((EpisodeMessage)m) };
                unit.Enter(null, EpisodeListParameter.Pending);
                Assert.True(pendingAsked.Wait(20000));
                unit.Enter(null, EpisodeListParameter.Settled);
                Assert.True(replies.TryTake(out var settled, 20000));
                release.Set();
                Assert.True(replies.TryTake(out var pending, 20000));
                // The settled reply comes first, yet each reply still carries its own status.
                Assert.Equal(new[] { "settled", "pending" }, new[] { settled.Status, pending.Status });
            }
        }

        /// <summary>A loopback port that was free a moment ago, so a connection to it is refused.</summary>
        private sealed class TcpPortThatRefuses
        {
            public int Port { get; }

            public TcpPortThatRefuses()
            {
                // Port 0 lets the system pick a free loopback port, and stopping the listener
                // leaves nothing listening there.
                var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
            }
        }
    }
}
