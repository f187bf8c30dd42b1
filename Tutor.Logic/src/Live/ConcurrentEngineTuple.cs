/*
 * One native engine (live, replay or device test) behind a lock: every call goes to the engine
 * while it exists and becomes a no-op, with a neutral result, once Dispose has released it. Keeps
 * the callback objects handed to the engine alive, tracks whether audio and video are being sent,
 * and remembers the last seek of each media player so only its completion is reported.
 */
using System;
using System.Collections.Generic;
using TutorEngineAdapter.sylafen;

namespace Tutor.EngineWrapper
{
    /// <summary>
    /// A new instance is needed for each engine, because one cannot be reopened. After Dispose,
    /// every wrapper returns its fallback (0, 0L or -1), ref arguments come back as they were
    /// passed, and out arguments come back null.
    /// </summary>
    public class ConcurrentEngineTuple : IDisposable
    {
        /// <summary>
        /// Guards _engine, the seek map, the callback fields and the two sending flags. Every
        /// native call runs while this lock is held, so calls from different threads never overlap
        /// and Dispose cannot destroy the engine in the middle of a call.
        /// </summary>
        private readonly object _engineLock = new object();
        /// <summary>
        /// Maps a media player id to the id of its latest seek. SeekTo replaces the entry, and
        /// RemoveMediaPlayerSeek, DestroyMediaPlayer and Dispose remove it.
        /// </summary>
        private readonly Dictionary<int, long> _mediaPlayerSeeks = new Dictionary<int, long>();
        /// <summary>
        /// IntPtr.Zero means there is no engine; Run and Run&lt;T&gt; test for this value, which
        /// turns each wrapper into a no-op.
        /// </summary>
        private IntPtr _engine;
        /// <summary>
        /// One counter for all players, so seek ids never repeat within an instance; it starts at
        /// 0, so the first seek gets id 1.
        /// </summary>
        private long _lastSeekId;

        /// <summary>
        /// These four fields are only assigned, never read, in this class; they hold references to
        /// the delegates passed to the native side so that the delegates stay alive while the
        /// engine may invoke them.
        /// </summary>
        private EngineCallbacks _engineCallbacks;
        private D3DRenderCallBack _d3DRenderCallBack;
        private MediaPlayerEngineCallbacks _mediaPlayerCallbacks;
        private MicrophoneRecordingCallback _microphoneRecordingCallback;

        public ConcurrentEngineTuple(EngineType type)
        {
            Type = type;
            // If creation returns IntPtr.Zero, the instance behaves from the start as if it were
            // already disposed.
            _engine = TutorEngineAdapter.CreateEngine(type);
        }

        public EngineType Type { get; }

        /// <summary>
        /// Set by AudioStartSend and AudioStopSend only when an engine exists, with no check of the
        /// native result.
        /// </summary>
        public bool IsAudioSending { get; private set; }

        /// <summary>
        /// A single flag covers every StreamType, so VideoStopSend with any type sets it to false,
        /// whichever type was started.
        /// </summary>
        public bool IsVideoSending { get; private set; }

        /// <summary>
        /// Static and not tied to an engine handle, so it works before any instance exists and
        /// after Dispose.
        /// </summary>
        public static string GetEngineVersion()
        {
            return TutorEngineAdapter.GetEngineVersion();
        }

        /// <summary>
        /// Runs the action with the live handle while holding the lock, or does nothing when there
        /// is no engine.
        /// </summary>
        private void Run(Action<IntPtr> action)
        {
            lock (_engineLock)
            {
                if (_engine != IntPtr.Zero)
                {
                    action(_engine);
                }
            }
        }

        /// <summary>
        /// Same as Run, but returns the fallback when there is no engine. For example,
        /// GetNumberOfCaptureDevices reports 0 devices after Dispose, and the Set*Guid calls return
        /// -1.
        /// </summary>
        private T Run<T>(Func<IntPtr, T> func, T fallback)
        {
            lock (_engineLock)
            {
                return _engine != IntPtr.Zero ? func(_engine) : fallback;
            }
        }

        public void RegisterDelegates(EngineCallbacks callbacks, D3DRenderCallBack d3DRenderCallBack)
        {
            Run(engine =>
            {
                // The callbacks are stored inside the lock and before the native registration, so
                // they are already referenced by the time the engine can invoke them; with no
                // engine, nothing is stored.
                _engineCallbacks = callbacks;
                _d3DRenderCallBack = d3DRenderCallBack;
                TutorEngineAdapter.RegisterDelegates(engine, callbacks, d3DRenderCallBack);
            });
        }

