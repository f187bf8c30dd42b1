/*
 * Runs one speaking evaluation. Connect opens a socket through SpeakingConnector. Start sends an
 * Init message with the text and then starts the microphone, whose encoded packets go out as
 * numbered Data messages. NormalStop or ForceStop ends the session with a Stop message. The
 * connector's events decide the outcome: the first connect raises OnEvaluateStart, the first
 * server message carries the score to OnEvaluateEnd and closes the session, and a close or an
 * error raises OnEvaluateFail. Int flags changed through Interlocked let each handler act once per
 * connection until Connect clears them. Stopping the microphone runs on the engine loop, and a
 * ManualResetEvent makes the stop paths wait for the microphone info that the Stop message
 * reports.
 */
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Tutor.EngineWrapper;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Proto.Speaking;
using Tutor.Foundation.Service;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;
using Tutor.Logic.Live;
using Tutor.Logic.RealTimeLog;
using TutorEngineAdapter.sylafen;
using EngineManager = Tutor.Logic.Live.EngineManager;

namespace Tutor.Student.Audio
{
    /// <summary>
    /// One instance handles one card at a time. CardId, UserId, EpisodeId, TeamId and the optional
    /// SpeakingParamVersion should be set before Connect and Start, because every log entry and the
    /// Init parameters read them.
    /// </summary>
    public class SpeakingEvaluator
    {
        /// <summary>
        /// Used only by SendStopCommand, which runs the building and sending of the Stop message
        /// through WaitSync.
        /// </summary>
        private readonly TaskRunnerBase _taskRunner = new SequenceTaskRunner();

        /// <summary>
        /// A bit OR'd into clientStatus when the teacher ended speaking. For example, a microphone
        /// hint of 1 is sent as 33.
        /// </summary>
        private readonly int _teacherEndSpeakingCode = 32;

        /// <summary>
        /// The lower-cased description of LarkType, added as "type" to every Lark entry so the
        /// entries can be grouped by speaking kind.
        /// </summary>
        private string _speakingLarkDescription
        {
            get { return LarkType.GetEnumDescription().ToLower(); }
        }

        public delegate void OnSpeakLevelHandler(object sender, SpeakLevelEventArgs e);

        public event OnSpeakLevelHandler OnSpeakLevel;

        public Action OnEvaluateStart { get; set; }
        /// <summary>
        /// Receives the score, audio id, audio URL, duration in milliseconds and submit type from
        /// the first server message of a connection.
        /// </summary>
        public Action<double, string, string, long, SubmitType> OnEvaluateEnd { get; set; }
        public Action OnEvaluateFail { get; set; }
        public Action OnStartRecordingMicrophoneFail { get; set; }

        //设备或权限问题
        private readonly bool _noAuthority;

        public long CardId { get; set; }
        public int UserId { get; set; }
        public int EpisodeId { get; set; }
        public int TeamId { get; set; }
        public int? SpeakingParamVersion { get; set; }
        public SpeakingLarkType LarkType { get; set; }
        public bool ShouldSendClientData { get; set; }

        // 新的 Speaking 协议，抽象出一个 Connector，用来和服务端交互
        private SpeakingConnector _connector;
        public bool ConnectSucceeded => _connectSucceeded.ToBool();

        /// <summary>
        /// Number given to the next Data packet. SendInitCommand resets it to 0, and it rises by
        /// one for each packet sent.
        /// </summary>
        private int _packetIndex;
        /// <summary>
        /// This and the other int flags are ints so Interlocked.CompareExchange can test and set
        /// them in one step. Each is set by its event handler the first time it runs and cleared
        /// again by Connect.
        /// </summary>
        private int _connectSucceeded;
        /// <summary>
        /// True between a successful StartRecording and the Stop that ends it. Stop does its work
        /// only while it is set.
        /// </summary>
        private bool _recordingStarted;
        /// <summary>
        /// Set when a Stop message goes out and cleared by SendInitCommand, so repeated stop
        /// requests send one Stop per session.
        /// </summary>
        private bool _stopCommandSent;
        /// <summary>
        /// Until this is set, recorded packets are queued in _recordedDataCache instead of sent.
        /// Connect clears it.
        /// </summary>
        private bool _initCommandSent;
        private int _errorOccured;
        private int _socketClosed;
        private int _evaluateEnded;

