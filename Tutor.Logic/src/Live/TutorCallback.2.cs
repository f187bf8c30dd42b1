/*
 * Receives callbacks from the native live or replay engine and turns them into messages for a
 * command dispatcher. The constructor copies four dispatcher methods into settable delegate
 * properties. Each callback wraps its arguments in an EngineMessage, EngineErrorMessage or
 * MediaPlayerEngineMessage, or passes raw user-data bytes straight to the command handler. TCP and
 * UDP connection flags are tracked separately, and EngineConnected is raised when both are set.
 * Engine traces and errors are also logged through RealTimeLogger, with the trace path chosen by
 * episode category.
 */
using System;
using System.Collections.Generic;
using Tutor.EngineWrapper;
using Tutor.EngineWrapper.Android;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;
using AudioVideoType = TutorEngineAdapter.sylafen.AudioVideoType;
using BaseCommandDispatcher = Tutor.Logic.Message.BaseCommandDispatcher<Tutor.EngineWrapper.ProtoMessageType>;
using MediaInfo = TutorEngineAdapter.sylafen.MediaInfo;
using NetworkQos = TutorEngineAdapter.sylafen.NetworkQos;
using ServiceStatus = TutorEngineAdapter.sylafen.ServiceStatus;
using StreamType = TutorEngineAdapter.sylafen.StreamType;
using DisconnectCode = TutorEngineAdapter.sylafen.DisconnectCode;

namespace Tutor.Logic.Live
{
    public class TutorCallback : BaseLiveEngineCallbacks
    {
        /// <summary>
        /// Receives raw user data as a pointer and a byte length, and both OnUserData and
        /// OnSimulatedRoomStart feed it.
        /// </summary>
        public Action<IntPtr, int> EngineCommandHandler { get; set; }

        public Action<EngineErrorMessage> EngineErrorHandler { get; set; }

        /// <summary>
        /// Every callback calls these handlers with ?.Invoke, so setting one to null after
        /// construction silences its messages, and replacing one reroutes them.
        /// </summary>
        public Action<EngineMessage> EngineMessageHandler { get; set; }

        public Action<MediaPlayerEngineMessage> MediaPlayerMessageHandler { get; set; }

        private readonly EngineType _engineType;

        private readonly EpisodeCategory _category;

        /// <summary>
        /// Set by OnCommandClientConnected and OnUDPConnected, and cleared by the connecting and
        /// reconnecting callbacks. EngineConnected needs both flags to be true.
        /// </summary>
        private bool _tcpConnected, _udpConnected;

        /// <summary>
        /// The dispatcher's methods are read here, so dispatcher must not be null, and its category
        /// and engine type decide the trace log path and key.
        /// </summary>
        public TutorCallback(BaseCommandDispatcher dispatcher, EngineType engineType, EpisodeCategory category)
        {
            _engineType = engineType;
            _category = category;
            this.EngineCommandHandler = dispatcher.HandleCommand;
            this.EngineErrorHandler = dispatcher.HandleError;
            this.EngineMessageHandler = dispatcher.HandlerEngineMessage;
            this.MediaPlayerMessageHandler = dispatcher.HandlerMediaPlayerEngineMessage;
        }

        public override void OnAudioInputDeviceChanged(int currentDeviceNumber)
        {
            EngineMessageHandler?.Invoke(
               new EngineMessage
               {
                   Type = EngineMessageType.AudioInputDeviceChanged,
                   Data = currentDeviceNumber
               });
        }

        /// <summary>
        /// No-voice warnings are accepted but raise no message.
        /// </summary>
        public override void OnAudioInputNoVoiceWarning()
        {
        }

