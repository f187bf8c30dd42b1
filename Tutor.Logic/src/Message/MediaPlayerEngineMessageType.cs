/*
 * Events a media player engine reports, from buffering through completion, errors and seeking.
 */
namespace Tutor.Logic.Message
{
    public enum MediaPlayerEngineMessageType
    {
        BufferingUpdate = 0,
        Completion = 1,
        Error = 2,
        Info = 3,
        SeekComplete = 4,
        Prepared = 5,
    }
}
