/*
 * Builds received messages from their wire form (one to four command-code bytes, then the protobuf
 * payload), using the CommandType -> message type map read from the ProtoMapping attributes on
 * the CommandType fields. Also encodes codes for sending and answers the logging questions of
 * ProtoUnknown and ProtoTuple<T>.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ProtoBuf;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.Proto
{
    public static class ProtoConstructor
    {
        private static readonly Dictionary<CommandType, Type> ProtoTypeMap = new Dictionary<CommandType, Type>();

        private static readonly Dictionary<Type, CommandType> CommandTypeMap = new Dictionary<Type, CommandType>();

        private static readonly HashSet<CommandType> SuppressedLoggingSet = new HashSet<CommandType>();

        static ProtoConstructor()
        {
            foreach (var field in typeof(CommandType).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var commandType = (CommandType)field.GetValue(null);
                if (field.GetCustomAttribute<SuppressProtoLoggingAttribute>() != null)
                {
                    SuppressedLoggingSet.Add(commandType);
                }

                var mapping = field.GetCustomAttribute<ProtoMappingAttribute>();
                if (mapping?.Type == null)
                {
                    continue;
                }

                ProtoTypeMap[commandType] = mapping.Type;
                if (!CommandTypeMap.ContainsKey(mapping.Type))
                {
                    CommandTypeMap.Add(mapping.Type, commandType);
                }
            }
        }

        /// <summary>
        /// Empty input, or input shorter than its code length, throws InvalidDataException. A code
        /// with no mapped type gives a ProtoUnknown whose Proto is null.
        /// </summary>
        public static ProtoUnknown ConstructFromBinaryData(byte[] data)
        {
            if (data == null || data.Length < 1)
            {
                throw new InvalidDataException();
            }

            var len = GetCommandTypeLength(data[0]);
            if (data.Length < len)
            {
                throw new InvalidDataException();
            }

            var type = data[0] & (0xFF >> (len == 1 ? 1 : len + 1));
            for (var i = 1; i < len; i++)
            {
                type = (type << 6) + (data[i] & 0x3F);
            }

            var commandType = (CommandType)type;
            if (!ProtoTypeMap.TryGetValue(commandType, out var protoType))
            {
                EngineLogger.Warn(Formatter2, "Proto Deserialize failed, unknown prototype", type);
                return new ProtoUnknown(commandType, null);
            }

            using (var stream = new MemoryStream(data, len, data.Length - len))
            {
                return new ProtoUnknown(commandType, (IExtensible)Serializer.Deserialize(protoType, stream));
            }
        }

        internal static CommandType GetCommandType(Type protoType)
        {
            if (!CommandTypeMap.TryGetValue(protoType, out var commandType))
            {
                throw new ArgumentException($"No CommandType maps to {protoType.Name}");
            }
            return commandType;
        }

        /// <summary>
        /// UTF-8-style layout: the lead byte carries the length prefix and the high bits, each
        /// following byte is 10 plus 6 bits.
        /// </summary>
        internal static byte[] EncodeCommandType(CommandType commandType)
        {
            var type = (int)commandType;
            var len = type < 0x7F ? 1 : type < 0x7FF ? 2 : type < 0xFFFF ? 3 : 4;
            var value = new byte[len];
            for (var i = len - 1; i > 0; i--)
            {
                value[i] = (byte)(0x80 | (type & 0x3F));
                type >>= 6;
            }

            value[0] = len == 1 ? (byte)(type & 0x7F) : (byte)((0xFF << (8 - len)) | (type & (0xFF >> (len + 1))));
            return value;
        }

        internal static bool ShouldEnableLogging(CommandType commandType)
        {
            return !SuppressedLoggingSet.Contains(commandType);
        }

        /// <summary>
        /// The values of the properties named by the message class's ProtoLogging attribute; without
        /// the attribute, an empty set and false.
        /// </summary>
        internal static Dictionary<string, string> GetLoggingValue(IExtensible proto, out bool hasLoggingAttribute)
        {
            var values = new Dictionary<string, string>();
            var attribute = proto?.GetType().GetCustomAttribute<ProtoLoggingAttribute>();
            hasLoggingAttribute = attribute != null;
            if (attribute == null)
            {
                return values;
            }

            foreach (var name in attribute.PropertyNames.Distinct())
            {
                values[name] = proto.GetType().GetProperty(name)?.GetValue(proto)?.ToString();
            }
            return values;
        }

        private static int GetCommandTypeLength(byte first)
        {
            if ((first & 0xF0) == 0xF0)
            {
                return 4;
            }
            if ((first & 0xE0) == 0xE0)
            {
                return 3;
            }
            return (first & 0xC0) == 0xC0 ? 2 : 1;
        }
    }
}
