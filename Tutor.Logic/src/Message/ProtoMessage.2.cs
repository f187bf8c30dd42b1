/*
 * Wraps a received proto object in a message and exposes its command type.
 */
using Tutor.Foundation.Const;
using Tutor.Foundation.Proto;

namespace Tutor.Logic.Message
{
    public class ProtoMessage : BaseMessage
    {
        public ProtoMessage(Foundation.Proto.Interface.IProtoUnknown proto)
        {
            ProtoTuple = proto;
        }

        public Foundation.Proto.Interface.IProtoUnknown ProtoTuple { get; set; }
        /// <summary>
        /// Read from ProtoTuple on each access, so it throws if ProtoTuple is null.
        /// </summary>
        public CommandType CommandType => ProtoTuple.TypeValue;
    }
}
