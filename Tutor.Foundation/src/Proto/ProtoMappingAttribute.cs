/* Names the protobuf message type that a CommandType code carries. */
using System;

namespace Tutor.Foundation.Proto
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ProtoMappingAttribute : Attribute
    {
        public ProtoMappingAttribute(Type protoType)
        {
            Type = protoType;
        }

        public Type Type { get; }
    }
}
