/*
 * Serves HTTP/1.1 on a free loopback port so tests can put it in place of the backend, usually as
 * the process's default web proxy. The constructor starts listening and an accept thread, which
 * hands each connection to its own background thread. That thread reads requests one after another
 * on the same connection, records each in Requests before passing it to the test's handler, and
 * writes the handler's Response back. Requests is a concurrent queue because connection threads
 * add to it while the test reads it. Dispose stops the listener, which ends the accept loop;
 * connection threads check the stop flag only between requests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tutor.Tests.Support
{
    /// <summary>
    /// A small HTTP/1.1 server on 127.0.0.1 for the tests. It is reached as the HTTP proxy
    /// (absolute request targets) or directly; every request is recorded and answered by the
    /// handler the test gives.
    /// </summary>
    public sealed class LocalHttpServer : IDisposable
    {
        /// <summary>
        /// One parsed request; Headers ignore case, so a lookup of Content-Length matches a client
        /// that sends content-length, and a repeated header keeps its last value.
        /// </summary>
        public sealed class Request
        {
            public string Method;
            public Uri Url;
            public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public byte[] Body = new byte[0];
            /// <summary>
            /// Decodes the body as UTF-8 on every read.
            /// </summary>
            public string BodyText => Encoding.UTF8.GetString(Body);
        }

        /// <summary>
        /// What the handler returns; Set-Cookie values have their own list because a header
        /// dictionary cannot hold the same name twice.
        /// </summary>
        public sealed class Response
        {
            public int Status = 200;
            public Dictionary<string, string> Headers = new Dictionary<string, string>();
            public List<string> SetCookies = new List<string>();
            public byte[] Body = new byte[0];

            /// <summary>
            /// Builds a text reply with charset utf-8 appended, e.g. Text("{}", 401) gives status
            /// 401 with Content-Type application/json; charset=utf-8.
            /// </summary>
            public static Response Text(string text, int status = 200, string contentType = "application/json")
            {
                var response = new Response { Status = status, Body = Encoding.UTF8.GetBytes(text) };
                response.Headers["Content-Type"] = contentType + "; charset=utf-8";
                return response;
            }
        }

        private readonly TcpListener _listener;
        private readonly Func<Request, Response> _handler;
        /// <summary>
        /// Volatile so the loop threads see the flag that Dispose sets on another thread.
        /// </summary>
        private volatile bool _stopped;

        public ConcurrentQueue<Request> Requests { get; } = new ConcurrentQueue<Request>();

        public int Port { get; }

        /// <summary>
        /// For tests that call the server directly instead of through the proxy.
        /// </summary>
        public string BaseUrl => "http://127.0.0.1:" + Port;

        public LocalHttpServer(Func<Request, Response> handler)
        {
            _handler = handler;
            // Port 0 lets the operating system pick a free port, read back below into Port.
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            // Background threads do not keep the test process alive after the run.
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        /// <summary>Makes this server the process's default HTTP proxy (the system proxy setting).</summary>
        public IDisposable AsDefaultProxy()
        {
            var previous = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", Port);
            // Disposing the returned object puts the earlier proxy back, so it belongs in a using
            // block around the test body.
            return new Restore(() => WebRequest.DefaultWebProxy = previous);
        }

        private void AcceptLoop()
        {
            while (!_stopped)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // Stopping the listener makes AcceptTcpClient throw, which is how Dispose ends
                    // this loop.
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                // An IOException, from a short body or a closed connection, ends this connection
                // without a reply.
                try
                {
                    while (!_stopped)
                    {
                        var request = ReadRequest(stream);
                        if (request == null)
                        {
                            return;
                        }
                        Requests.Enqueue(request);
                        Response response;
                        try
                        {
                            // The request is already recorded, so it counts even when the handler
                            // throws; a null reply becomes an empty 404 and an exception a 500
                            // whose body is the exception text.
                            response = _handler(request) ?? Response.Text("", 404);
                        }
                        catch (Exception e)
                        {
                            response = Response.Text(e.ToString(), 500, "text/plain");
                        }
                        WriteResponse(stream, response);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Reads one line byte by byte, dropping every CR and stopping at LF; it returns null only
        /// when the stream ends before any byte, so a last line without LF is still returned.
        /// Example: GET / HTTP/1.1 followed by CR LF gives GET / HTTP/1.1.
        /// </summary>
        private static string ReadLine(Stream stream)
        {
            var bytes = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (b == '\n')
                {
                    break;
                }
                if (b != '\r')
                {
                    bytes.Add((byte)b);
                }
            }
            return b < 0 && bytes.Count == 0 ? null : Encoding.UTF8.GetString(bytes.ToArray());
        }

        private static Request ReadRequest(Stream stream)
        {
            var line = ReadLine(stream);
            // A null or empty first line ends the connection, since Serve stops on null.
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            var parts = line.Split(' ');
            var request = new Request { Method = parts[0] };
            string header;
            while (!string.IsNullOrEmpty(header = ReadLine(stream)))
            {
                var colon = header.IndexOf(':');
                request.Headers[header.Substring(0, colon).Trim()] = header.Substring(colon + 1).Trim();
            }
            var target = parts[1];
            request.Url = target.StartsWith("/")
                ? new Uri("http://" + (request.Headers.TryGetValue("Host", out var host) ? host : "127.0.0.1") + target)
                : new Uri(target);
            // Content-Length wins over chunked encoding; with neither, the body stays empty.
            if (request.Headers.TryGetValue("Content-Length", out var length))
            {
                request.Body = ReadExactly(stream, int.Parse(length));
            }
            else if (request.Headers.TryGetValue("Transfer-Encoding", out var encoding) && encoding.Contains("chunked"))
            {
                var body = new MemoryStream();
                int size;
                // Each chunk starts with its size in hex with any ;extension cut off, e.g. 1a;x
                // gives 26 bytes; the CRLF after the data is consumed next, and a zero size ends
                // the body, after which one more line, the closing blank line, is read.
                while ((size = System.Convert.ToInt32(ReadLine(stream).Split(';')[0], 16)) > 0)
                {
                    var chunk = ReadExactly(stream, size);
                    body.Write(chunk, 0, chunk.Length);
                    ReadLine(stream);
                }
                ReadLine(stream);
                request.Body = body.ToArray();
            }
            return request;
        }

        /// <summary>
        /// Loops because Read may return fewer bytes than asked; a return of zero means the peer
        /// closed, raised as IOException for Serve to catch.
        /// </summary>
        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    throw new IOException("connection closed");
                }
                read += n;
            }
            return buffer;
        }

        private static void WriteResponse(Stream stream, Response response)
        {
            var head = new StringBuilder();
            // The reason phrase is the HttpStatusCode name, e.g. 404 gives NotFound; a code with
            // no enum member gives its digits.
            head.Append("HTTP/1.1 ").Append(response.Status).Append(' ').Append(((HttpStatusCode)response.Status).ToString()).Append("\r\n");
            foreach (var pair in response.Headers)
            {
                head.Append(pair.Key).Append(": ").Append(pair.Value).Append("\r\n");
            }
            foreach (var cookie in response.SetCookies)
            {
                head.Append("Set-Cookie: ").Append(cookie).Append("\r\n");
            }
            // Content-Length always comes from Body, and the blank line closes the head, so the
            // client knows where this reply ends on the kept-alive connection.
            head.Append("Content-Length: ").Append(response.Body.Length).Append("\r\n\r\n");
            var headBytes = Encoding.UTF8.GetBytes(head.ToString());
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(response.Body, 0, response.Body.Length);
            stream.Flush();
        }

        public void Dispose()
        {
            // The flag makes connection loops end after their current request; stopping the
            // listener ends the accept loop.
            _stopped = true;
            _listener.Stop();
        }

        private sealed class Restore : IDisposable
        {
            private readonly Action _action;
            public Restore(Action action) { _action = action; }
            public void Dispose() { _action(); }
        }
    }
}
