/*
 * Holds the status text shown while a live or replay classroom starts, with one pair of constants
 * per setup stage, plus the enum that picks which set applies. In-progress labels end with an
 * ellipsis and finished labels end with a check mark. Only the live current-keynote stage also has
 * a failure label, which ends with a cross. The live and replay sets repeat the same
 * engine-creation text, but each set keeps its own constants.
 */
using GalaSoft.MvvmLight;

using Tutor.Logic;
using Tutor.Foundation.Interface;

namespace Tutor.Logic.Live
{
    /// <summary>
    /// LarkLogLevel values start at 1, so a default-initialised field holds 0, which names no
    /// member.
    /// </summary>
    public enum LarkLogLevel
    {
        Default = 1,
        Error = 2,
    }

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
            public const string AcquireCurrentKeynoteFailed = "当前课件  ×";

            public const string EnterLiveRoom = "进入教室...";
        }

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

    public enum LiveInitPhaseType
    {
        Live = 0,
        LiveReplay = 1,
    }
}
