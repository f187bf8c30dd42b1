/*
 * Binds the shared command dispatcher to the large command type set. The constructor passes
 * CommandTypeExtension.LargeCommandTypes.Value as the accepted types and forwards the proto,
 * error, engine and optional media-player handlers unchanged.
 */
using System;
using ProtoBuf;
using Tutor.EngineWrapper;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;

namespace Tutor.Logic.Live
{
    public class LargeCommandDispatcher : BaseCommandDispatcher
    {
        public LargeCommandDispatcher(
            Action<ProtoMessage> protoHandler,
            Action<EngineErrorMessage> errorHandler,
            Action<EngineMessage> engineMessageHandler,
            Action<MediaPlayerEngineMessage> mediaPlayerMessageHandler = null) :
                base(CommandTypeExtension.LargeCommandTypes.Value, protoHandler, errorHandler, engineMessageHandler, mediaPlayerMessageHandler)
        {
        }
    }
}
