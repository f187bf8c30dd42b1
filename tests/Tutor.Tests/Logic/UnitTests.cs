using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Tutor.Logic.Message;
using Tutor.Logic.ThreadTask;
using Tutor.Tests.Support;
using Xunit;
using ThreadPool = Tutor.Foundation.Thread.ThreadPool;

namespace Tutor.Tests.Logic
{
    public class HttpGetTaskTests
    {
        [Fact]
        public void A_queued_get_reports_every_status_as_complete_with_body_and_cookies_and_a_failed_one_as_error_with_status_0()
        {
            using (var server = new LocalHttpServer(request =>
            {
                var response = LocalHttpServer.Response.Text("{\"roomId\":7}", request.Url.AbsolutePath == "/pincode/1234" ? 200 : 404);
                response.SetCookies.Add("sid=abc; Path=/");
                response.Headers["Date"] = "Tue, 01 Jun 2021 08:00:00 GMT";
                return response;
            }))
            {
                var ok = Run(new HttpGetTask(server.BaseUrl + "/pincode/1234")
                {
                    ResponseHeaderHandler = headers => headers.GetValues("Set-Cookie").ToList()
                });
                Assert.Equal(HttpStatusCode.OK, ok.StatusCode);
                Assert.Equal("{\"roomId\":7}", ok.Response);
                Assert.Equal(new System.DateTime(2021, 6, 1, 8, 0, 0), ok.DateTime);
                Assert.Equal(new List<string> { "sid=abc; Path=/" }, ok.ExtraData);

                var missing = Run(new HttpGetTask(server.BaseUrl + "/pincode/0000")
                {
                    ResponseHeaderHandler = headers => headers.GetValues("Set-Cookie").ToList()
                });
                Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
                Assert.Null(missing.ExtraData);
            }

            var refused = new TcpPortThatRefuses();
            HttpMessage error = null;
            var done = new ManualResetEvent(false);
            ThreadPool.QueueOneTask(new HttpGetTask("http://127.0.0.1:" + refused.Port + "/pincode/1234")
            {
                CompleteHandler = m => done.Set(),
                ErrorHandler = m => { error = (HttpMessage)m; done.Set(); }
            });
            Assert.True(done.WaitOne(20000));
            Assert.NotNull(error);
            Assert.Equal((HttpStatusCode)0, error.StatusCode);
        }

        private static HttpMessage Run(HttpGetTask task)
        {
            HttpMessage complete = null;
            var done = new ManualResetEvent(false);
            task.CompleteHandler = m => { complete = (HttpMessage)m; done.Set(); };
            task.ErrorHandler = m => done.Set();
            ThreadPool.QueueOneTask(task);
            Assert.True(done.WaitOne(20000));
            Assert.NotNull(complete);
            return complete;
        }

        /// <summary>A loopback port that was free a moment ago, so a connection to it is refused.</summary>
        private sealed class TcpPortThatRefuses
        {
            public int Port { get; }

            public TcpPortThatRefuses()
            {
                var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
            }
        }
    }
}
