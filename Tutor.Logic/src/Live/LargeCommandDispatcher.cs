/*
 * Dispatcher preset with CommandTypeExtension.LargeCommandTypes; the handlers go straight to
 * BaseCommandDispatcher, and the media player handler is optional.
 */
using System;
using Tutor.Foundation.Proto;
using Tutor.Logic.Message;

namespace Tutor.Logic.Live
{
    public class LargeCommandDispatcher : BaseCommandDispatcher
    {
        public LargeCommandDispatcher(
            Action<ProtoMessage> protoHandler,
            Action<EngineErrorMessage> errorHandler,
            Action<EngineMessage> engineMessageHandler,
            Action<MediaPlayerEngineMessage> mediaPlayerMessageHandler = null
            ) : base(
            CommandTypeExtension.LargeCommandTypes.Value, protoHandler, errorHandler, engineMessageHandler, mediaPlayerMessageHandler)
        {
        }
    }
}
