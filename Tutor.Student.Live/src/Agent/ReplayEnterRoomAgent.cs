/*
 * Enters a replay room: asks which replay data versions this client can play, fetches the replay
 * info of the newest of them, keeps a ReplayDataAgent for that info, connects the replay engine
 * with the page's command dispatcher and then hands the info to CompleteHandler. Every failure
 * goes to ErrorHandler.
 */
using System;
using System.Linq;
using Tutor.EngineWrapper;
using Tutor.Foundation.Json;
using Tutor.Logic.Agent;
using Tutor.Logic.API;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Model;
using Tutor.Student.Replay;

namespace Tutor.Student.Agent
{
    public class ReplayEnterRoomAgent : BaseAgent
    {
        private readonly EpisodeDetailVo _episode;
        private readonly BaseCommandDispatcher _dispatcher;

        public Action<EpisodeReplayInfoVo> CompleteHandler { get; set; }
        public Action<ApiErrorMessage> ErrorHandler { get; set; }

        public ReplayDataAgent ReplayDataAgent { get; private set; }

        public ReplayEnterRoomAgent(EpisodeDetailVo episode, BaseCommandDispatcher dispatcher)
        {
            _episode = episode;
            _dispatcher = dispatcher;
        }

        public override void StartAgent()
        {
            var compatibleInfoApi = new ReplayCompatibleInfoApi(_episode.Id, ReplayVersion.ReplayClientVersion)
            {
                CompleteHandler = OnCompatibleInfo,
                ErrorHandler = OnError
            };
            AddToCleanupList(compatibleInfoApi);
            compatibleInfoApi.StartRequest();
        }

        private void OnCompatibleInfo(ReplayCompatibleInfoVo info)
        {
            if (info?.CompatibleVersions == null || info.CompatibleVersions.Length == 0)
            {
                OnError(new ApiErrorMessage(new HttpMessage()) { ApiType = typeof(ReplayCompatibleInfoApi) });
                return;
            }

            // The newest compatible data version is the one played.
            var replayInfoApi = new ReplayInfoApi(_episode.Id, info.CompatibleVersions.Max())
            {
                CompleteHandler = OnReplayInfo,
                ErrorHandler = OnError
            };
            AddToCleanupList(replayInfoApi);
            replayInfoApi.StartRequest();
        }

        private void OnReplayInfo(EpisodeReplayInfoVo info)
        {
            ReplayDataAgent = new ReplayDataAgent(info);
            TutorLiveEngineCenter.ConnectReplayEngine(_episode.Id, new TutorCallback(_dispatcher, EngineType.Replay, _episode.Category), null,
                () => CompleteHandler?.Invoke(info));
        }

        private void OnError(ApiErrorMessage msg)
        {
            ErrorHandler?.Invoke(msg);
        }

        public override void Cleanup()
        {
            ReplayDataAgent?.CancelDownloadAllChunk();
            base.Cleanup();
        }
    }
}