        public void RegisterMediaPlayerDelegates(MediaPlayerEngineCallbacks callbacks)
        {
            Run(engine =>
            {
                // Kept for the same reason as _engineCallbacks: the engine holds only the
                // delegates, not the managed object.
                _mediaPlayerCallbacks = callbacks;
                TutorEngineAdapter.RegisterMediaPlayerDelegates(engine, callbacks);
            });
        }

        public void Connect(TicketWpf ticket, IntPtr liveClient)
        {
            // Neither the ticket nor the liveClient handle is stored here; both go straight to the
            // engine.
            Run(engine => TutorEngineAdapter.Connect(engine, ticket, liveClient));
        }

        public void OpenReplayMedia()
        {
            Run(engine => TutorEngineAdapter.OpenReplayMedia(engine));
        }

        public void SetupVideoRenderWindow(bool enable, IntPtr receiveWindow, IntPtr sendWindow)
        {
            Run(engine => TutorEngineAdapter.SetupVideoRenderWindow(engine, enable, receiveWindow, sendWindow));
        }

        public void AddLogo(string small, string medium, string large, int position, double paddingX, double paddingY)
        {
            Run(engine => TutorEngineAdapter.AddLogo(engine, small, medium, large, position, paddingX, paddingY));
        }

        public void VideoStartCapture()
        {
            Run(engine => TutorEngineAdapter.VideoStartCapture(engine));
        }

        public void VideoStopCapture()
        {
            Run(engine => TutorEngineAdapter.VideoStopCapture(engine));
        }

        public void VideoRestartCapture()
        {
            Run(engine =>
            {
                // Stop and start run in one locked action, so no other call on this instance can
                // run between them.
                TutorEngineAdapter.VideoStopCapture(engine);
                TutorEngineAdapter.VideoStartCapture(engine);
            });
        }

        public void VideoStartSend(StreamType type)
        {
            Run(engine =>
            {
                TutorEngineAdapter.VideoStartSend(engine, type);
                // Set after the native call returns and without checking any result; it stays
                // false if there is no engine.
                IsVideoSending = true;
            });
        }

        public void VideoStopSend(StreamType type)
        {
            Run(engine =>
            {
                TutorEngineAdapter.VideoStopSend(engine, type);
                IsVideoSending = false;
            });
        }

        public void VideoStartReceive(int userId, StreamType type)
        {
            Run(engine => TutorEngineAdapter.VideoStartReceive(engine, userId, type));
        }

        public void VideoStopReceive(int userId, StreamType type)
        {
            Run(engine => TutorEngineAdapter.VideoStopReceive(engine, userId, type));
        }

        public void VideoStartPlay(int userId, StreamType type)
        {
            Run(engine => TutorEngineAdapter.VideoStartPlay(engine, userId, type));
        }

        public void VideoStopPlay(int userId, StreamType type)
        {
            Run(engine => TutorEngineAdapter.VideoStopPlay(engine, userId, type));
        }

        public void AudioStartSend(bool flag)
        {
            Run(engine =>
            {
                TutorEngineAdapter.AudioStartSend(engine, flag);
                // The flag is passed through to the engine, and IsAudioSending becomes true
                // whatever its value.
                IsAudioSending = true;
            });
        }

        public void AudioStopSend()
        {
            Run(engine =>
            {
                TutorEngineAdapter.AudioStopSend(engine);
                IsAudioSending = false;
            });
        }

        public void AudioStartReceive(int userId, bool flag)
        {
            Run(engine => TutorEngineAdapter.AudioStartReceive(engine, userId, flag));
        }

        public void AudioStopReceive(int userId)
        {
            Run(engine => TutorEngineAdapter.AudioStopReceive(engine, userId));
        }

        public void AudioStartPlay(int userId, bool flag)
        {
            Run(engine => TutorEngineAdapter.AudioStartPlay(engine, userId, flag));
        }

        public void AudioStopPlay(int userId)
        {
            Run(engine => TutorEngineAdapter.AudioStopPlay(engine, userId));
        }

        public void SetMicMute(bool enable)
        {
            Run(engine => TutorEngineAdapter.SetMicMute(engine, enable));
        }

        public void StartScreenShare()
        {
            Run(engine => TutorEngineAdapter.StartScreenShare(engine));
        }

        public void StopScreenShare()
        {
            Run(engine => TutorEngineAdapter.StopScreenShare(engine));
        }

