// Stand-in for the native live engine wrapper (not the real engine), only the members the project calls.
namespace Tutor.EngineWrapper
{
    public enum EngineType
    {
        Live = 0,
        Replay = 1,
        Test = 2,

        LIVE = Live,
        Sylafen = Live,
        REPLAY = Replay
    }
}
