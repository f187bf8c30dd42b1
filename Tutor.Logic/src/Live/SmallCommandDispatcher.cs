/*
 * Dispatcher preset with CommandTypeExtension.SmallCommandTypes; the handlers pass straight to
 * BaseCommandDispatcher, and the media player handler may be omitted.
 */
using System;
using Tutor.Foundation.Proto;
using Tutor.Logic.Message;

namespace Tutor.Logic.Live
{
    public class SmallCommandDispatcher : BaseCommandDispatcher
    {
        public SmallCommandDispatcher(
            Action<ProtoMessage> protoHandler, 
            Action<EngineErrorMessage> errorHandler,
            Action<EngineMessage> engineMessageHandler,
            Action<MediaPlayerEngineMessage> mediaPlayerMessageHandler = null
            ) : base(CommandTypeExtension.SmallCommandTypes.Value, protoHandler, errorHandler, engineMessageHandler, mediaPlayerMessageHandler)
        {
        }
    }
}
