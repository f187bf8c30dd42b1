/*
 * Binds the shared command dispatcher to CommandTypeExtension.TutorialCommandTypes.Value. Unlike
 * the large and small dispatchers, it takes no media-player handler and passes only the proto,
 * error and engine handlers to the base.
 */
using System;
using ProtoBuf;
using Tutor.EngineWrapper;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;

namespace Tutor.Logic.Live
{
    public class TutorialCommandDispatcher : BaseCommandDispatcher
    {
        public TutorialCommandDispatcher(
              Action<ProtoMessage> protoHandler,
              Action<EngineErrorMessage> errorHandler,
              Action<EngineMessage> engineMessageHandler) :
              base(CommandTypeExtension.TutorialCommandTypes.Value, protoHandler, errorHandler, engineMessageHandler)
        {
            
        }
    }
}