        private readonly ConcurrentEngineTuple _recordingEngineTuple;
        /// <summary>
        /// Kept after StartRecording so the Stop message's client data can report a failed start.
        /// </summary>
        private int _startRecordMicrophoneReturnValue;
        /// <summary>
        /// Written on the engine loop by Stop and read by ClientDataParamBuilder. The stop paths
        /// wait on _waitEngineStoppedMicEvent so that the value read belongs to the current stop.
        /// </summary>
        private RecordingMicrophoneInfo _microphoneInfoWhenStop;
        /// <summary>
        /// Set by NormalStop or ForceStop before the Stop message is built; when true, it adds
        /// _teacherEndSpeakingCode to clientStatus.
        /// </summary>
        private bool _teacherEndSpeaking;
        /// <summary>
        /// Holds packets captured before Init was sent. They are flushed in order ahead of the next
        /// packet once Init has gone out.
        /// </summary>
        private ConcurrentQueue<byte[]> _recordedDataCache = new ConcurrentQueue<byte[]>();

        public SpeakingEvaluator()
        {
            _connector = new SpeakingConnector();
            _recordingEngineTuple = EngineManager.GetTestEngineTuple();

            // 上行推送请求
            _connector.OnConnected += () =>
            {
                // Only the first OnConnected of a connection gets past this check, so
                // OnEvaluateStart is raised once per connection.
                if (Interlocked.CompareExchange(ref _connectSucceeded, true.ToInt(), false.ToInt()).ToBool())
                    return;

                RealTimeLogger.LogEvent("/debug/speakingEvaluator/OnConnected",
                    new Dictionary<string, string> { { "cardId", CardId.ToString() } });
                LarkDelegates.SendEntry("speaking/websocket/OnConnected", new Dictionary<string, string>
                {
                    {"cardId", CardId.ToString()},
                    {"type", _speakingLarkDescription}
                });
                OnEvaluateStart?.Invoke();
            };

            // 处理服务端的反馈
            _connector.OnMessage += (message =>
            {
                if (message == null)
                    return;

                // The first non-null message of a connection is taken as the final result; any
                // later one is dropped here.
                if (Interlocked.CompareExchange(ref _evaluateEnded, true.ToInt(), false.ToInt()).ToBool())
                    return;

                RealTimeLogger.LogEvent("/debug/speakingEvaluator/OnEvaluateEnd",
                    new Dictionary<string, string>
                    {
                        { "cardId", CardId.ToString() },
                        { "audioId", message.AudioId.ToString() },
                        { "score", message.Score.ToString() },
                        { "audioUrl", message.AudioUrl },
                        { "audioDuration", TimeSpan.FromMilliseconds(message.AudioDuration).ToString() },
                        { "submitType", ((SubmitType) message.SubmitType).ToString() }
                    });
                LarkDelegates.SendEntry("speaking/OnEvaluateEnd", new Dictionary<string, string>
                {
                    { "cardId", CardId.ToString() },
                    { "audioId", message.AudioId.ToString() },
                    { "score", message.Score.ToString() },
                    { "audioUrl", message.AudioUrl },
                    { "audioDuration", TimeSpan.FromMilliseconds(message.AudioDuration).ToString() },
                    { "submitType", message.SubmitType.ToString() },
                    { "type", _speakingLarkDescription }
                });
                // SubmitType arrives as a number in the message and is cast to the enum for the
                // callback.
                OnEvaluateEnd?.Invoke(message.Score, message.AudioId, message.AudioUrl,
                    message.AudioDuration, (SubmitType) message.SubmitType);
                // 已经注销成功，可以关闭连接
                ForceStop(false);
            });

            _connector.OnClose += args =>
            {
                // Only the first close of a connection is handled; Connect clears the flag for the
                // next one.
                if (Interlocked.CompareExchange(ref _socketClosed, true.ToInt(), false.ToInt()).ToBool())
                    return;
                var level = RealTimeLogLevel.INFO;
                LarkLogLevel larkLevel = LarkLogLevel.Default;
                // 1000 is the WebSocket normal-closure code and 1005 means no status code was
                // received. Any other code is logged at error level in both logs.
                if (args.Code != 1000 && args.Code != 1005)
                { // not normal close
                    level = RealTimeLogLevel.ERROR;
                    larkLevel = LarkLogLevel.Error;
                }
                RealTimeLogger.LogEvent("/debug/speakingEvaluator/OnClose",
                    new Dictionary<string, string>
                    {
                        {"cardId", CardId.ToString()},
                        {"code", args.Code.ToString()},
                        {"reason", args.Reason},
                        {"wasClean", args.WasClean.ToString()},
                    }, level: level);
                LarkDelegates.SendEntry("speaking/websocket/OnClose", new Dictionary<string, string>
                {
                    {"cardId", CardId.ToString()},
                    { "code", args.Code.ToString()},
                    { "reason", args.Reason},
                    { "wasClean", args.WasClean.ToString()},
                    {"type", _speakingLarkDescription}
                }, null, larkLevel);
                OnEvaluateFail?.Invoke();
                // unexpected closed, let the server know the client doesn't care
                ForceStop(false);
            };

            _connector.OnError += args =>
            {
                // Only the first error of a connection is reported and acted on.
                if (Interlocked.CompareExchange(ref _errorOccured, true.ToInt(), false.ToInt()).ToBool())
                    return;

                RealTimeLogger.LogEvent("/debug/speakingEvaluator/OnError",
                    new Dictionary<string, string>
                    {
                        { "cardId", CardId.ToString() },
                        { "message", args.Message }
                    });
                LarkDelegates.SendEntry("speaking/websocket/OnError", new Dictionary<string, string>
                {
                    {"cardId", CardId.ToString()},
                    {"errorMessage", args.Message},
                    {"type",_speakingLarkDescription}
                }, null, LarkLogLevel.Error);
                OnEvaluateFail?.Invoke();
                // let the server know it doesn't care
                ForceStop(false);
            };
        }

