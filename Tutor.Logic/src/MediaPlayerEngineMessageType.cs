/*
 * Names the media player engine events: buffering updates, completion, errors, info, finished
 * seeks and the prepared state.
 */
using GalaSoft.MvvmLight;

using Tutor.Logic;
using Tutor.Foundation.Interface;

namespace Tutor.Logic
{
    namespace Message
    {
        public enum MediaPlayerEngineMessageType
        {
            BufferingUpdate,
            Completion,

            Error,
            Info,
            SeekComplete,
            Prepared,
        }
    }
}
