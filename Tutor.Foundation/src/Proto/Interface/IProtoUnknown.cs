/*
 * Loggable wrapper that pairs a CommandType with its raw protobuf-net message.
 */
using ProtoBuf;

namespace Tutor.Foundation.Proto.Interface
{
    public interface IProtoUnknown : IProtoLoggable
    {
        CommandType TypeValue { get; }
        IExtensible Proto { get; }
    }
}
