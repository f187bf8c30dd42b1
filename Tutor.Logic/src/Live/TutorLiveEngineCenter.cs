/*
 * Static front for the live and replay engines held by EngineManager. Most commands are handed to
 * EngineLoop.RunInLoop and act on LiveEngineTuple or ReplayEngineTuple only if that tuple exists
 * when the step runs, so a call made before connecting or after teardown does nothing. The Play
 * methods use the replay engine, and the other commands use the live engine. Device queries,
 * PrepareAsync and the duration and position getters call the live tuple directly on the caller's
 * thread and return a fallback value when it is missing. Level readings come back through a
 * callback on the UI thread.
 */
using TutorEngineAdapter.sylafen;
using D3DRenderCallBack = TutorEngineAdapter.sylafen.D3DRenderCallBack;
using Tutor.Foundation.Interface;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using Tutor.Logic.Assigner;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.ViewModel;
using Tutor.Foundation.Json;
using Tutor.EngineWrapper;

namespace Tutor.Logic.Live
{
    public static class TutorLiveEngineCenter
    {
        /// <summary>
        /// The completion action runs in the same queued step, right after
        /// EngineManager.ConnectLiveEngine returns; teamId defaults to 0.
        /// </summary>
        public static void ConnectLiveEngine(EpisodeDetailVo episode, ServerParams serverParams, TutorCallback engineCallback,
            D3DRenderCallBack d3DRenderDelegate, int userId, int teamId = 0, System.Action completeAction = null)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.ConnectLiveEngine(episode, serverParams, engineCallback, d3DRenderDelegate, userId, teamId);
                completeAction?.Invoke();
            });
        }

        /// <summary>
        /// Same pattern for replay: connect by episode id, then run the optional completion action.
        /// </summary>
        public static void ConnectReplayEngine(int episodeId, TutorCallback engineCallback, D3DRenderCallBack d3DRenderDelegate,System.Action completeAction = null)
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.ConnectReplayEngine(episodeId, engineCallback, d3DRenderDelegate);
                 completeAction?.Invoke();
            });
        }

        public static void SetupVideoRenderWindow(bool enable, System.IntPtr receiveWindow, System.IntPtr sendWindow)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.LiveEngineTuple?.SetupVideoRenderWindow(enable, receiveWindow, sendWindow);
            });
        }

        public static void AddLogo(string small, string medium, string large, int position, double paddingX, double paddingY)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.LiveEngineTuple?.AddLogo(small, medium, large, position, paddingX, paddingY);
            });
        }

        public static void VideoStartCapture()
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.VideoStartCapture();
            });
        }

        public static void VideoStopCapture()
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.VideoStopCapture();
            });
        }

        public static void VideoStartSend(StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.LiveEngineTuple?.VideoStartSend(type);
            });
        }

        public static void VideoStopSend(StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.LiveEngineTuple?.VideoStopSend(type);
            });
        }

        public static void VideoStartReceive(int userId, StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.VideoStartReceive(userId, type);
            });
        }

        public static void VideoStopReceive(int userId, StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.VideoStopReceive(userId,type);
            });
        }

        /// <summary>
        /// Passes true as the tuple's flag argument; AudioStartReceive and AudioStartPlay do the
        /// same.
        /// </summary>
        public static void AudioStartSend()
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.AudioStartSend(true);
            });
        }

        public static void AudioStopSend()
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.AudioStopSend();
            });
        }

        public static void AudioStartReceive(int targetUserId)
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.AudioStartReceive(targetUserId, true);
            });
        }

        public static void AudioStopReceive(int targetUserId)
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.AudioStopReceive(targetUserId);
            });
        }

        public static void SetMicMute(bool enable)
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.SetMicMute(enable);
            });
        }

        public static void StartScreenShare()
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.StartScreenShare();
            });
        }

        public static void StopScreenShare()
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.LiveEngineTuple?.StopScreenShare();
            });
        }

        /// <summary>
        /// The Play methods use ReplayEngineTuple, not the live one, and do nothing when no replay
        /// engine exists.
        /// </summary>
        public static void VideoStartPlay(int userId, StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.ReplayEngineTuple?.VideoStartPlay(userId, type);
            });
        }

        public static void VideoStopPlay(int userId, StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.ReplayEngineTuple?.VideoStopPlay(userId, type);
            });
        }

        public static void AudioStartPlay(int targetUserId)
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.ReplayEngineTuple?.AudioStartPlay(targetUserId, true);
            });
        }

        public static void AudioStopPlay(int targetUserId)
        {
            EngineLoop.RunInLoop(() =>
            {
                 EngineManager.ReplayEngineTuple?.AudioStopPlay(targetUserId);
            });
        }

        /// <summary>
        /// The level is read inside the queued step into a captured local and then posted to
        /// setLevel on the UI thread. With live set to false the replay engine is read instead.
        /// With no engine, setLevel is never called.
        /// </summary>
        public static void GetSpeechOutputLevel(int userId, System.Action<uint> setLevel,bool live=true)
        {
            var level = 0u;
            EngineLoop.RunInLoop(() =>
            {
                var engine = live ? EngineManager.LiveEngineTuple : EngineManager.ReplayEngineTuple;  
                if (engine == null)
                {
                    return;
                }
                engine.GetSpeechOutputLevel(userId, ref level);
                UIHelper.RunInUIThread(setLevel, level);
            });
        }

        /// <summary>
        /// Uses the live engine only; as in GetSpeechOutputLevel, setLevel is skipped when no live
        /// engine exists.
        /// </summary>
        public static void GetSpeechInputLevel(System.Action<uint> setLevel)
        {
            var level = 0u;
            EngineLoop.RunInLoop(() =>
            {
                 var engine = EngineManager.LiveEngineTuple;
                 if (engine == null)
                 {
                     return;
                 }
                 engine.GetSpeechInputLevel(ref level);
                 UIHelper.RunInUIThread(setLevel, level);
            });
        }

        /// <summary>
        /// Runs on the caller's thread, not through EngineLoop; with no live engine the count is 0.
        /// </summary>
        public static int GetNumOfRecordingDevices()
        {
            var value = 0;
            EngineManager.LiveEngineTuple?.GetNumOfRecordingDevices(ref value);

            return value;
        }

        public static int GetNumberOfCaptureDevices()
        {
            return EngineManager.LiveEngineTuple?.GetNumberOfCaptureDevices() ?? 0;
        }

        /// <summary>
        /// Both out values are null when no live engine exists.
        /// </summary>
        public static void GetCaptureDeviceName(int device, out string deviceName, out string deviceId)
        {
            string name = null;
            string id = null;
            EngineManager.LiveEngineTuple?.GetCaptureDeviceName(device, out name, out id);
            deviceName = name;
            deviceId = id;
        }

        /// <summary>
        /// Returns -1 when no live engine exists.
        /// </summary>
        public static int GetCaptureDeviceIndex(string guid)
        {
            return EngineManager.LiveEngineTuple?.GetCaptureDeviceIndex(guid) ?? -1;
        }

        /// <summary>
        /// Applied directly without EngineLoop; nothing happens when there is no live engine.
        /// </summary>
        public static void SetCaptureDeviceGuid(string guid)
        {
            EngineManager.LiveEngineTuple?.SetCaptureDeviceGuid(guid);
        }


        /// <summary>
        /// Serializes the proto inside the queued step and copies the bytes to native memory for
        /// EngineManager.SendUserData, freeing that copy once the call returns. Logging comes after
        /// the send, so a proto that opts out of logging or is not registered for it is still sent.
        /// Otherwise it is logged at debug level under "/debug/sendProto/" plus its proto name.
        /// </summary>
        internal static void SendUserData(IProtoSerializable proto)
        {
            EngineLoop.RunInLoop(() =>
            {
                var data = proto.Serialize();
                var dataPtr =  InteropHelper.AllocByteArray(data, false);
                EngineManager.SendUserData(dataPtr, data.Length);
                InteropHelper.FreeObject(dataPtr, data.GetType());

                // The proto must also implement IProtoLoggable, or this cast throws
                // InvalidCastException after the data has already been sent.
                var loggable = (IProtoLoggable)proto;
                if (loggable.ShouldEnableLogging() == false)
                {
                    return;
                }

                bool hasLoggingAttribute;
                var logValues = loggable.GetLoggingValue(out hasLoggingAttribute);
                if (hasLoggingAttribute == false)
                {
                    return;
                }

                RealTimeLogger.LogEvent("/debug/sendProto/" + loggable.GetProtoName(), logValues,
                    level: RealTimeLogLevel.Debug, logger: Logger.EngineLogger);
            });
        }

        /// <summary>
        /// Runs synchronously so the engine's return code and the id written through ref reach the
        /// caller; with no live engine it returns -1 and leaves id unchanged.
        /// </summary>
        public static int PrepareAsync(string fileName, ref int id, bool sendout, bool localPlayout, bool isVideo)
        {
            return EngineManager.LiveEngineTuple?.PrepareAsync(fileName, ref id, sendout, localPlayout, isVideo) ?? -1;
        }

        /// <summary>
        /// SetLooping, StartMediaPlayer, SeekTo, PauseMediaPlayer and DestroyMediaPlayer are all
        /// queued and act on the live tuple only.
        /// </summary>
        public static void SetLooping(int id, bool loop)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.LiveEngineTuple?.SetLooping(id, loop);
            });
        }
        
        public static void StartMediaPlayer(int id)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.LiveEngineTuple?.StartMediaPlayer(id);
            });
        }

        /// <summary>
        /// Queued like the other player commands; any matching SeekComplete arrives later through
        /// the callback's OnSeekComplete.
        /// </summary>
        public static void SeekTo(int id, long msec)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.LiveEngineTuple?.SeekTo(id, msec);
            });
        }


        public static void DestroyMediaPlayer(int id,bool isVideo)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.LiveEngineTuple?.DestroyMediaPlayer(id, isVideo);
            });
        }
        public static void PauseMediaPlayer(int id)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.LiveEngineTuple?.PauseMediaPlayer(id);
            });
        }
        /// <summary>
        /// Read directly on the caller's thread and 0 when no live engine exists, as with
        /// GetCurrentPositionMs.
        /// </summary>
        public static long GetDurationMs(int id)
        {
            return EngineManager.LiveEngineTuple?.GetDurationMs(id)??0;
        }
        public static  long GetCurrentPositionMs(int id)
        {
            return EngineManager.LiveEngineTuple?.GetCurrentPositionMs(id)??0;
        }
    }
}
