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
        public void A_get_whose_connection_is_refused_reports_an_error_with_status_0()
        {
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
