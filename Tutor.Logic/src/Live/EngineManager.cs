/*
 * Keeps at most one live, one replay and one test engine tuple in static properties, and each
 * connect call first destroys all of them and stops the command client. ConnectLiveEngine builds a
 * native ticket and a command-client config in unmanaged memory, creates and registers the engine,
 * starts the command client and connects, then frees that memory. After connecting it applies the
 * camera, microphone, speaker and auto-volume choices from DeviceConfig. While an engine exists,
 * device-change messages re-apply those choices. The current*Id fields cache the last applied ids
 * so repeated messages can skip work, and Destroy clears that cache.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using Tutor.EngineWrapper;
using Tutor.Foundation;
using Tutor.Foundation.HTTP;
using Tutor.Foundation.Json;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.Engine;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Assigner;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.Table;
using Tutor.Logic.URL;
using TutorEngineAdapter.sylafen;

namespace Tutor.Logic.Live
{
    public static class EngineManager
    {
        /// <summary>
        /// Each creation lock guards the setting and disposal of its own tuple property, in
        /// CreateEngineTuple and in Destroy.
        /// </summary>
        private static readonly object LiveEngineCreationLock = new object();
        private static readonly object ReplayEngineCreationLock = new object();
        private static readonly object TestEngineCreationLock = new object();
        public static ConcurrentEngineTuple LiveEngineTuple { get; private set; }
        public static ConcurrentEngineTuple ReplayEngineTuple { get; private set; }
        public static ConcurrentEngineTuple TestEngineTuple { get; private set; }
        /// <summary>
        /// These hold the last device ids applied to an engine, and the setters compare against
        /// them to skip repeated work. Destroy empties them, so a freshly connected engine gets
        /// every configured non-empty id applied.
        /// </summary>
        private static string currentCameraId = string.Empty;
        private static string currentSpeakerId = string.Empty;
        private static string currentMicphoneId = string.Empty;
        /// <summary>
        /// This is a shared token object, so the Unregister calls in Destroy remove exactly the
        /// handlers registered in CreateEngineTuple.
        /// </summary>
        private static readonly object Recipient = new object();

        static EngineManager()
        {
            LiveEngineTuple = null;
            ReplayEngineTuple = null;
            TestEngineTuple = null;
        }

        #region Helper
        /// <summary>
        /// Stores the new tuple in the property for its type, taking that type's lock. For any
        /// other EngineType value the tuple is returned without being stored. It also subscribes
        /// both message handlers.
        /// </summary>
        private static ConcurrentEngineTuple CreateEngineTuple(EngineType type)
        {
            var engine = new ConcurrentEngineTuple(type);

            switch (type)
            {
                case EngineType.Live: lock (LiveEngineCreationLock) { LiveEngineTuple = engine; } break;
                case EngineType.Replay: lock (ReplayEngineCreationLock) { ReplayEngineTuple = engine; } break;
                case EngineType.Test: lock (TestEngineCreationLock) { TestEngineTuple = engine; } break;
                default: break;
            }

            Messenger.Default.Register<EngineMessage>(Recipient, OnEngineMessage);
            Messenger.Default.Register<DeviceSettingsMessage>(Recipient, OnDeviceSettingsMessage);

            return engine;
        }

        /// <summary>
        /// Microphone and camera changes go only to the live engine, while speaker changes go to
        /// both live and replay. A null tuple is ignored inside each setter, and neither handler
        /// touches TestEngineTuple.
        /// </summary>
        private static void OnEngineMessage(EngineMessage message)
        {
            switch (message.Type)
            {
                default:
                    break;
                case EngineMessageType.AudioInputDeviceChanged:
                    SetMicphoneOrDefault(LiveEngineTuple, DeviceConfig.MicphoneId);
                    break;
                case EngineMessageType.AudioOutputDeviceChanged:
                    SetSpeakerOrDefault(LiveEngineTuple, DeviceConfig.SpeakerId);
                    SetSpeakerOrDefault(ReplayEngineTuple, DeviceConfig.SpeakerId);
                    break;
                case EngineMessageType.VideoInputDeviceChanged:
                    SetCameraOrFirst(LiveEngineTuple, DeviceConfig.CameraId);
                    break;
            }
        }

        /// <summary>
        /// Uses the same mapping as OnEngineMessage, but it is triggered by settings changes
        /// instead of engine device notifications.
        /// </summary>
        private static void OnDeviceSettingsMessage(DeviceSettingsMessage message)
        {
            switch (message.Type)
            {
                default:
                    break;
                case DeviceSettingsMessageType.MicphoneSettingsChanged:
                    SetMicphoneOrDefault(LiveEngineTuple, DeviceConfig.MicphoneId);
                    break;
                case DeviceSettingsMessageType.SpeakerSettingsChanged:
                    SetSpeakerOrDefault(LiveEngineTuple, DeviceConfig.SpeakerId);
                    SetSpeakerOrDefault(ReplayEngineTuple, DeviceConfig.SpeakerId);
                    break;
                case DeviceSettingsMessageType.CameraSettingsChanged:
                    SetCameraOrFirst(LiveEngineTuple, DeviceConfig.CameraId);
                    break;
            }
        }
        #endregion

        #region Getter
        /// <summary>
        /// Returns whichever engine already exists, checking live, then replay, then test. A test
        /// engine is created only when none of the three exists, so a caller may receive the live
        /// engine.
        /// </summary>
        public static ConcurrentEngineTuple GetTestEngineTuple()
        {
            return LiveEngineTuple ?? (ReplayEngineTuple ?? (TestEngineTuple ?? CreateEngineTuple(EngineType.Test)));
        }
        #endregion

        #region Start/Stop
        public static void ConnectLiveEngine(EpisodeDetailVo episode, ServerParams serverParams, TutorCallback engineCallback, D3DRenderCallBack d3DRenderDelegate, int userId, int teamId = 0)
        {
            CommonLogger.Info("Connecting Live Engine");
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "创建引擎...");
            // Tears down any previous engines, stops the command client and clears the device
            // caches before a new engine is built.
            Destroy();

            // The native live client is created only once and is reused across connects, until
            // LiveClientFactory.Destroy resets it to zero.
            if (LiveClientFactory.LiveClientInstance == IntPtr.Zero)
            {
                LiveClientFactory.Init();
            }

            // The ticket owns unmanaged server arrays and a feature buffer. They must stay
            // allocated until engine.Connect returns, and DestroyTicket frees them afterward.
            var ticket = CreateTicket(episode, serverParams, userId, teamId);

            var engine = CreateEngineTuple(EngineType.Live);
            engine.RegisterDelegates(engineCallback, d3DRenderDelegate);

            var commandClientConfig = CreateCommandClientConfig(episode, serverParams, userId, teamId);
            CommandClientFactory.StartCommandClient(commandClientConfig, engineCallback);
            // The config buffers are freed as soon as StartCommandClient returns, so they are only
            // needed during that call.
            DestroyCommandClientConfig(commandClientConfig);
            CommonLogger.Info("Using Command Client");
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "创建引擎  ✓");

            CommonLogger.Info(String.Format("EnterRoom EpisodeId: {0} UserId: {1} TeamId: {2}", ticket.id, ticket.user_id, ticket.team_id));

            engine.Connect(ticket, LiveClientFactory.LiveClientInstance);
            engine.RegisterMediaPlayerDelegates(engineCallback);
            DestroyTicket(ticket);

            // These run after Connect and against empty caches, so each configured device is set
            // on the new engine.
            SetCameraOrFirst(engine, DeviceConfig.CameraId);
            SetMicphoneOrDefault(engine, DeviceConfig.MicphoneId);
            SetSpeakerOrDefault(engine, DeviceConfig.SpeakerId);
            engine.SetAgcStatus(DeviceConfig.MicAutoVolume);
        }

        /// <summary>
        /// The replay path uses no native live client, ticket or command client. Only the speaker
        /// is applied because replay does no capture.
        /// </summary>
        public static void ConnectReplayEngine(int episodeId, EngineCallbacks delegates, D3DRenderCallBack d3DRenderDelegate)
        {
            CommonLogger.Info("Connecting Replay Engine");
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.LiveReplay, "创建引擎...");
            Destroy();

            var engine = CreateEngineTuple(EngineType.Replay);
            engine.RegisterDelegates(delegates, d3DRenderDelegate);
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.LiveReplay, "创建引擎  ✓");

            CommonLogger.Info(String.Format("EpisodeId: {0}", episodeId));

            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.LiveReplay, "获取回放数据...");

            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.LiveReplay, "回放数据  ✓");

            engine.OpenReplayMedia();

            SetSpeakerOrDefault(engine, DeviceConfig.SpeakerId);
        }

        /// <summary>
        /// Forwards the buffer unchanged to the command client, and the caller keeps ownership of
        /// the pointer and its length.
        /// </summary>
        public static void SendUserData(IntPtr data, int length)
        {
            CommandClientFactory.SendUserData(data, length);
        }

        /// <summary>
        /// This can be called with no engines alive, because the null-conditional Dispose skips
        /// missing tuples. Handlers are unsubscribed before disposal, so device messages no longer
        /// reach the tuples being torn down.
        /// </summary>
        public static void Destroy()
        {
            currentCameraId = string.Empty;
            currentSpeakerId = string.Empty;
            currentMicphoneId = string.Empty;

            Messenger.Default.Unregister<EngineMessage>(Recipient, OnEngineMessage);
            Messenger.Default.Unregister<DeviceSettingsMessage>(Recipient, OnDeviceSettingsMessage);

            lock (LiveEngineCreationLock)
            {
                LiveEngineTuple?.Dispose();
                LiveEngineTuple = null;
            }
            lock (ReplayEngineCreationLock)
            {
                ReplayEngineTuple?.Dispose();
                ReplayEngineTuple = null;
            }
            lock (TestEngineCreationLock)
            {
                TestEngineTuple?.Dispose();
                TestEngineTuple = null;
            }

            CommandClientFactory.StopCommandClient();
        }
        #endregion

        #region Configs
        /// <summary>
        /// Serializes the feature set and the auth extension proto into unmanaged CppBytes buffers.
        /// The caller must release both buffers with DestroyCommandClientConfig.
        /// </summary>
        private static CommandClientConfig CreateCommandClientConfig(EpisodeDetailVo episode, ServerParams serverParams, int userId, int teamId)
        {
            var bytes = AppEnvironment.Feature.FeatureSetProto.ToBytes();
            var features = new CppBytes()
            {
                len = bytes.Length,
                buf = InteropHelper.AllocByteArray(bytes, false)
            };

            var liveCategory = AppEnvironment.LiveCategory.GetLiveCategoryVersion(episode.LiveCategory);
            var widgets = AppEnvironment.WidgetFeature.WidgetFeatureProtocolProto;
            var proto = new AuthExtensionProto
            {
                ClientProtocol = new ClientProtocolProto
                {
                    LiveCategory = liveCategory == 0 ? 0 : (int)episode.LiveCategory, //sdk2.0的妒冒和会议室使用了相同的liveCategory，liveCategory=0，下层需要区分是哪个互动场景；从线上看3.0已经强制ntp了。因此，3.0及以后直接发具体类型
                    Version = liveCategory
                },
                WidgetProtocol = widgets
            };
            var bytes2 = proto.ToBytes();
            var extension = new CppBytes()
            {
                len = bytes2.Length,
                buf = InteropHelper.AllocByteArray(bytes2, false),
            };

            // Unlike the ticket, the command client receives both the session and the persistent
            // cookie, and only their masked forms are logged.
            var sessionCookie = CookieManager.GetCookieValue("sess", UrlFactory.ZenriNoDomain);
            var presistentCookie = CookieManager.GetCookieValue("persistent", UrlFactory.ZenriNoDomain);
            RealTimeLogger.LogEvent("ticketInfo", new Dictionary<string, string>() { { "presistentCookie", MaskCookie(presistentCookie) }, { "sessionCookie", MaskCookie(sessionCookie) } });//监控sdk回传的无persistentCookie的问题
            return new CommandClientConfig
            {
                app_type = AppType.POPO2,
                app_version = VersionHelper.GetExecutionVersion(),
                user_id = userId,
                room_id = episode.Id,
                team_id = teamId,
                user_role = (int)episode.RoomKey.UserType,
                features = features,
                auth_extension = extension,
                scheduler_server = UrlFactory.ZenriNoMainServer,
                live_message_version = 4,
                ticket = new RoomTicket
                {
                    sessionCookie = sessionCookie,
                    persistentCookie = presistentCookie,
                    signature = episode.RoomKey.Signature
                }
            };
        }

        /// <summary>
        /// Keeps null or empty values as they are, so the log shows whether a cookie was present
        /// without its content. For example, "abc" becomes "***" and "" stays "".
        /// </summary>
        private static string MaskCookie(string cookie)
        {
            return string.IsNullOrEmpty(cookie) ? cookie : "***";
        }

        /// <summary>
        /// Frees only the two unmanaged byte buffers. The cookies, signature and other string
        /// fields are not freed here.
        /// </summary>
        private static void DestroyCommandClientConfig(CommandClientConfig config)
        {
            InteropHelper.FreeObject(config.features.buf, typeof(byte[]));
            InteropHelper.FreeObject(config.auth_extension.buf, typeof(byte[]));
        }

        /// <summary>
        /// Converts each server list to native structs and copies it into an unmanaged array,
        /// storing its length beside it. The feature set is serialized into a buffer the same way,
        /// and everything allocated here is released by DestroyTicket.
        /// </summary>
        private static TicketWpf CreateTicket(EpisodeDetailVo episode, ServerParams serverParams, int userId, int teamId)
        {
            var audioEdgeServers = serverParams.AudioEdgeServers.Select(m => m.ToEdgeServerWpf()).ToArray();
            var videoEdgeServers = serverParams.VideoEdgeServers.Select(m => m.ToEdgeServerWpf()).ToArray();
            var roomServers = serverParams.RoomServers.Select(m => m.ToRoomServerWpf()).ToArray();

            var bytes = AppEnvironment.Feature.FeatureSetProto.ToBytes();
            var feature = new CppBytes()
            {
                len = bytes.Length,
                buf = InteropHelper.AllocByteArray(bytes, false)
            };

            var presistentCookie = CookieManager.GetCookieValue("persistent", UrlFactory.ZenriNoDomain);
            RealTimeLogger.LogEvent("ticketInfo", new Dictionary<string, string>() { { "presistentCookie", MaskCookie(presistentCookie) } });//监控sdk回传的无persistentCookie的问题
            return new TicketWpf
            {
                id = episode.Id,
                user_id = userId,
                team_id = teamId,
                user_type = (int)episode.RoomKey.UserType,
                app_type = AppType.POPO2,
                connect_type = ConnectType.FIRST_CONNECT,
                signature = episode.RoomKey.Signature,
                cookie = presistentCookie,
                feature = feature,
                app_version = VersionHelper.GetExecutionVersion(),
                engine_parameters = serverParams.EngineParams,
                audio_edge_servers = InteropHelper.AllocObjectArray(audioEdgeServers),
                audio_edge_servers_length = audioEdgeServers.Length,
                video_edge_servers = InteropHelper.AllocObjectArray(videoEdgeServers),
                video_edge_servers_length = videoEdgeServers.Length,
                room_servers = InteropHelper.AllocObjectArray(roomServers),
                room_servers_length = roomServers.Length,
                use_media_client = true,
                network_type = (EngineNetworkType)DeviceUtil.GetNetworkEnumType(),
                scheduler_host = UrlFactory.ZenriNoMainServer,
            };
        }

        /// <summary>
        /// Frees each array with the element type and length it was allocated with, then frees the
        /// feature buffer.
        /// </summary>
        private static void DestroyTicket(TicketWpf ticket)
        {
            InteropHelper.FreeObjectArray(ticket.audio_edge_servers, typeof(EdgeServerWpf), ticket.audio_edge_servers_length);
            InteropHelper.FreeObjectArray(ticket.video_edge_servers, typeof(EdgeServerWpf), ticket.video_edge_servers_length);
            InteropHelper.FreeObjectArray(ticket.room_servers, typeof(RoomServerWpf), ticket.room_servers_length);
            InteropHelper.FreeObject(ticket.feature.buf, typeof(byte[]));
        }
        #endregion

        #region Helper
        /// <summary>
        /// The id "DEFAULT" is never skipped, so every call re-selects the system default. A
        /// different id is skipped only when it equals the cached id and is still valid. If the
        /// engine rejects an id with -1, the default device is used and "DEFAULT" is saved to
        /// DeviceConfig. For example, an unplugged "mic-A" ends with both the config and the cache
        /// set to "DEFAULT".
        /// </summary>
        private static void SetMicphoneOrDefault(ConcurrentEngineTuple engine, string micphoneId)
        {
            if (engine == null)
                return;

            var id = micphoneId;
            if (string.Equals(id, currentMicphoneId) && !string.Equals(id, "DEFAULT") && engine.IsMicphoneValid(id))
                return;

            if (string.Equals(id, "DEFAULT"))
            {
                engine.SetDefaultRecordingDevice();
            }
            else if (engine.SetRecordingDeviceGuid(id) == -1)
            {
                engine.SetDefaultRecordingDevice();
                id = "DEFAULT";
                DeviceConfig.SetMicphoneId(id);
                DeviceConfig.Save();
            }
            currentMicphoneId = id;

            // Restarts sending so that audio already going out switches to the newly selected
            // device.
            if (engine.IsAudioSending)
            {
                engine.AudioStopSend();
                engine.AudioStartSend(true);
            }
        }

        /// <summary>
        /// Follows the same skip-and-fallback rules as the microphone, but it has no sending state
        /// to restart.
        /// </summary>
        private static void SetSpeakerOrDefault(ConcurrentEngineTuple engine, string speakerId)
        {
            if (engine == null)
                return;

            var id = speakerId;
            if (string.Equals(speakerId, currentSpeakerId) && !string.Equals(id, "DEFAULT") && engine.IsSpeakerValid(id))
                return;

            if (string.Equals(id, "DEFAULT"))
            {
                engine.SetDefaultPlayoutDevice();
            }
            else if (engine.SetPlayoutDeviceGuid(id) == -1)
            {
                engine.SetDefaultPlayoutDevice();
                id = "DEFAULT";
                DeviceConfig.SetSpeakerId(id);
                DeviceConfig.Save();
            }
            currentSpeakerId = id;
        }

        /// <summary>
        /// Cameras have no "DEFAULT" id, so when the configured id is rejected, the device at index
        /// 0 is chosen and saved to DeviceConfig. With no capture devices it returns before
        /// updating the cache or config, so the next call tries again.
        /// </summary>
        private static void SetCameraOrFirst(ConcurrentEngineTuple engine, string cameraId)
        {
            if (engine == null)
                return;

            var id = cameraId;
            if (string.Equals(id, currentCameraId) && engine.IsCameraValid(id))
                return;

            if (engine.SetCaptureDeviceGuid(id) == -1)
            {
                if (engine.GetNumberOfCaptureDevices() <= 0)
                    return;

                engine.GetCaptureDeviceName(0, out string _, out string next);
                engine.SetCaptureDeviceGuid(next);
                id = next;
                DeviceConfig.SetCameraId(id);
                DeviceConfig.Save();
            }
            currentCameraId = id;

            // Restarts capture and the master stream so that video already being sent uses the new
            // camera.
            if (engine.IsVideoSending)
            {
                engine.VideoRestartCapture();
                engine.VideoStartSend(StreamType.MASTER);
            }
        }
        #endregion
    }
}
