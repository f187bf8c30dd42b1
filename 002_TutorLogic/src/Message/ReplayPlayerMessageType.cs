namespace Tutor.Logic.Message
{
    public enum ReplayPlayerMessageType
    {
        InitializeFinished = 0,
        SeekStarted = 1,
        SeekFinished = 2,
        Paused = 3, 
        Started = 4,
        // Guess: the end of the replay (TutorialReplayPage stops its timer on it); value guessed.
        EOF = 5
    }
}
