/*
 * Loggable wrapper pairing a CommandType with a protobuf-net IExtensible message.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using ProtoBuf;

    public interface IProtoUnknown : IProtoLoggable
    {
        CommandType TypeValue { get; }

        IExtensible Proto { get; }
    }
}
