/*
 * Adapts native engine callbacks to the handlers of a BaseCommandDispatcher. Status events become
 * EngineMessage values, and engine failures and disconnects become EngineErrorMessage values. Raw
 * user data goes to the command handler as a pointer and length, and the media player callbacks
 * that carry an id become MediaPlayerEngineMessage values. Two flags track the TCP command link
 * and the UDP link, and EngineConnected is emitted only once both report connected. Engine trace
 * lines go to RealTimeLogger under a path and key chosen from the episode category and engine
 * type.
 */
using System;
using Tutor.EngineWrapper;
using Tutor.Foundation.Json;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Live
{
    public class TutorCallback : BaseLiveEngineCallbacks
    {

        /// <summary>
        /// Together with _category, selects the log key and path in OnEngineTrace.
        /// </summary>
        private readonly EngineType _engineType;
        private readonly EpisodeCategory _category;

        /// <summary>
        /// Binds the dispatcher's four handlers once here; each is a public settable property, so
        /// it can be replaced later, and every callback checks for null before invoking.
        /// </summary>
        public TutorCallback(BaseCommandDispatcher dispatcher, EngineType engineType, EpisodeCategory category)
        {
            this._engineType = engineType;
            this._category = category;

            this.EngineCommandHandler = dispatcher.HandleCommand;
            this.EngineErrorHandler = dispatcher.HandleError;
            this.EngineMessageHandler = dispatcher.HandlerEngineMessage;
            this.MediaPlayerMessageHandler = dispatcher.HandlerMediaPlayerEngineMessage;
        }

        public Action<IntPtr, int> EngineCommandHandler { get; set; }

        public Action<EngineErrorMessage> EngineErrorHandler { get; set; }

        public Action<EngineMessage> EngineMessageHandler { get; set; }
        public Action<MediaPlayerEngineMessage> MediaPlayerMessageHandler { get; set; }

        public override void OnAudioInputDeviceChanged(int currentDeviceNumber)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.AudioInputDeviceChanged,
                Data = currentDeviceNumber
            });
        }

        public override void OnAudioInputNoVoiceWarning()
        {
        }

        public override void OnAudioOutputDeviceChanged(int currentDeviceNumber)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.AudioOutputDeviceChanged,
                Data = currentDeviceNumber
            });
        }

        public override void OnBellPlayEnded(int id)
        {
        }

        /// <summary>
        /// This completion callback, not OnBellPlayEnded, is what raises BellPlayEnded, carrying
        /// the bell id.
        /// </summary>
        public override void OnBellCompletion(int id)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.BellPlayEnded,
                Data = id
            });
        }

        /// <summary>
        /// Packs the user, the stream kind and the status into one AVServiceStatus payload.
        /// </summary>
        public override void OnAVServiceStatusChanged(int userId, AudioVideoType avType, ServiceStatus status)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.AVServiceStatusChanged,
                Data = new AVServiceStatus
                {
                    UserId = userId,
                    AVType = avType,
                    Status = status
                }
            });
        }

        /// <summary>
        /// The overloads without an id are left empty, so their events are not forwarded anywhere.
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

        public override void OnSeekComplete(long seekId)
        {
        }

        public override void OnPrepared()
        {
        }

        /// <summary>
        /// The statistics string is forwarded unparsed.
        /// </summary>
        public override void OnUpdateEngineStatistics(string statistics)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.EngineStatisticsUpdated,
                Data = statistics
            });
        }

        public override void OnVideoLoadingStatus(int userid)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.VideoLoadingStatus,
                Data = userid
            });
        }

        public override void OnReplayLoadingStatus(bool isLoading)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.ReplayLoadingStatus,
                Data = isLoading
            });
        }

        /// <summary>
        /// Builds the event path from the category. For example, GROUP_COLLABORATION on a LIVE
        /// engine logs "/small/engineTrace" with the trace under key "ENGINE_LIVE". Categories that
        /// are not listed add no prefix and log "/engineTrace".
        /// </summary>
        public override void OnEngineTrace(string log, EngineLogLevel level)
        {
            var subKey = string.Empty;
            switch (this._category)
            {
                case EpisodeCategory.Unknown:
                case EpisodeCategory.HANDS_ON_PROCESS:
                    subKey = "/tutorial";
                    break;
                case EpisodeCategory.SETANDPRACTICE:
                case EpisodeCategory.LESSONTHINK:
                case EpisodeCategory.ANSWER_SCREEN_THINK:
                case EpisodeCategory.INTEREST_CLASS:
                    subKey = "/lesson";
                    break;
                case EpisodeCategory.GROUP_COLLABORATION:
                    subKey = "/small";
                    break;
            }
            
            var key = string.Empty;
            // Any other engine type leaves the key empty.
            if (this._engineType == EngineType.LIVE)
            {
                key = "ENGINE_LIVE";
            }

            if (this._engineType == EngineType.REPLAY)
            {
                key = "ENGINE_REPLAY";    
            }

            // Sent to the engine logger at the engine's own level.
            RealTimeLogger.LogEvent(subKey + "/engineTrace", null, new System.Collections.Generic.Dictionary<string, string>()
            {
                { key, log }
            }, level: level <= EngineLogLevel.Debug ? RealTimeLogLevel.Debug : level == EngineLogLevel.Info ? RealTimeLogLevel.Info : RealTimeLogLevel.Error, logger: Logger.EngineLogger);
        }

        /// <summary>
        /// Logs the raw code pair first, then casts the code to CombineErrorCode for the
        /// dispatcher.
        /// </summary>
        public override void OnError(int code, int subCode)
        {
            RealTimeLogger.LogEvent("/debug/engineError", new System.Collections.Generic.Dictionary<string, string>()
            {
                { "code", code.ToString()},
                { "subCode", subCode.ToString()}
            }, logger: Logger.EngineLogger);
            EngineErrorHandler?.Invoke(new EngineErrorMessage((CombineErrorCode)code, subCode));
        }

        public override void OnMediaInfo(MediaInfo media)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.MediaInfo,
                Data = media
            });
        }

        public override void OnSimulatedRoomFinished()
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.SimulatedRoomFinished
            });
        }

        /// <summary>
        /// The start message is sent before the payload, so handlers see SimulatedRoomStart ahead
        /// of the commands it carries.
        /// </summary>
        public override void OnSimulatedRoomStart(IntPtr data, int dataLength)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.SimulatedRoomStart
            });

            EngineCommandHandler?.Invoke(data, dataLength);
        }

        public override void OnSyncMedia()
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.SyncMedia,
            });
        }

        /// <summary>
        /// Set by OnUDPConnected and cleared by OnUDPConnecting; it forms half of the condition in
        /// SendConnectedIfNeeded.
        /// </summary>
        private bool _udpConnected;

        public override void OnUDPConnected()
        {
            _udpConnected = true;

            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.EngineUdpConnected
            });

            SendConnectedIfNeeded();
        }

        /// <summary>
        /// Connecting clears only the UDP flag; the TCP flag keeps its value.
        /// </summary>
        public override void OnUDPConnecting()
        {
            _udpConnected = false;

            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.EngineUdpConnecting
            });
        }

        public override void OnVideoInputDeviceChanged(int currentDeviceNumber)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.VideoInputDeviceChanged,
                Data = currentDeviceNumber
            });
        }

        public override void OnVideoKeyframeReceived(int senderUserId, StreamType type)
        {
        }

        /// <summary>
        /// Only the QoS data is forwarded; userNumber is not passed on.
        /// </summary>
        public override void NetworkQosReceivedCallback(NetworkQos networkQos, int userNumber)
        {
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.EngineQos,
                Data = networkQos
            });
        }

        /// <summary>
        /// Passes the native buffer pointer and length on as received, without copying.
        /// </summary>
        public override void OnUserData(CppBytes data)
        {
            this.EngineCommandHandler?.Invoke(data.buf, data.len);
        }


        /// <summary>
        /// Cleared on connecting and reconnecting, and set when the command client connects.
        /// </summary>
        private bool _tcpConnected;

        public override void OnConnecting()
        {
            _tcpConnected = false;
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.EngineTcpConnecting
            });
        }

        /// <summary>
        /// Counterpart of OnUDPConnected for the command link; both paths end in
        /// SendConnectedIfNeeded.
        /// </summary>
        public override void OnCommandClientConnected()
        {
            _tcpConnected = true;

            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.EngineTcpConnected
            });

            SendConnectedIfNeeded();
        }

        /// <summary>
        /// Reconnecting only clears the TCP flag and raises no message, so EngineConnected can fire
        /// again once both links are back.
        /// </summary>
        public override void OnReconnecting(CppString reason)
        {
            _tcpConnected = false;
        }

        /// <summary>
        /// A DISCONNECT_PEER_EPISODE disconnect is ignored; every other code reaches the error
        /// handler with its sub-code.
        /// </summary>
        public override void OnDisconnected(DisconnectCode code, int subCode, CppString errorMsg)
        {
            if (code == DisconnectCode.DISCONNECT_PEER_EPISODE)
            {
                return;
            }

            EngineErrorHandler?.Invoke(new EngineErrorMessage((CombineErrorCode)code, subCode));
        }

        public override void OnConnected()
        {
        }

        public override void OnTCPConnecting()
        {
            OnConnecting();
        }

        public override void OnTCPConnected()
        {
            OnCommandClientConnected();
        }

        public override void OnRoomServerTestResult(RoomServerWpf server)
        {
        }

        public override void OnAudioEdgeServerTestResult(EdgeServerWpf server)
        {
        }

        public override void OnVideoEdgeServerTestResult(EdgeServerWpf server)
        {
        }

        /// <summary>
        /// The order does not matter. If UDP connects first, nothing is sent, and the later TCP
        /// connect finds both flags true and sends EngineConnected. It is sent again on each
        /// connect while the other link is still up.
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
            EngineMessageHandler?.Invoke(new EngineMessage
            {
                Type = EngineMessageType.EngineConnected
            });
        }

        public override void OnBufferingUpdate(int id, int percent)
        {
        }


        /// <summary>
        /// The overloads that take an id serve media players; the id tells the handler which player
        /// the message concerns.
        /// </summary>
        public override void OnCompletion(int id)
        {
            MediaPlayerMessageHandler?.Invoke(new MediaPlayerEngineMessage
            {
                Type = MediaPlayerEngineMessageType.Completion,
                Id = id
            });
        }

        /// <summary>
        /// what and extra are passed through unchanged for the handler to interpret.
        /// </summary>
        public override void OnError(int id, int what, int extra)
        {
            MediaPlayerMessageHandler?.Invoke(new MediaPlayerEngineMessage
            {
                Type = MediaPlayerEngineMessageType.Error,
                Id = id,
                What = what,
                Extra = extra
            });
        }

        public override void OnInfo(int id, int what, int extra)
        {
            MediaPlayerMessageHandler?.Invoke(new MediaPlayerEngineMessage
            {
                Type = MediaPlayerEngineMessageType.Info,
                Id = id,
                What = what,
                Extra = extra
            });
        }

        /// <summary>
        /// Checked on EngineLoop: SeekComplete is forwarded only when RemoveMediaPlayerSeek returns
        /// true for the (id, seekId) pair. Completions it does not return true for, or any
        /// completion while there is no live engine, are dropped.
        /// </summary>
        public override void OnSeekComplete(int id,long seekId)
        {
            Foundation.Thread.EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple?.RemoveMediaPlayerSeek(id, seekId)==true)
                {
                    MediaPlayerMessageHandler?.Invoke(new MediaPlayerEngineMessage
                    {
                        Type = MediaPlayerEngineMessageType.SeekComplete,
                        Id = id
                    });
                }
            });
        }

        public override void OnPrepared(int id)
        {
            MediaPlayerMessageHandler?.Invoke(new MediaPlayerEngineMessage
            {
                Type = MediaPlayerEngineMessageType.Prepared,
                Id = id
            });
        }
    }
}