        public override void OnAudioOutputDeviceChanged(int currentDeviceNumber)
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.AudioOutputDeviceChanged,
                    Data = currentDeviceNumber
                });
        }

        public override void OnBellPlayEnded(int id)
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.BellPlayEnded,
                    Data = id
                });
        }

        /// <summary>
        /// The three arguments are packed into one AVServiceStatus object as the message payload.
        /// </summary>
        public override void OnAVServiceStatusChanged(int userId, AudioVideoType avType, ServiceStatus status)
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.AVServiceStatusChanged,
                    Data = new AVServiceStatus() { UserId = userId, AVType = avType, Status =  status }
                });
        }

        /// <summary>
        /// These player callbacks without an id raise no message. Of the id-taking overloads below,
        /// completion, error, seek and prepared are forwarded.
        /// </summary>
        public override void OnBufferingUpdate(int percent)
        {
        }

        public override void OnCompletion()
        {
        }

        public override void OnInfo(int what, int extra)
        {
        }

        public override void OnSeekComplete()
        {
        }

        public override void OnPrepared()
        {
        }

        public override void OnUpdateEngineStatistics(string statistics)
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.EngineStatisticsUpdated,
                    Data = statistics
                });
        }

        public override void OnVideoLoadingStatus(int userid)
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.VideoLoadingStatus,
                    Data = userid
                });
        }

        public override void OnReplayLoadingStatus(bool isLoading)
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.ReplayLoadingStatus,
                    Data = isLoading
                });
        }

        public override void OnEngineTrace(string log, TutorEngineAdapter.sylafen.EngineLogLevel level)
        {
            var namespacePath = string.Empty;
            // For example, a Small episode on the Replay engine logs to /small/engineTrace with
            // the log text under the ENGINE_REPLAY key. A category not listed leaves the path
            // empty, giving /engineTrace.
            switch (_category)
            {
                case EpisodeCategory.Tutorial:
                case EpisodeCategory.Online:
                    namespacePath = "/tutorial";
                    break;
                case EpisodeCategory.Album:
                case EpisodeCategory.Item:
                case EpisodeCategory.Lecture:
                case EpisodeCategory.PocketLecture:
                    namespacePath = "/lesson";
                    break;
                case EpisodeCategory.Small:
                    namespacePath = "/small";
                    break;
            }

            // If the engine type is neither Live nor Replay, the dictionary key stays empty.
            var type = string.Empty;
            if (_engineType == EngineType.Live)
            {
                type = RealTimeLogger.ENGINE_LIVE;
            }

            if (_engineType == EngineType.Replay)
            {
                type = RealTimeLogger.ENGINE_REPLAY;
            }
            RealTimeLogger.LogEvent($"{namespacePath}/engineTrace",
                null,
                new Dictionary<string, string> { { type,log} },
                level, Logger.EngineLogger);
        }

        public override void OnError(int code, int subCode)
        {
            // The error is logged before the handler runs, so it is recorded even when no handler
            // is set. The int code is then cast straight to CombineErrorCode.
            RealTimeLogger.LogEvent("/debug/engineError",
                new Dictionary<string, string> { { "code", code.ToString() }, { "subCode", subCode.ToString() } },
                null,
                RealTimeLogLevel.Error,
                Logger.EngineLogger);
            EngineErrorHandler?.Invoke(new EngineErrorMessage((CombineErrorCode)code, subCode));
        }

        public override void OnMediaInfo(MediaInfo media)
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.MediaInfo,
                    Data = media
                });
        }

        public override void OnSimulatedRoomFinished()
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.SimulatedRoomFinished,
                });
        }

        public override void OnSimulatedRoomStart(IntPtr data, int dataLength)
        {
            // The start message is raised before the payload reaches the command handler, so
            // listeners see the room start before any command it carries.
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.SimulatedRoomStart,
                });
            this.EngineCommandHandler?.Invoke(data, dataLength);
        }
        
        public override void OnSyncMedia()
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.SyncMedia,
                });
        }

        /// <summary>
        /// The UDP-connected message goes out first, and then EngineConnected if TCP is already up.
        /// For example, if TCP connects and then UDP connects, only the UDP call raises
        /// EngineConnected.
        /// </summary>
        public override void OnUDPConnected()
        {
            _udpConnected = true;
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.EngineUdpConnected,
                });
            SendConnectedIfNeeded();
        }

        /// <summary>
        /// Clearing the flag means EngineConnected is raised again only after UDP reconnects while
        /// TCP is up.
        /// </summary>
        public override void OnUDPConnecting()
        {
            _udpConnected = false;
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.EngineUdpConnecting,
                });
        }

        public override void OnVideoInputDeviceChanged(int currentDeviceNumber)
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.VideoInputDeviceChanged,
                    Data = currentDeviceNumber
                });
        }

        public override void OnVideoKeyframeReceived(int senderUserId, StreamType type)
        {
        }

        /// <summary>
        /// Only the QoS data is forwarded, and userNumber is not used.
        /// </summary>
        public override void NetworkQosReceivedCallback(NetworkQos networkQos, int userNumber)
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.EngineQos,
                    Data = networkQos
                });
        }

        /// <summary>
        /// The buffer pointer and length go straight to the command handler with no message
        /// wrapper.
        /// </summary>
        public override void OnUserData(CppBytes data)
        {
            EngineCommandHandler?.Invoke(data.buf, data.len);
        }

        public override void OnConnecting()
        {
            _tcpConnected = false;
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.EngineTcpConnecting,
                });
        }

        public override void OnCommandClientConnected()
        {
            _tcpConnected = true;
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.EngineTcpConnected,
                });
            SendConnectedIfNeeded();
        }

        /// <summary>
        /// Reconnecting only clears the TCP flag and, unlike OnConnecting, raises no message.
        /// </summary>
        public override void OnReconnecting(CppString reason)
        {
            _tcpConnected = false;
        }

        /// <summary>
        /// A disconnect with code Left raises no error. Every other code goes to the error handler
        /// with its sub-code, and errorMsg is not used.
        /// </summary>
        public override void OnDisconnected(DisconnectCode code, int subCode, CppString errorMsg)
        {
            if (code == DisconnectCode.Left)
            {
                return;
            }

            EngineErrorHandler?.Invoke(new EngineErrorMessage(code, subCode));
        }

        /// <summary>
        /// Runs after each connected event. If one flag is set again while the other stays true,
        /// EngineConnected is raised a second time.
        /// </summary>
        private void SendConnectedIfNeeded()
        {
            if (_tcpConnected && _udpConnected)
            {
                SendConnected();
            }
        }

        private void SendConnected()
        {
            EngineMessageHandler?.Invoke(
                new EngineMessage
                {
                    Type = EngineMessageType.EngineConnected,
                });
        }

        public override void OnBufferingUpdate(int id, int percent)
        {
        }

        public override void OnCompletion(int id)
        {
            MediaPlayerMessageHandler?.Invoke(
                new MediaPlayerEngineMessage
                {
                    Type = MediaPlayerEngineMessageType.Completion,
                    Id = id
                });
        }

        /// <summary>
        /// This id-based overload goes to the media-player handler as a player error, unlike
        /// OnError(code, subCode), which goes to the engine error handler.
        /// </summary>
        public override void OnError(int id, int what, int extra)
        {
            MediaPlayerMessageHandler?.Invoke(
                new MediaPlayerEngineMessage
                {
                    Type = MediaPlayerEngineMessageType.Error,
                    Id = id,
                    What = what,
                    Extra = extra
                });
        }

        public override void OnInfo(int id, int what, int extra)
        {
        }

        public override void OnSeekComplete(int id)
        {
            MediaPlayerMessageHandler?.Invoke(
                new MediaPlayerEngineMessage
                {
                    Type = MediaPlayerEngineMessageType.SeekComplete,
                    Id = id
                });
        }

        public override void OnPrepared(int id)
        {
            MediaPlayerMessageHandler?.Invoke(
                new MediaPlayerEngineMessage
                {
                    Type = MediaPlayerEngineMessageType.Prepared,
                    Id = id
                });
        }
    }

    /// <summary>
    /// Payload of the AVServiceStatusChanged message: the user id, the audio or video type, and its
    /// new service status.
    /// </summary>
    public class AVServiceStatus
    {
        public int UserId { get; set; }

        public AudioVideoType AVType { get; set; }

        public ServiceStatus Status { get; set; }
    }
}