        /// <summary>
        /// Closes any previous connection, then clears the once-only flags so the handlers fire
        /// again for the new socket. _initCommandSent is cleared too, so packets recorded before
        /// the next Init are cached. The socket opens asynchronously, and success arrives through
        /// OnConnected.
        /// </summary>
        public void Connect()
        {
            _connector.Close();
            _connectSucceeded = false.ToInt();
            _initCommandSent = false;
            _errorOccured = false.ToInt();
            _socketClosed = false.ToInt();
            _evaluateEnded = false.ToInt();
            LarkDelegates.SendEntry("speaking/websocket/start", new Dictionary<string, string>
            {
                {"cardId", CardId.ToString()},
                {"type", _speakingLarkDescription}
            });
            _connector.ConnectAsync();
        }
        /// <summary>
        /// A negative engine return is treated as "no device". Otherwise the result is true only
        /// when at least one recording device is counted.
        /// </summary>
        public bool HasAvailableDevice()
        {
            var recordingDeviceNum = 0;
            var retVal = _recordingEngineTuple.GetNumOfRecordingDevices(ref recordingDeviceNum);
            if (retVal < 0)
                return false;
            return recordingDeviceNum > 0;
        }
        // content: 在听说环节，代表题目；在跟读环节，代表需要跟读的文章
        public int Start(string content)
        {
            // Init is sent before recording starts, so the first packets normally go straight out
            // instead of being cached. The return value is the StartRecording status code, which
            // is negative on failure.
            RealTimeLogger.LogEvent("/debug/speakingEvaluator/Start",
                new Dictionary<string, string> { { "cardId", CardId.ToString() }, { "speakingText", content } });
            // 发送 Init 指令
            SendInitCommand(content);
            // 录音，并且发送录音的数据
            return StartRecording();
        }