        public void GetSpeechOutputLevel(int userId, ref uint level)
        {
            // A lambda cannot capture a ref parameter, so the value is copied into a local, passed
            // by ref inside Run and copied back; with no engine, level comes back unchanged.
            var value = level;
            Run(engine => TutorEngineAdapter.GetSpeechOutputLevel(engine, userId, ref value));
            level = value;
        }

        public void GetSpeechInputLevel(ref uint level)
        {
            var value = level;
            Run(engine => TutorEngineAdapter.GetSpeechInputLevel(engine, ref value));
            level = value;
        }

        public void SetAgcStatus(bool enable)
        {
            Run(engine => TutorEngineAdapter.SetAgcStatus(engine, enable));
        }

        public int GetNumberOfCaptureDevices()
        {
            return Run(engine => TutorEngineAdapter.GetNumberOfCaptureDevices(engine), 0);
        }

        public void GetCaptureDeviceName(int index, out string name, out string id)
        {
            // Out parameters cannot be captured either, so these locals start as null, and both
            // outputs stay null when there is no engine.
            string deviceName = null;
            string deviceId = null;
            Run(engine => TutorEngineAdapter.GetCaptureDeviceName(engine, index, out deviceName, out deviceId));
            name = deviceName;
            id = deviceId;
        }

        /// <summary>
        /// -1 when no capture device has the id.
        /// </summary>
        public int GetCaptureDeviceIndex(string guid)
        {
            // The count and each name are separate locked calls. The first index whose id equals
            // guid (ordinal, case-sensitive) wins; for example, ids [a, b] with guid b give 1, and
            // after Dispose the count of 0 skips the loop.
            var count = GetNumberOfCaptureDevices();
            for (var i = 0; i < count; i++)
            {
                GetCaptureDeviceName(i, out _, out var id);
                if (string.Equals(id, guid))
                {
                    return i;
                }
            }
            return -1;
        }

        public int SetCaptureDeviceGuid(string guid)
        {
            // -1 is only the no-engine fallback; any other value comes straight from the engine.
            return Run(engine => TutorEngineAdapter.SetCaptureDeviceGuid(engine, guid), -1);
        }

        public bool IsCameraValid(string guid)
        {
            // Because the index scan finds nothing once there is no engine, this returns false
            // after Dispose.
            return GetCaptureDeviceIndex(guid) >= 0;
        }

        public int GetNumOfRecordingDevices(ref int count)
        {
            var value = count;
            // Returns the engine's status and writes the device count into count; with no engine
            // it returns -1 and count stays as passed.
            var result = Run(engine => TutorEngineAdapter.GetNumOfRecordingDevices(engine, ref value), -1);
            count = value;
            return result;
        }

        public void GetRecordingDeviceName(int index, out string name, out string id)
        {
            string deviceName = null;
            string deviceId = null;
            Run(engine => TutorEngineAdapter.GetRecordingDeviceName(engine, index, out deviceName, out deviceId));
            name = deviceName;
            id = deviceId;
        }

        public int SetRecordingDeviceGuid(string guid)
        {
            return Run(engine => TutorEngineAdapter.SetRecordingDeviceGuid(engine, guid), -1);
        }

        public int SetDefaultRecordingDevice()
        {
            return Run(engine => TutorEngineAdapter.SetDefaultRecordingDevice(engine), -1);
        }

        public bool IsMicphoneValid(string guid)
        {
            // count starts at 0 and the status result is ignored, so with no engine the loop never
            // runs and the answer is false.
            var count = 0;
            GetNumOfRecordingDevices(ref count);
            for (var i = 0; i < count; i++)
            {
                GetRecordingDeviceName(i, out _, out var id);
                if (string.Equals(id, guid))
                {
                    return true;
                }
            }
            return false;
        }

        public int GetNumOfPlayoutDevices(ref int count)
        {
            var value = count;
            var result = Run(engine => TutorEngineAdapter.GetNumOfPlayoutDevices(engine, ref value), -1);
            count = value;
            return result;
        }

        public void GetPlayoutDeviceName(int index, out string name, out string id)
        {
            string deviceName = null;
            string deviceId = null;
            Run(engine => TutorEngineAdapter.GetPlayoutDeviceName(engine, index, out deviceName, out deviceId));
            name = deviceName;
            id = deviceId;
        }

        public int SetPlayoutDeviceGuid(string guid)
        {
            return Run(engine => TutorEngineAdapter.SetPlayoutDeviceGuid(engine, guid), -1);
        }

