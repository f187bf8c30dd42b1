/*
 * Binds the shared command dispatcher to the small command type set. The constructor passes
 * CommandTypeExtension.SmallCommandTypes.Value as the accepted types and forwards the proto,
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
    public class SmallCommandDispatcher : BaseCommandDispatcher
    {
        public SmallCommandDispatcher(
            Action<ProtoMessage> protoHandler,
            Action<EngineErrorMessage> errorHandler,
            Action<EngineMessage> engineMessageHandler,
            Action<MediaPlayerEngineMessage> mediaPlayerMessageHandler = null) :
                base(CommandTypeExtension.SmallCommandTypes.Value, protoHandler, errorHandler, engineMessageHandler, mediaPlayerMessageHandler)
        {
        }
    }
}