        /// <summary>
        /// Synchronized locks on the instance, so when callers race only one sees _recordingStarted
        /// as true and queues the engine stop. The result is true only for that call, which tells
        /// the caller there is a stop to wait for.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public bool Stop()
        {
            if (!_recordingStarted)
                return false;
            _recordingStarted = false;

            // Reset before the stop is queued, so a waiter blocks until this stop's microphone
            // info has been stored.
            _waitEngineStoppedMicEvent.Reset();
            EngineLoop.RunInLoop(() =>
            {
                var microphoneInfo = default(RecordingMicrophoneInfo);
                _recordingEngineTuple.StopRecordingMicrophone(ref microphoneInfo);
                _microphoneInfoWhenStop = microphoneInfo;
                // Set right after the info is stored and before the feedback checks, so waiters do
                // not also wait for the logging.
                _waitEngineStoppedMicEvent.Set();

                // A zero count of non-zero AAC samples is reported as all-zero data and takes
                // precedence. Otherwise, zero PCM samples is reported as no data. When both counts
                // are non-zero, no entry is sent.
                var aacParamError = (microphoneInfo.AacNonZeroSampleCount == 0);
                var pcmParamError = (microphoneInfo.PcmRecordedSampleCount == 0);
                var speakingFeedback = aacParamError ? "speaking/RecordingAllZeroData" :
                    (pcmParamError ? "speaking/RecordingNoData" : string.Empty);
                if (!string.IsNullOrEmpty(speakingFeedback))
                {
                    LarkDelegates.SendEntry(speakingFeedback, new Dictionary<string, string>
                    {
                        {"cardId", CardId.ToString()},
                        {"type", _speakingLarkDescription}
                    }, null, LarkLogLevel.Error);
                }
            });

            return true;
        }
        //stop trigered by server or connection stop
        public void ForceStop(bool teacherEndSpeaking = false)
        {
            // Does nothing when not recording and the socket is not open or is already closing.
            // This makes the repeated calls from OnMessage, OnClose and OnError harmless once a
            // session has ended.
            if (!_recordingStarted && (!_connector.IsOpen || _connector.IsClosing))
            {
                return;
            }
            RealTimeLogger.LogEvent("/debug/speakingEvaluator/Stop",
                new Dictionary<string, string> { { "cardId", CardId.ToString() } });
            LarkDelegates.SendEntry("speaking/websocket/Close", new Dictionary<string, string>
                 {
                     {"cardId", CardId.ToString()},
                    {"type", _speakingLarkDescription}
                 });
            try
            {
                // stoppedRecording is true only if this call stopped recording. Only then is there an
                // engine stop to wait for before the Stop message reads the microphone info.
                var stoppedRecording = Stop();
                _teacherEndSpeaking = teacherEndSpeaking;
                if (ShouldSendClientData && !_stopCommandSent)
                {
                    if(stoppedRecording)
                        _waitEngineStoppedMicEvent.WaitOne();
                    SendStopCommand();
                }
                _connector.CloseAsync();
            }
            catch (Exception ex)
            {
                // Any exception while stopping is logged as a warning and not rethrown, so callers
                // such as the socket event handlers do not see it.
                Logger.CommonLogger.Warn(ex, $"{nameof(SpeakingEvaluator)}.{nameof(this.Stop)}");
            }
        }
        //stop sent by client user
        public void NormalStop(bool teacherEndSpeaking = false)
        {
            // Set first because SendStopCommand builds the client data from this flag.
            _teacherEndSpeaking = teacherEndSpeaking;
            // Waits for the engine loop to store the microphone info only when client data will be
            // sent and this call actually stopped recording.
            var stoppedRecording = Stop();
            if (ShouldSendClientData && stoppedRecording)
                _waitEngineStoppedMicEvent.WaitOne();
            SendStopCommand();
        }

        // 开始录音，返回录音的状态码
        public int StartRecording()
        {
            var retVal = (int)RecordingMicrophoneRetCode.SUCCESS;

            // A second call while recording returns success without starting another recording.
            if (_recordingStarted)
                return retVal;

            // Drops packets left over from an earlier session so they are not sent under the new
            // Init.
            while (_recordedDataCache.IsEmpty == false)
            {
                _recordedDataCache.TryDequeue(out _);
            }

            // A negative result means the microphone could not start. The value is kept for the
            // client data of the Stop message.
            retVal = _recordingEngineTuple.StartRecordingMicrophone(new MicrophoneRecordingCallback
            {
                OnMicrophoneRecordedData = MicrophoneRecordedDataCallback
            });

            _startRecordMicrophoneReturnValue = retVal;

            if (retVal < 0)
            {
                RealTimeLogger.LogEvent("/debug/speakingEvaluator/StartRecordingFailed", new Dictionary<string, string>
                {
                    { "cardId", CardId.ToString() },
                    { "startMicRetVal", retVal.ToString() }
                }, level: RealTimeLogLevel.WARN);
                LarkDelegates.SendEntry("speaking/OnStartRecordingMicrophoneFail", new Dictionary<string, string>
                {
                    {"cardId", CardId.ToString()},
                    {"type", _speakingLarkDescription}
                }, null, LarkLogLevel.Error);
                // Recording never started, so if the socket is open this sends the Stop message
                // (when client data is enabled), reporting error code 101 or 102, and then closes
                // the socket.
                ForceStop();
                // 录音失败，立即清理
                OnStartRecordingMicrophoneFail?.Invoke();
                return retVal;
            }


            _recordingStarted = true;

            return retVal;
        }