        public int SetDefaultPlayoutDevice()
        {
            return Run(engine => TutorEngineAdapter.SetDefaultPlayoutDevice(engine), -1);
        }

        public bool IsSpeakerValid(string guid)
        {
            var count = 0;
            // Same scan as IsMicphoneValid, over playout devices; the first ordinal match returns
            // true.
            GetNumOfPlayoutDevices(ref count);
            for (var i = 0; i < count; i++)
            {
                GetPlayoutDeviceName(i, out _, out var id);
                if (string.Equals(id, guid))
                {
                    return true;
                }
            }
            return false;
        }

        public int PrepareAsync(string fileName, ref int id, bool sendout, bool localPlayout, bool isVideo)
        {
            var playerId = id;
            // id goes in and out through the copy playerId, so whatever the engine writes there
            // reaches the caller; with no engine, the result is -1 and id is unchanged.
            var result = Run(engine => TutorEngineAdapter.PrepareAsync(engine, fileName, ref playerId, sendout, localPlayout, isVideo), -1);
            id = playerId;
            return result;
        }

        public void SetLooping(int id, bool loop)
        {
            Run(engine => TutorEngineAdapter.SetLooping(engine, id, loop));
        }

        public void StartMediaPlayer(int id)
        {
            Run(engine => TutorEngineAdapter.StartMediaPlayer(engine, id));
        }

        public void PauseMediaPlayer(int id)
        {
            Run(engine => TutorEngineAdapter.PauseMediaPlayer(engine, id));
        }

        /// <summary>
        /// Each seek gets a new id; only the completion of a player's latest seek is reported (see
        /// RemoveMediaPlayerSeek).
        /// </summary>
        public void SeekTo(int id, long msec)
        {
            Run(engine =>
            {
                // The counter and the map are updated under the lock and before the native call,
                // so RemoveMediaPlayerSeek, which takes the same lock, already sees the new id.
                // For example, two seeks on player 3 get ids 5 and 6; then 5 returns false and 6
                // returns true. With no engine, no id is used up.
                var seekId = ++_lastSeekId;
                _mediaPlayerSeeks[id] = seekId;
                TutorEngineAdapter.SeekTo(engine, id, msec, seekId);
            });
        }

        /// <summary>
        /// True, and forgets the seek, when seekId is the latest seek of the player.
        /// </summary>
        public bool RemoveMediaPlayerSeek(int id, long seekId)
        {
            lock (_engineLock)
            {
                // The && chain short-circuits, so Remove runs only when the stored id matches and
                // a stale seekId leaves the newer entry in place. A second call with the same ids
                // returns false because the entry is gone, and after Dispose the map is empty.
                return _mediaPlayerSeeks.TryGetValue(id, out var latest) && latest == seekId && _mediaPlayerSeeks.Remove(id);
            }
        }

        public void DestroyMediaPlayer(int id, bool isVideo)
        {
            Run(engine =>
            {
                // The player's pending seek is forgotten first, so a later completion for it is
                // not reported.
                _mediaPlayerSeeks.Remove(id);
                TutorEngineAdapter.DestroyMediaPlayer(engine, id, isVideo);
            });
        }

        public long GetDurationMs(int id)
        {
            // After Dispose both position queries return 0L.
            return Run(engine => TutorEngineAdapter.GetDurationMs(engine, id), 0L);
        }

        public long GetCurrentPositionMs(int id)
        {
            return Run(engine => TutorEngineAdapter.GetCurrentPositionMs(engine, id), 0L);
        }

        public void SetStreamInfo(IntPtr stream, int length)
        {
            Run(engine => TutorEngineAdapter.SetStreamInfo(engine, stream, length));
        }

        public void ReceivePacket(Packet packet, PacketInfo info)
        {
            // With no engine, packets are dropped without any signal to the caller.
            Run(engine => TutorEngineAdapter.ReceivePacket(engine, packet, info));
        }

        public void Play()
        {
            Run(engine => TutorEngineAdapter.Play(engine));
        }

        public void Pause()
        {
            Run(engine => TutorEngineAdapter.Pause(engine));
        }

        public void SetPlaySpeed(float speed)
        {
            Run(engine => TutorEngineAdapter.SetPlaySpeed(engine, speed));
        }

        public void RequestReset()
        {
            Run(engine => TutorEngineAdapter.RequestReset(engine));
        }

        public void ConfirmReset()
        {
            Run(engine => TutorEngineAdapter.ConfirmReset(engine));
        }

