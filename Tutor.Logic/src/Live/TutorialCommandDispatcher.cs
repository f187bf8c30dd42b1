/*
 * Dispatcher preset with the tutorial command types; it takes no media player handler and always
 * passes null for it to BaseCommandDispatcher.
 */
using System;
using Tutor.Foundation.Proto;
using Tutor.Logic.Message;

namespace Tutor.Logic.Live
{
    public class TutorialCommandDispatcher : BaseCommandDispatcher
    {
        public TutorialCommandDispatcher(
            Action<ProtoMessage> protoHandler,
            Action<EngineErrorMessage> errorHandler,
            Action<EngineMessage> engineMessageHandler) : base(
            CommandTypeExtension.TutorialCommandTypes.Value, protoHandler, errorHandler, engineMessageHandler, null)
        {
        }
    }
}