        // 捕获到录音的数据，编码之后，发送给服务端
        private void MicrophoneRecordedDataCallback(IntPtr encodedData, int length, uint level, int vad)
        {
            // Data the helper cannot convert is dropped and does not use up a packet index.
            if (!InteropHelper.ParsePtrToByteArray(encodedData, length, out byte[] data))
                return;

            // Before Init is sent, packets are only cached and no level event is raised.
            if (!_initCommandSent)
            {
                _recordedDataCache.Enqueue(data);
                return;
            }
            // Cached packets go out first so packet indices follow capture order. For example, two
            // cached packets become 0 and 1, and the current packet becomes 2.
            while (_recordedDataCache.IsEmpty == false)
            {
                _recordedDataCache.TryDequeue(out byte[] cacheData);
                SendDataCommand(cacheData);
            }
            SendDataCommand(data);

            // The engine's level and voice-activity values are passed on only for packets that
            // were sent here.
            var speakLevelEvent = new SpeakLevelEventArgs(level, vad);
            OnSpeakLevel?.Invoke(this, speakLevelEvent);
        }

        public void SendInitCommand(string content)
        {
            RealTimeLogger.LogEvent("/debug/speakingEvaluator/Init",
                new Dictionary<string, string> { { "cardId", CardId.ToString() }, { "speakingText", content } });
            LarkDelegates.SendEntry("speaking/websocket/Init", new Dictionary<string, string>
                 {
                     {"cardId", CardId.ToString()},
                     {"speakingText", content},
                     {"type", _speakingLarkDescription }
                 });
            // The parameters from SpeakingUpstreamMessageParamsBuilder travel only with Init; Data
            // messages carry just the index and the packet.
            SendCommand(new SpeakingUpstreamMessage
            {
                Type = SpeakingUpstreamMessage.SpeakingUpstreamMessageType.INIT,
                Text = content,
                Params = SpeakingUpstreamMessageParamsBuilder()
            });
            // Setting these after the send starts a new session: the cache starts being flushed,
            // numbering restarts at 0, and a new Stop is allowed.
            _initCommandSent = true;
            _packetIndex = 0;
            _stopCommandSent = false;
        }

        private void SendDataCommand(byte[] data)
        {
            SendCommand(new SpeakingUpstreamMessage
            {
                Type = SpeakingUpstreamMessage.SpeakingUpstreamMessageType.DATA,
                PacketIndex = _packetIndex,
                Packet = data
            });

            _packetIndex++;
        }

        /// <summary>
        /// Builds the Init parameters as key/value strings. speakingParamVersion is added only when
        /// it has a value, so a null version sends eight entries instead of nine.
        /// </summary>
        private List<KeyValue> SpeakingUpstreamMessageParamsBuilder()
        {
            var keyValues = new List<KeyValue>();
            keyValues.Add(new KeyValue { Key = "userId", Value = UserId.ToString() });
            keyValues.Add(new KeyValue { Key = "episodeId", Value = EpisodeId.ToString() });
            keyValues.Add(new KeyValue { Key = "productId", Value = AppEnvironment.Product.ProductId.ToString() });
            keyValues.Add(new KeyValue { Key = "version", Value = VersionHelper.GetExecutionVersion() });
            keyValues.Add(new KeyValue { Key = "platform", Value = "win_" + AppEnvironment.OsVersion });
            keyValues.Add(new KeyValue { Key = "model", Value = AppEnvironment.DeviceModel });
            keyValues.Add(new KeyValue { Key = "cardId", Value = CardId.ToString() });
            keyValues.Add(new KeyValue { Key = "teamId", Value = TeamId.ToString() });
            if(SpeakingParamVersion.HasValue)
                keyValues.Add(new KeyValue { Key = "speakingParamVersion", Value = SpeakingParamVersion.ToString() });
            return keyValues;
        }

