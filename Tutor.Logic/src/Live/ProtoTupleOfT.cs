/*
 * An outgoing message of type T with the CommandType that ProtoMapping assigns to T; serializes
 * to the command-code bytes followed by the protobuf payload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using Tutor.Foundation.Proto.Interface;

namespace Tutor.Foundation.Proto
{
    /// <summary>
    /// GetCommandType throws ArgumentException when no CommandType field maps to T, so a tuple for
    /// an unmapped message type cannot be constructed.
    /// </summary>
    public class ProtoTuple<T> : IProtoSerializable where T : IExtensible
    {
        public ProtoTuple()
        {
            TypeValue = ProtoConstructor.GetCommandType(typeof(T));
            // Proto is get-only, so its fields are set on this one instance rather than replaced.
            Proto = Activator.CreateInstance<T>();
        }

        public CommandType TypeValue { get; }

        public T Proto { get; }

        public byte[] Serialize()
        {
            using (var stream = new MemoryStream())
            {
                // The encoded command code goes first so ProtoConstructor.ConstructFromBinaryData
                // can read its length from the lead byte and deserialize the rest; for example
                // code 5 is below 0x7F and takes the single byte 0x05.
                var type = ProtoConstructor.EncodeCommandType(TypeValue);
                stream.Write(type, 0, type.Length);
                Serializer.Serialize(stream, Proto);
                return stream.ToArray();
            }
        }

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
            return typeof(T).Name;
        }
    }
}
