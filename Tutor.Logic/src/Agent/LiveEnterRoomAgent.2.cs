/*
 * Agent that fetches server parameters for an episode's live room and then connects the live
 * engine. StartAgent marks the acquire-address phase and starts a ServerContentApi request, whose
 * success goes to OnComplete and whose failure goes to OnError. OnComplete marks the phase
 * finished and rejects parameters lacking audio, video or room servers. It then sets each edge
 * server's measure port and passes the episode, parameters, dispatcher callback, render callback,
 * user id and team id to TutorLiveEngineCenter before raising CompleteHandler. Every failure is
 * logged as a real-time event and then forwarded to ErrorHandler.
 */
using System;
using Tutor.Foundation.Json;
using Tutor.Logic.API;
using Tutor.Logic.Live;
using Tutor.Logic.Message;

namespace Tutor.Logic.Agent
{
    public class LiveEnterRoomAgent : BaseAgent
    {
        private readonly EpisodeDetailVo _episode;

        private readonly BaseCommandDispatcher _dispatcher;

        private readonly int _userId;

        private readonly TeamVo _team;

        public Action CompleteHandler { get; set; }

        public Action<ApiErrorMessage> ErrorHandler { get; set; }

        public LiveEnterRoomAgent(EpisodeDetailVo episode, BaseCommandDispatcher dispatcher, int userId, TeamVo team = null)
        {
            _episode = episode;
            _dispatcher = dispatcher;
            _userId = userId;
            // Experiencer users never keep a team, so the team id later sent to the engine is 0
            // for them.
            _team = episode.RoomKey.UserType == UserType.USER_EXPERIENCER ? null : team;
        }

        #region Inherited Members
        public override void StartAgent()
        {
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, LiveInitPhaseConst.Live.AcquireServerAddr);

            var api = new ServerContentApi(_episode.Id, _episode.Category)
            {
                CompleteHandler = OnComplete,
                ErrorHandler = OnError
            };

            AddToCleanupList(api);
            api.StartRequest();
        }
        #endregion

        private void OnError(ApiErrorMessage msg)
        {
            var segmentName = $"/{_episode.Category}/live/enterRoom";
            var tags = new System.Collections.Generic.Dictionary<string, string>
            {
                { "engineList", "error" },
                { "error", msg?.ToString() ?? "CheckServerParams fail!" }
            };
            RealTimeLog.RealTimeLogger.LogEvent(segmentName, tags, level: RealTimeLog.RealTimeLogLevel.Info);

            ErrorHandler?.Invoke(msg);
        }

        private void OnComplete(Assigner.ServerParams parm)
        {
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, LiveInitPhaseConst.Live.AcquireServerAddrFinished);
            if (!(CheckServerParams(parm)))
            {
                // Passing null makes OnError log the fallback text "CheckServerParams fail!" and
                // hand null to ErrorHandler, so handlers must accept a null message.
                OnError(null);
                return;
            }

            // hack logic
            foreach (var e in parm.AudioEdgeServers)
            {
                e.MeasurePort = 5021;
            }

            foreach (var e in parm.VideoEdgeServers)
            {
                e.MeasurePort = 5021;
            }

            var callback = new TutorEngineAdapter.sylafen.D3DRenderCallBack()
            {
                RenderDelegate = new TutorEngineAdapter.sylafen.D3DRenderDelegate(D3DRenderCallback)
            };

            // A missing team gives team id 0. CompleteHandler is raised right after this call
            // returns, not from any engine event.
            TutorLiveEngineCenter.ConnectLiveEngine(_episode, parm, new TutorCallback(_dispatcher, EngineWrapper.EngineType.kLiveEngine, _episode.Category), callback, _userId, _team?.TeamId ?? 0);
            CompleteHandler?.Invoke();
        }

        private void D3DRenderCallback(string log)
        {
            RealTimeLog.RealTimeLogger.LogEvent("/debug/live/newRender", new System.Collections.Generic.Dictionary<string, string>
            {
                { "d3dValue", log}
            },level: RealTimeLog.RealTimeLogLevel.Info, logger: Foundation.Util.Logger.CommonLogger);
        }

        private bool CheckServerParams(Assigner.ServerParams serverParams)
        {
            // A null server array makes ?.Length null, and null > 0 is false, so a missing array
            // fails the check just like an empty one.
            return serverParams.AudioEdgeServers?.Length > 0 &&
                serverParams.VideoEdgeServers?.Length > 0 &&
                    serverParams.RoomServers?.Length > 0;
        }
    }
}