        /// <summary>
        /// Builds the single clientData parameter of the Stop message from the start result and the
        /// microphone info saved at stop.
        /// </summary>
        private KeyValue ClientDataParamBuilder()
        {
            // After a failed start the saved stop info is ignored and a default info is used, so
            // the hint starts from its default value.
            var microphoneInfo = _startRecordMicrophoneReturnValue != (int) RecordingMicrophoneRetCode.SUCCESS
                ? new RecordingMicrophoneInfo()
                : _microphoneInfoWhenStop;

            var d = new Dictionary<string, string>();

            // The error code is 0 when all went well, 102 when the start returned -1, 101 for any
            // other failed start, and otherwise 200 plus the engine error. For example, engine
            // error 4 gives 204.
            var clientErrorCode = 0;
            if (_startRecordMicrophoneReturnValue != (int)RecordingMicrophoneRetCode.SUCCESS)
            {
                clientErrorCode = (-1 == _startRecordMicrophoneReturnValue)
                    ? 102
                    : 101;
            }
            else if (microphoneInfo.ErrorCode != 0)
            {
                clientErrorCode = 200 + microphoneInfo.ErrorCode;
            }
            clientErrorCode = _noAuthority ? 301 : clientErrorCode;

            d.Add("clientErrorCode", clientErrorCode.ToString());
            //穿透位服务端以前不支持，要加一位
            var clientStatus = (int)microphoneInfo.Hint;
            // For example, hint 2 with the teacher ending speaking gives 2 | 32 = 34.
            clientStatus = _teacherEndSpeaking ? clientStatus | _teacherEndSpeakingCode : clientStatus;
            d.Add("clientStatus", clientStatus.ToString());
            d.Add("episodeId", EpisodeId.ToString());
            d.Add("userId", UserId.ToString());
            d.Add("cardId", CardId.ToString());
            // The dictionary is serialized to a JSON string and sent as one value under the key
            // "clientData".
            return new KeyValue
            {
                Key = "clientData",
                Value = JsonConvert.SerializeObject(d)
            };
        }

        /// <summary>
        /// Starts unset. Stop resets it, and the engine loop sets it once the microphone has
        /// stopped and its info is stored.
        /// </summary>
        private readonly ManualResetEvent _waitEngineStoppedMicEvent = new ManualResetEvent(false);
        private void SendStopCommand()
        {
            // 等待task runner中所有的数据命令都发送完成，才会执行stop命令发送
            _taskRunner.WaitSync(() =>
            {
                // Checked inside the runner, so a second stop request after a Stop was sent does
                // nothing until the next Init.
                if (_stopCommandSent)
                    return;
                LarkDelegates.SendEntry("speaking/websocket/Stop", new Dictionary<string, string>
                {
                    {"cardId", CardId.ToString()},
                    {"type", _speakingLarkDescription }
                });
                // Without client data, the Stop message carries an empty parameter list.
                var keyValues = !ShouldSendClientData
                    ? new List<KeyValue>()
                    : new List<KeyValue> { ClientDataParamBuilder() };
                SendCommand(new SpeakingUpstreamMessage
                {
                    Type = SpeakingUpstreamMessage.SpeakingUpstreamMessageType.STOP,
                    Params = keyValues
                });
                if (ShouldSendClientData)
                    RealTimeLogger.LogEvent("/debug/speakingEvaluator/SendStopCommandWithClientData",
                        keyValues?.ToDictionary(kv => kv.Key, kv => kv.Value), level: RealTimeLogLevel.WARN);
                _stopCommandSent = true;
            });
        }

        /// <summary>
        /// An exception from sending is logged with the message type and packet index and not
        /// passed on, so the recording callback and the stop paths carry on.
        /// </summary>
        private void SendCommand(SpeakingUpstreamMessage proto)
        {
            try
            {
                _connector?.SendAsync(proto);
            }
            catch (Exception ex)
            {
                RealTimeLogger.LogEvent("/debug/speakingEvaluator/SendCommandFailed", new Dictionary<string, string>
                {
                    { "cardId", CardId.ToString() },
                    { "commandType", proto.Type.ToString() },
                    { "packetIndex", proto.PacketIndex.ToString() },
                    { "exception", ex.ToString() }
                }, level: RealTimeLogLevel.WARN);
            }
        }
    }
}
