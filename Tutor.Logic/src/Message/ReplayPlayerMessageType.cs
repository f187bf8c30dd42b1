namespace Tutor.Logic.Message
{
    public enum ReplayPlayerMessageType
    {
        InitializeFinished = 0,
        SeekStarted = 1,
        SeekFinished = 2,
        Paused = 3, 
        Started = 4,
        // The end of the replay (TutorialReplayPage stops its timer on it).
        EOF = 5
    }
}
