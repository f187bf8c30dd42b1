/*
 * Holds the display text for each loading step of entering a live room or a replay, grouped to
 * match LiveInitPhaseType. Most steps come as a pair: an in-progress label ending in an ellipsis
 * and a finished label ending in a check mark. LiveEnterRoomAgent passes such pairs to
 * LiveInitIndicator.StepIntoPhase before and after fetching server addresses.
 */
namespace Tutor.Logic.Live
{
    public static class LiveInitPhaseConst
    {
        public static class Live
        {
            public const string AcquireServerAddr = "获取服务地址...";
            public const string AcquireServerAddrFinished = "服务地址  ✓";

            public const string CreateEngine = "创建引擎...";
            public const string CreateEngineFinished = "创建引擎  ✓";

            public const string ConnectingDataService = "连接数据服务...";
            public const string ConnectedDataService = "数据服务  ✓";

            public const string ConnectingAudioService = "连接音频服务...";
            public const string ConnectedAudioService = "音频服务  ✓";

            public const string AcquireCurrentKeynote = "当前课件...";
            public const string AcquireCurrentKeynoteFinished = "当前课件  ✓";

            /// <summary>
            /// Unlike the steps above, this step has no matching finished label.
            /// </summary>
            public const string EnterLiveRoom = "进入教室...";
        }



        /// <summary>
        /// Replay steps share the live group's engine labels but fetch replay info and replay data
        /// instead of server addresses and service connections.
        /// </summary>
        public static class LiveReplay
        {
            public const string AcquireReplayInfo = "获取回放信息...";
            public const string AcquireReplayInfoFinished = "回放信息  ✓";

            public const string CreateEngine = "创建引擎...";
            public const string CreateEngineFinished = "创建引擎  ✓";

            public const string AcquireReplayData = "获取回放数据...";
            public const string AcquireReplayDataFinished = "回放数据  ✓";

            public const string AcquireCurrentKeynote = "获取课件...";
            public const string AcquireCurrentKeynoteFinished = "当前课件  ✓";

            public const string EnterReplayRoom = "进入教室...";
        }
    }
}