        public void SetReplayVoiceAdjustParameters(int userId, AudioSpatialPosition position)
        {
            Run(engine => TutorEngineAdapter.SetReplayVoiceAdjustParameters(engine, userId, position));
        }

        public void SetRxVoiceAdjustParameters(int userId, AudioSpatialPosition position)
        {
            Run(engine => TutorEngineAdapter.SetRxVoiceAdjustParameters(engine, userId, position));
        }

        public void StartPlayingBell(string filePath, ref uint id)
        {
            var bellId = id;
            Run(engine => TutorEngineAdapter.StartPlayingBell(engine, filePath, ref bellId));
            // The engine can write a bell id through bellId; with no engine, id keeps the value it
            // came in with.
            id = bellId;
        }

        public void RingBell(string filePath, ref uint id)
        {
            // Same as StartPlayingBell, including how id is filled.
            StartPlayingBell(filePath, ref id);
        }

        public void GetSpeakerVolume(ref uint volume)
        {
            var value = volume;
            Run(engine => TutorEngineAdapter.GetSpeakerVolume(engine, ref value));
            volume = value;
        }

        public void SetSpeakerVolume(uint volume)
        {
            Run(engine => TutorEngineAdapter.SetSpeakerVolume(engine, volume));
        }

        public void GetMicVolume(ref uint volume)
        {
            var value = volume;
            Run(engine => TutorEngineAdapter.GetMicVolume(engine, ref value));
            volume = value;
        }

        public void SetMicVolume(uint volume)
        {
            Run(engine => TutorEngineAdapter.SetMicVolume(engine, volume));
        }

        public bool HasCaptureDevices()
        {
            // False after Dispose, since the count falls back to 0.
            return GetNumberOfCaptureDevices() > 0;
        }

        public int StartTestCamera(string deviceId)
        {
            return Run(engine => TutorEngineAdapter.StartTestCamera(engine, deviceId), -1);
        }

        public void StopTestCamera()
        {
            Run(engine => TutorEngineAdapter.StopTestCamera(engine));
        }

        public void StartTestMicrophone()
        {
            Run(engine => TutorEngineAdapter.StartTestMicrophone(engine));
        }

        public void StopTestMicrophone()
        {
            Run(engine => TutorEngineAdapter.StopTestMicrophone(engine));
        }

        public int StartPlayingFileLocally(string filePath, bool loop)
        {
            return Run(engine => TutorEngineAdapter.StartPlayingFileLocally(engine, filePath, loop), -1);
        }

        public void StopPlayingFileLocally()
        {
            Run(engine => TutorEngineAdapter.StopPlayingFileLocally(engine));
        }

        /// <summary>
        /// The callback object is kept until recording stops, so its delegate stays valid.
        /// </summary>
        public int StartRecordingMicrophone(MicrophoneRecordingCallback callback)
        {
            return Run(engine =>
            {
                // Stored in the same locked action as the native start, so the delegate is
                // referenced before the engine can call it; with no engine, the callback is not
                // stored and -1 is returned.
                _microphoneRecordingCallback = callback;
                return TutorEngineAdapter.StartRecordingMicrophone(engine, callback);
            }, -1);
        }

        public void StopRecordingMicrophone(ref RecordingMicrophoneInfo info)
        {
            var value = info;
            Run(engine =>
            {
                TutorEngineAdapter.StopRecordingMicrophone(engine, ref value);
                // Cleared only after the native stop returns, so the callback stays referenced
                // until the engine has finished recording; info goes in and out through a copy,
                // like the other ref wrappers.
                _microphoneRecordingCallback = null;
            });
            info = value;
        }

        public void Dispose()
        {
            lock (_engineLock)
            {
                // A second Dispose finds IntPtr.Zero and returns, so calling it more than once
                // does no harm.
                if (_engine == IntPtr.Zero)
                {
                    return;
                }

                // Destroyed under the lock, so no wrapper can be in a native call on this handle;
                // zeroing the handle right after makes every later call a no-op.
                TutorEngineAdapter.DestroyEngine(_engine);
                _engine = IntPtr.Zero;
                _mediaPlayerSeeks.Clear();
                // The callback references are dropped only after DestroyEngine, when the engine
                // can no longer call them.
                _engineCallbacks = null;
                _d3DRenderCallBack = null;
                _mediaPlayerCallbacks = null;
                _microphoneRecordingCallback = null;
                // Reset so that a disposed instance never reports audio or video as being sent.
                IsAudioSending = false;
                IsVideoSending = false;
            }
        }
    }
}
