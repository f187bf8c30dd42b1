/*
 * The speaking evaluator's socket to the speaking server (UrlFactory.GetSpeakingEvaluateUrl):
 * upstream messages go out as protobuf binary frames, and each binary frame that comes back is
 * read as a SpeakingDownstreamMessage; a score reaches OnMessage, other kinds arrive as null.
 * The login cookies of the HTTP layer go along with the handshake.
 */
using System;
using System.IO;
using ProtoBuf;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Proto.Speaking;
using Tutor.Logic.URL;
using WebSocketSharp;

namespace Tutor.Student.Audio
{
    public class SpeakingConnector
    {
        private WebSocket _socket;

        public event Action OnConnected;
        public event Action<SpeakingDownstreamMessage> OnMessage;
        public event Action<CloseEventArgs> OnClose;
        public event Action<WebSocketSharp.ErrorEventArgs> OnError;

        public bool IsOpen => _socket?.ReadyState == WebSocketState.Open;
        public bool IsClosing => _socket?.ReadyState == WebSocketState.Closing;

        public void ConnectAsync()
        {
            var url = UrlFactory.GetSpeakingEvaluateUrl();
            var socket = new WebSocket(url);
            var cookies = CookieManager.GetCookieHandler().CookieContainer.GetCookies(new UriBuilder(url) { Scheme = "https", Port = -1 }.Uri);
            foreach (System.Net.Cookie cookie in cookies)
            {
                socket.SetCookie(new WebSocketSharp.Net.Cookie(cookie.Name, cookie.Value));
            }
            socket.OnOpen += (sender, e) => OnConnected?.Invoke();
            socket.OnMessage += (sender, e) =>
            {
                if (!e.IsBinary)
                    return;
                var message = Serializer.Deserialize<SpeakingDownstreamMessage>(new MemoryStream(e.RawData));
                OnMessage?.Invoke(message.Type == SpeakingDownstreamMessage.SpeakingDownstreamMessageType.SCORE ? message : null);
            };
            socket.OnClose += (sender, e) => OnClose?.Invoke(e);
            socket.OnError += (sender, e) => OnError?.Invoke(e);
            _socket = socket;
            socket.ConnectAsync();
        }

        public void SendAsync(SpeakingUpstreamMessage message)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, message);
                _socket?.SendAsync(stream.ToArray(), null);
            }
        }

        public void CloseAsync()
        {
            _socket?.CloseAsync();
        }

        public void Close()
        {
            _socket?.Close();
        }
    }
}
