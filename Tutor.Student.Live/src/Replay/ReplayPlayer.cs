/*
 * Front end for replay playback that keeps the native replay engine, when EngineManager has one,
 * in step with a ReplayPacketPlayer. The constructor builds the pipeline, with an
 * OnlineReplayPacketSource over every chunk type feeding a ReplayPacketDispatcher. It then
 * prepares the packet player and seeks to the initial npt. Play, Pause, Seek and SetPlaySpeed
 * forward to the engine first and then to the packet player. Player messages reach
 * ReplayWatchStatAgent before the caller's handler.
 */
using System;
using System.Collections.Generic;
using Tutor.Foundation.Json;
using Tutor.Foundation.NativeApi;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;
using Tutor.Student.Agent;
using Tutor.Student.MVVM.Model;

namespace Tutor.Student.Replay
{
    public class ReplayPlayer
    {
        private ReplayPacketPlayer _packetPlayer;

        private readonly ReplayWatchStatAgent _watchStatAgent;

        public long DurationTime => _replayInfo.DurationMs;

        /// <summary>
        /// False both while paused and after DestroyPlayer, because a null player gives null, which
        /// is not equal to false.
        /// </summary>
        public bool IsPlaying => _packetPlayer?.IsPaused == false;

        private readonly EpisodeReplayInfoVo _replayInfo;

        public ReplayPlayer(Action<ProtoUnknown> protoHandler, 
                            Action<ReplayPlayerMessage> playerMessageHandler,
                            EpisodeReplayInfoVo replayInfo,
                            ReplayDataAgent replayDataAgent,
                            SimulateRoomType type, 
                            long initialNpt,
                            IReplayPlayerStarvingStateChangedAware replayPlayerStarvingStateChangedAware,
                            IEpisodeService episodeService = null)
        {

            RealTimeLogger.LogEvent("/debug/InitReplayPlayer", null, null, RealTimeLogLevel.Observable, Logger.EngineLogger);

            this._replayInfo = replayInfo;
            ReplayPacketDispatcher dispatcher = new ReplayPacketDispatcher(protoHandler);
            List<ReplayDataChunkType> allTypes = ReplayDataChunkTypeExtension.AllDataChunkTypes();
            OnlineReplayPacketSource packetSource = new OnlineReplayPacketSource(replayInfo, allTypes, replayDataAgent);

            var replayEngine = EngineManager.ReplayEngineTuple;
            if (replayEngine != null)
            {
                // The buffer from AllocByteArray is needed only for the SetStreamInfo call and is
                // released right after it.
                IntPtr stream = InteropHelper.AllocByteArray(packetSource.MediaInfo.StreamInfos, false);
                replayEngine.SetStreamInfo(stream, packetSource.MediaInfo.StreamInfos.Length);
                InteropHelper.FreeObject(stream, stream.GetType());
            }

            _watchStatAgent = new ReplayWatchStatAgent(replayInfo.Id);
            // The stats see each message before the caller's handler does.
            _packetPlayer = new ReplayPacketPlayer(packetSource, dispatcher, message =>
            {
                OnPlayerMessage(message);
                playerMessageHandler?.Invoke(message);
            }, type, replayPlayerStarvingStateChangedAware, episodeService);
            _packetPlayer.Prepare(initialNpt);
            // Seeking right after Prepare sends the packet player down its seek path, which builds
            // the SimulateRoom for the initial position.
            Seek(initialNpt);
        }

        public void SetPlaySpeed(double speed)
        {
            EngineManager.ReplayEngineTuple?.SetPlaySpeed((float)speed);
            _packetPlayer?.SetSpeed(speed);
        }
        
        public long CurrentElapsedTime()
        {
            // Returns 0 once the player is destroyed; every call also reports the npt to the watch
            // stats.
            var npt = _packetPlayer?.GetCurrentNpt() ?? 0;
            _watchStatAgent.OnPlayerNptUpdated(npt);
            return npt;
        } 

        public void Play()
        {
            EngineManager.ReplayEngineTuple?.Play();
            _packetPlayer?.Start();
        }

        public void Pause()
        {
            EngineManager.ReplayEngineTuple?.Pause();
            _packetPlayer?.Pause();
        }

        public void Seek(long npt)
        {
            EngineManager.ReplayEngineTuple?.RequestReset();
            _packetPlayer?.RequestSeek(npt);
        }

        public void DestroyPlayer()
        {
            RealTimeLogger.LogEvent("/debug/DestroyReplayPlayer", null, null, RealTimeLogLevel.Observable, Logger.EngineLogger);
            // Stopping and dropping the player turns later control calls into no-ops through the
            // null checks.
            _packetPlayer?.Stop();
            _packetPlayer = null;
            _watchStatAgent.Cleanup();
        }

        /// <summary>
        /// Only initialization and seek messages go to the watch stats; other types are ignored
        /// here.
        /// </summary>
        private void OnPlayerMessage(ReplayPlayerMessage message)
        {
            switch (message.MessageType)
            {
                case ReplayPlayerMessageType.InitializeFinished:
                    _watchStatAgent.ReplayPlayerInitialized(message.Npt);
                    break;
                case ReplayPlayerMessageType.SeekStarted:
                    _watchStatAgent.SeekStarted(message.Npt);
                    break;
                case ReplayPlayerMessageType.SeekFinished:
                    _watchStatAgent.SeekFinished(message.Npt);
                    break;
            }
        }
    }
}
