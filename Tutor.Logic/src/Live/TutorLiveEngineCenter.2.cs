/*
 * Static front for the live and replay engines held by EngineManager. Most commands are wrapped in
 * a lambda handed to EngineLoop.RunInLoop, and each lambda checks LiveEngineTuple or
 * ReplayEngineTuple only when it runs, so a command run before connecting or after teardown does
 * nothing. The Play methods act on the replay tuple, and the other commands act on the live tuple.
 * Device queries, PrepareAsync and the duration and position getters call the live tuple directly
 * on the caller's thread and return a fallback when it is absent. SendUserData serializes, sends
 * through native memory, then may log.
 */
using System;
using Tutor.EngineWrapper.ADC;
using Tutor.Foundation;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using Tutor.Logic.Assigner;
using Tutor.Logic.RealTimeLog;
using Tutor.Logic.ViewModel;
using Tutor.Foundation.Json;
using sylafen=TutorEngineAdapter.sylafen;
using Ident=TutorEngineAdapter.sylafen.xtutor.message.Ident;
using Tutor.EngineWrapper.Callback;
using Tutor.Logic.TutorMessageHelper;
using Tutor.Foundation.Proto.Interface;
using Tutor.Foundation.Convert;
using Tutor.Foundation.NativeApi;

namespace Tutor.Logic.Live
{
    public static class TutorLiveEngineCenter
    {
        /// <summary>
        /// Connecting and the optional completeAction run in one queued step, so completeAction
        /// runs only after EngineManager.ConnectLiveEngine has returned, and is not reached if that
        /// call throws.
        /// </summary>
        public static void ConnectLiveEngine(EpisodeDetailVo episode, ServerParams serverParams, TutorCallback engineCallback, sylafen.D3DRenderCallBack d3DRenderDelegate, int userId, int teamId =0, Action completeAction = null)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.ConnectLiveEngine(episode, serverParams, engineCallback, d3DRenderDelegate, userId, teamId);
                if (completeAction!=null)
                {
                    completeAction();
                }
            });
        }

        /// <summary>
        /// Replay counterpart of ConnectLiveEngine: it needs only the episode id, and
        /// completeAction again follows the connect inside the same step.
        /// </summary>
        public static void ConnectReplayEngine(int episodeId, TutorCallback engineCallback, sylafen.D3DRenderCallBack d3DRenderDelegate, Action completeAction = null)
        {
            EngineLoop.RunInLoop(() =>
            {
                EngineManager.ConnectReplayEngine(episodeId, engineCallback, d3DRenderDelegate);
                if (completeAction != null)
                {
                    completeAction();
                }
            });
        }

        public static void AddLogo(string small, string medium, string large, int position, double paddingX, double paddingY)
        {
            EngineLoop.RunInLoop(() =>
            {
                // The null check sits inside the lambda, so it sees the tuple as it is when the
                // loop runs the step, not as it was when AddLogo was called.
                if (EngineManager.LiveEngineTuple!=null)
                {
                    EngineManager.LiveEngineTuple.AddLogo(small, medium, large,
                         position, paddingX, paddingY);
                }
            });
        }

        #region 音视频采集发送
        /// <summary>
        /// The capture, send and receive commands below share this shape: queue a step that calls
        /// the live tuple if one exists, and otherwise drop the command without error.
        /// </summary>
        public static void VideoStartCapture()
        {
            EngineLoop.RunInLoop(()=>
            {
                if (EngineManager.LiveEngineTuple!=null)
                {
                    EngineManager.LiveEngineTuple.VideoStartCapture();
                }
            });
        }

        public static void VideoStopCapture()
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.VideoStopCapture();
                }
            });
        }

        public static void VideoStartSend(sylafen.StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.VideoStartSend(type);
                }
            });
        }

        public static void VideoStopSend(sylafen.StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.VideoStopSend(type);
                }
            });
        }

        public static void VideoStartReceive(int userId, sylafen.StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.VideoStartReceive(userId, type);
                }
            });
        }

        public static void VideoStopReceive(int userId, sylafen.StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.VideoStopReceive(userId, type);
                }
            });
        }

        public static void AudioStartSend()
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    // The second argument is always true here, as in AudioStartReceive;
                    // AudioStopSend takes no such flag.
                    EngineManager.LiveEngineTuple.AudioStartSend(true);
                }
            });
        }

        public static void AudioStopSend()
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.AudioStopSend();
                }
            });
        }
        
        public static void AudioStartReceive(int targetUserId)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.AudioStartReceive(targetUserId, true);
                }
            });
        }

        public static void AudioStopReceive(int targetUserId)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.AudioStopReceive(targetUserId);
                }
            });
        }


        #endregion

        #region 静音及screenshow
        /// <summary>
        /// Queued like the other commands, so with no live engine the mute state is left as it was.
        /// </summary>
        public static void SetMicMute(bool enable)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.SetMicMute(enable);
                }
            });
        }

        public static void StartScreenShare()
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.StartScreenShare();
                }
            });
        }

        public static void StopScreenShare()
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.StopScreenShare();
                }
            });
        }

        #endregion

        #region Replay
        /// <summary>
        /// The Play methods target ReplayEngineTuple, so they do nothing unless a replay engine
        /// exists when the step runs, even if a live engine is connected.
        /// </summary>
        public static void VideoStartPlay(int userId, sylafen.StreamType type)
        {
            EngineLoop.RunInLoop(()=>
            {
                if (EngineManager.ReplayEngineTuple != null)
                {
                    EngineManager.ReplayEngineTuple.VideoStartPlay(userId, type);
                }
            });
        }

        public static void VideoStopPlay(int userId, sylafen.StreamType type)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.ReplayEngineTuple != null)
                {
                    EngineManager.ReplayEngineTuple.VideoStopPlay(userId, type);
                }
            });
        }

        public static void AudioStartPlay(int targetUserId)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.ReplayEngineTuple != null)
                {
                    // Passes true, like AudioStartReceive on the live side.
                    EngineManager.ReplayEngineTuple.AudioStartPlay(targetUserId, true);
                }
            });
        }

        public static void AudioStopPlay(int targetUserId)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.ReplayEngineTuple != null)
                {
                    EngineManager.ReplayEngineTuple.AudioStopPlay(targetUserId);
                }
            });
        }

        #endregion

        #region 采集播放设备
        /// <summary>
        /// live picks the tuple: true, the default, reads the live engine, and false reads the
        /// replay engine. The level is read on the engine loop into a local that starts at 0 and is
        /// then handed to setLevel on the UI thread; with no engine the step returns early and
        /// setLevel is never called.
        /// </summary>
        public static void GetSpeechOutputLevel(int userId, Action<uint> setLevel, bool live = true)
        {
            EngineLoop.RunInLoop((() =>
            {
                var engine = live ? EngineManager.LiveEngineTuple : EngineManager.ReplayEngineTuple;
                if (engine == null) return;
                uint level = 0;
                engine.GetSpeechOutputLevel(userId, ref level);
                UIHelper.RunInUIThread(setLevel, level);
            }));
        }

        /// <summary>
        /// Same flow as GetSpeechOutputLevel but always reads the live engine; setLevel is skipped
        /// when it is absent.
        /// </summary>
        public static void GetSpeechInputLevel(Action<uint> setLevel)
        {
            EngineLoop.RunInLoop((() =>
            {
            var engine = EngineManager.LiveEngineTuple;
            if (engine == null) return;
                uint level = 0;
                engine.GetSpeechInputLevel(ref level);
                UIHelper.RunInUIThread(setLevel, level);
            }));
        }

        /// <summary>
        /// The device methods from here to SetCaptureDeviceGuid run synchronously on the caller's
        /// thread, not through EngineLoop, so results can be returned; with no live engine this
        /// count stays 0.
        /// </summary>
        public static int GetNumOfRecordingDevices()
        {
            var deviceNums = 0;
            if (EngineManager.LiveEngineTuple != null) EngineManager.LiveEngineTuple.GetNumOfRecordingDevices(ref deviceNums);
            return deviceNums;
        }

        public static int GetNumberOfCaptureDevices()
        {
            return EngineManager.LiveEngineTuple != null
                ? EngineManager.LiveEngineTuple.GetNumberOfCaptureDevices()
                : 0;
        }

        /// <summary>
        /// Both out values are assigned null first because C# requires out parameters to be set on
        /// every path; they stay null when no live engine exists.
        /// </summary>
        public static void GetCaptureDeviceName(int device, out string deviceName, out string deviceId)
        {
            deviceName = null;
            deviceId = null;
            if (EngineManager.LiveEngineTuple != null) EngineManager.LiveEngineTuple.GetCaptureDeviceName(device, out deviceName, out deviceId);
        }

        /// <summary>
        /// Returns -1 when no live engine exists.
        /// </summary>
        public static int GetCaptureDeviceIndex(string guid)
        {
            return EngineManager.LiveEngineTuple != null
                ? EngineManager.LiveEngineTuple.GetCaptureDeviceIndex(guid)
                : -1;
        }

        /// <summary>
        /// Applied at once on the caller's thread; when no live engine exists the guid is dropped,
        /// not kept for later.
        /// </summary>
        public static void SetCaptureDeviceGuid(string guid)
        {
            if (EngineManager.LiveEngineTuple != null) EngineManager.LiveEngineTuple.SetCaptureDeviceGuid(guid);
        }
        #endregion

        #region sendUserData
        /// <summary>
        /// Serialization, the send and the logging all happen inside one queued step, so proto is
        /// read when the loop runs the step, not when SendUserData is called.
        /// </summary>
        internal static void SendUserData(IProtoSerializable proto)
        {
            EngineLoop.RunInLoop(() =>
            {
                var buffer = proto.Serialize();
                // The bytes are copied to native memory because EngineManager.SendUserData takes a
                // pointer and a length rather than a managed array.
                var bufferPointer = InteropHelper.AllocByteArray(buffer, false);
                EngineManager.SendUserData(bufferPointer, buffer.Length);
                // The native copy is freed right after SendUserData returns, so it lives only for
                // that call; buffer.GetType() passes byte[] as the type being freed.
                InteropHelper.FreeObject(bufferPointer, buffer.GetType());

                //加Log
                if (proto.ShouldEnableLogging())
                {
                    // Reached only when ShouldEnableLogging is true, which for ProtoTuple and
                    // ProtoUnknown means the CommandType is not in the suppressed-logging set;
                    // suppressed protos are still sent, since the send came first.
                    bool hasLoggingAttribute;
                    var logDetail = proto.GetLoggingValue(out hasLoggingAttribute);

                    // Without a ProtoLogging attribute on the message class nothing is logged,
                    // even though logging is enabled for the command.
                    if (hasLoggingAttribute)
                    {
                        const string pathFormat = "/debug/sendProto/{0}";
                        // The event path is the format filled with the proto name, for example
                        // "/debug/sendProto/Foo" for a ProtoTuple<Foo>, logged at Info level
                        // through the engine logger with null as the third argument.
                        RealTimeLogger.LogEvent(String.Format(pathFormat, proto.GetProtoName()), logDetail, null, RealTimeLogLevel.Info, Logger.EngineLogger);
                    }
                }
            });
        }

        /// <summary>
        /// Called directly rather than queued, because both the return value and the ref id must
        /// come back to the caller; without a live engine it returns -1 and id keeps the value
        /// passed in.
        /// </summary>
        public static int PrepareAsync(string fileName, ref int id, bool sendout, bool localPlayout, bool isVideo)
        {
            return EngineManager.LiveEngineTuple != null ? EngineManager.LiveEngineTuple.PrepareAsync(fileName, ref id, sendout, localPlayout, isVideo) : -1;
        }
        /// <summary>
        /// SetLooping, StartMediaPlayer, SeekTo, DestroyMediaPlayer and PauseMediaPlayer each queue
        /// one step and ignore the command when no live engine exists at run time.
        /// </summary>
        public static void SetLooping(int id, bool loop)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.SetLooping(id, loop);
                }
            });
        }

        public static void StartMediaPlayer(int id)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.StartMediaPlayer(id);
                }
            });
        }

        public static void SeekTo(int id, long msec)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.SeekTo(id, msec);
                }
            });
        }

        /// <summary>
        /// Takes the same isVideo flag as PrepareAsync and forwards it unchanged to the tuple.
        /// </summary>
        public static void DestroyMediaPlayer(int id, bool isVideo)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.DestroyMediaPlayer(id, isVideo);
                }
            });
        }

        public static void PauseMediaPlayer(int id)
        {
            EngineLoop.RunInLoop(() =>
            {
                if (EngineManager.LiveEngineTuple != null)
                {
                    EngineManager.LiveEngineTuple.PauseMediaPlayer(id);
                }
            });
        }

        /// <summary>
        /// Read synchronously, like PrepareAsync, so the value can be returned; 0 when no live
        /// engine exists, which a caller cannot tell apart from a real zero.
        /// </summary>
        public static long GetDurationMs(int id)
        {
            return EngineManager.LiveEngineTuple != null ? EngineManager.LiveEngineTuple.GetDurationMs(id) : 0;
        }

        /// <summary>
        /// Same direct read as GetDurationMs, with 0 as the fallback position.
        /// </summary>
        public static long GetCurrentPositionMs(int id)
        {
            return EngineManager.LiveEngineTuple != null ? EngineManager.LiveEngineTuple.GetCurrentPositionMs(id) : 0;
        }
        #endregion
    }
}
