/*
 * Fetches the class's server addresses, checks them and connects the live engine with them.
 * StartAgent sends a ServerContentApi request and registers it for cleanup. On success, OnComplete
 * requires non-empty audio, video and room server lists, sets each edge server's measure port,
 * connects the engine and then invokes CompleteHandler. Every failure goes through OnError, which
 * writes an error event and invokes ErrorHandler.
 */
using System;
using System.Collections.Generic;
using Tutor.EngineWrapper;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Logic.API;
using Tutor.Logic.Assigner;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.RealTimeLog;

namespace Tutor.Logic.Agent
{
    /// <summary>
    /// 处理用户加入房间
    /// </summary>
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
            // 视频组 传teamId 为 null; 投影组
            _team = episode.RoomKey.UserType == UserType.TYPE_WEB_STU_FE ? null : team;
        }

        public override void StartAgent()
        {
            // 正在获取地址中
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "获取服务地址...");

            ServerContentApi testingServerApi = new ServerContentApi(_episode.Id, _episode.Category);
            testingServerApi.CompleteHandler = OnComplete;
            testingServerApi.ErrorHandler = OnError;
            AddToCleanupList(testingServerApi);
            testingServerApi.StartRequest();
        }

        private void OnError(ApiErrorMessage msg)
        {
            // The event path includes the episode category. A null msg comes from a failed
            // CheckServerParams, so a fixed fallback text is logged instead.
            string realTimeLogUrl = $"/{_episode.Category}/live/enterRoom";
            Dictionary<string, string> eventList = new Dictionary<string, string>
            {
                {"engineList", "error"},
                {"error", msg?.ToString() ?? "CheckServerParams fail!"}
            };
            RealTimeLogger.LogEvent(realTimeLogUrl, eventList, level: RealTimeLogLevel.ERROR);
            ErrorHandler?.Invoke(msg);
        }

        private void OnComplete(ServerParams parm)
        {
            // 已拿到服务地址
            LiveInitIndicator.StepIntoPhase(LiveInitPhaseType.Live, "服务地址  ✓");

            if (!CheckServerParams(parm))
            {
                // ErrorHandler receives null here, so handlers must accept a null message.
                OnError(null);
                return;
            }
            // Every audio and video edge server gets the same fixed measure port before
            // connecting, which changes the reply objects themselves.
            foreach (EdgeServerVo edgeServer in parm.AudioEdgeServers)
            {
                edgeServer.MeasurePort = 5021;
            }
            foreach (EdgeServerVo edgeServer in parm.VideoEdgeServers)
            {
                edgeServer.MeasurePort = 5021;
            }

            var d3dRenderCallBack = new TutorEngineAdapter.sylafen.D3DRenderCallBack
            {
                RenderDelegate = D3DRenderCallback
            };

            // CompleteHandler runs right after this call returns.
            TutorLiveEngineCenter.ConnectLiveEngine(_episode, parm, new TutorCallback(_dispatcher, EngineType.LIVE, _episode.Category), d3dRenderCallBack, _userId, _team?.TeamId ?? 0);
            CompleteHandler?.Invoke();
        }

        /// <summary>
        /// Engine render messages are logged at error level with the common logger source.
        /// </summary>
        private void D3DRenderCallback(string log)
        {
            RealTimeLogger.LogEvent("/debug/live/newRender", new Dictionary<string, string>
            {
                {"d3dValue", log}
            }, level: RealTimeLogLevel.ERROR, sourceType: Tutor.Foundation.Util.Logger.CommonLogger);
        }

        private bool CheckServerParams(ServerParams serverParams)
        {
            // A missing array makes Length null, and null > 0 is false, so a missing or empty list
            // fails the check.
            return serverParams.AudioEdgeServers?.Length > 0 &&
                   serverParams.VideoEdgeServers?.Length > 0 &&
                   serverParams.RoomServers?.Length > 0;
        }
    }
}
