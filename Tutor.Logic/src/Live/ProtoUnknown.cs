/*
 * A received (or locally made) message: its CommandType and the protobuf-net message, or null
 * when no message type is mapped to the code.
 */
using System.Collections.Generic;
using ProtoBuf;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto
{
    public class ProtoUnknown : IProtoUnknown
    {
        public ProtoUnknown(CommandType type, IExtensible proto)
        {
            TypeValue = type;
            Proto = proto;
        }

        public CommandType TypeValue { get; }

        public IExtensible Proto { get; }

        public bool ShouldEnableLogging()
        {
            return ProtoConstructor.ShouldEnableLogging(TypeValue);
        }

        public Dictionary<string, string> GetLoggingValue(out bool hasLoggingAttribute)
        {
            return ProtoConstructor.GetLoggingValue(Proto, out hasLoggingAttribute);
        }

        public string GetProtoName()
        {
            return Proto?.GetType().Name ?? TypeValue.ToString();
        }
    }
}
