/*
 * Client of the lark log service. SendEntry queues an Entry; a background task sends the queue as
 * WebSocketData frames over a WebSocket to UrlFactory.GetLarkWebSocketUrl(), each connection
 * starting with a HEAD frame that carries the header extensions set by UpdateExtension. An entry
 * that cannot be sent is dropped. One instance serves the process until it is disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using ProtoBuf;
using Tutor.Foundation.Proto.Lark;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Ioc;
using Tutor.Logic.Storage;
using Tutor.Logic.URL;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Logic.Live
{
    public class LarkDelegates : BaseLarkDelegates, IDisposable
    {
        private static readonly object InstanceLock = new object();
        private static LarkDelegates _instance;
        /// <summary>
        /// The counter is static, so sequence ids keep rising across a dispose and re-creation of
        /// the instance, and the first entry gets 1.
        /// </summary>
        private static long _seqId;

        /// <summary>
        /// The queue has no bound, so entries pile up while the sender is blocked connecting or
        /// sending.
        /// </summary>
        private readonly BlockingCollection<Entry> _entries = new BlockingCollection<Entry>();
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private readonly object _extensionLock = new object();
        /// <summary>
        /// Both the extension list and the header flag are read and written only under
        /// _extensionLock. UpdateExtension replaces the whole list rather than editing it in place.
        /// </summary>
        private List<KeyValue> _extensions = new List<KeyValue>();
        private bool _headerChanged;

        /// <summary>
        /// The consumer runs as a long-running task, so its blocking waits do not tie up an
        /// ordinary thread-pool thread.
        /// </summary>
        private LarkDelegates()
        {
            Task.Factory.StartNew(SendEntries, TaskCreationOptions.LongRunning);
        }

        public static LarkDelegates Instance
        {
            get
            {
                lock (InstanceLock)
                {
                    // After Dispose clears _instance, the next access builds a fresh instance with
                    // a new queue and a new sender.
                    return _instance ?? (_instance = new LarkDelegates());
                }
            }
        }

        /// <summary>
        /// The timestamp and sequence id are taken at call time, not at send time. Null property
        /// values are sent as empty strings.
        /// </summary>
        public static void SendEntry(string url, Dictionary<string, string> properties, long? duration = null, LarkLogLevel level = LarkLogLevel.Default)
        {
            var entry = new Entry
            {
                Url = url,
                Timestamp = TimeManager.UtcNowMillisecond,
                SeqId = Interlocked.Increment(ref _seqId),
                LogLevel = (int)level
            };
            if (properties != null)
            {
                entry.Properties.AddRange(properties.Select(x => new KeyValue { Key = x.Key, Value = x.Value ?? string.Empty }));
            }
            if (duration.HasValue)
            {
                entry.Duration = duration.Value;
            }

            var instance = Instance;
            if (!instance._entries.IsAddingCompleted)
            {
                instance._entries.Add(entry);
            }
        }

        /// <summary>
        /// Null clears the extensions; the new header goes out before the next entry.
        /// </summary>
        public void UpdateExtension(List<KeyValue> extensions)
        {
            lock (_extensionLock)
            {
                _extensions = extensions ?? new List<KeyValue>();
                _headerChanged = true;
            }
        }

        private void SendEntries()
        {
            ClientWebSocket socket = null;
            try
            {
                foreach (var entry in _entries.GetConsumingEnumerable(_cancellation.Token))
                {
                    try
                    {
                        var sendHeader = false;
                        // Connection happens lazily for the next entry whenever there is no socket
                        // or it is not Open. Each reconnect forces a header frame.
                        if (socket == null || socket.State != WebSocketState.Open)
                        {
                            socket?.Dispose();
                            socket = new ClientWebSocket();
                            // The Wait calls block the sender thread and wrap failures in an
                            // AggregateException. The catch unwraps it with GetBaseException for
                            // the log.
                            socket.ConnectAsync(new Uri(UrlFactory.GetLarkWebSocketUrl()), _cancellation.Token).Wait();
                            sendHeader = true;
                        }

                        lock (_extensionLock)
                        {
                            // The OR keeps a forced header after a reconnect. The flag is cleared
                            // under the lock, so an update arriving later sets it again for the
                            // next entry.
                            sendHeader |= _headerChanged;
                            _headerChanged = false;
                        }

                        if (sendHeader)
                        {
                            Send(socket, new WebSocketData { Type = WebSocketData.DataType.HEAD, Header = CreateHeader() });
                        }
                        Send(socket, new WebSocketData { Type = WebSocketData.DataType.ENTRY, Entry = entry });
                    }
                    catch (Exception e)
                    {
                        CommonLogger.Warn(Formatter3, "lark", entry.Url, e.GetBaseException().Message);
                        // Dropping the socket makes the next entry reconnect and send a header
                        // again.
                        socket?.Dispose();
                        socket = null;
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                socket?.Dispose();
            }
        }

        /// <summary>
        /// Each frame is sent as one complete binary message holding the protobuf bytes.
        /// </summary>
        private void Send(ClientWebSocket socket, WebSocketData data)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, data);
                socket.SendAsync(new ArraySegment<byte>(stream.ToArray()), WebSocketMessageType.Binary, true, _cancellation.Token).Wait();
            }
        }

        private Header CreateHeader()
        {
            var header = new Header
            {
                UserId = SafeIocContainer.GetInstance<IUserInfoService>()?.User.Id ?? StorageHelper.LastLoginUserId,
                Device = 4,
                DeviceId = AppEnvironment.GlobalDeviceId ?? string.Empty,
                OsVersion = AppEnvironment.OsVersion ?? string.Empty,
                AppVersion = AppEnvironment.AppVersion ?? string.Empty,
                Model = AppEnvironment.DeviceModel ?? string.Empty,
                Manufacturer = string.Empty,
                Operator = string.Empty,
                PhoneNumber = string.Empty,
                ScreenSize = 0,
                ScreenWidth = AppEnvironment.ScreenWidth,
                ScreenHeight = AppEnvironment.ScreenHeight,
                Imei = string.Empty,
                ProductId = AppEnvironment.Product.ProductId,
                Net = (int)AppEnvironment.NetworkType
            };
            lock (_extensionLock)
            {
                // The extensions are copied under the lock so that a concurrent UpdateExtension
                // cannot swap the list while it is being read.
                header.Extensions.AddRange(_extensions);
            }
            return header;
        }

        public void Dispose()
        {
            lock (InstanceLock)
            {
                // Clears the static instance only if it is still this one, so a newer instance is
                // left in place.
                if (_instance == this)
                {
                    _instance = null;
                }
            }
            // CompleteAdding makes SendEntry skip further entries, and Cancel stops the sender
            // loop right away.
            _entries.CompleteAdding();
            _cancellation.Cancel();
        }
    }
}
