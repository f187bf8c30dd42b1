/*
 * Pairs a command type with a protobuf-net message and converts between that pair and a byte
 * array. On the wire, the command number comes first as a one-to-four-byte prefix shaped like a
 * UTF-8 lead byte plus continuation bytes, followed by the message body. Two static tables, filled
 * once by InitProtoMap, map each command type to a factory and to its message class. FromProtoType
 * uses the factory to build an outgoing tuple with an empty message. FromBinaryData reads the
 * prefix, decodes the number and uses the class table to deserialize the rest, and Serialize
 * writes the stored prefix and then the message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProtoBuf;
using Tutor.Foundation.Util;
using Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Foundation.Proto
{
    [ProtoContract]
    public class ProtoTuple
    {
        /// <summary>
        /// The encoded command prefix, either produced by ParseType or copied from incoming data.
        /// Serialize writes these bytes verbatim, so they must match the intended command.
        /// </summary>
        private IList<byte> _type;

        private IExtensible _proto;

        /// <summary>
        /// Maps each command type to its message class. FromBinaryData consults it to choose what
        /// class to deserialize the body as.
        /// </summary>
        private static readonly Dictionary<CommandType, Type> ProtoTypeMap;

        /// <summary>
        /// Maps each command type to a factory that makes a tuple holding a new, empty message of
        /// the registered class; FromProtoType uses it.
        /// </summary>
        private static readonly Dictionary<CommandType, Func<ProtoTuple>> ProtoFactoryMap;

        private ProtoTuple(CommandType type, IExtensible proto)
        {
            _type = ParseType(type);
            _proto = proto;
        }

        private ProtoTuple()
        {
        }

        /// <summary>
        /// The dictionaries are created before InitProtoMap because AddProto writes into them.
        /// Dictionary.Add throws on a repeated key, so registering one command type twice makes the
        /// type initializer fail, and every later use of ProtoTuple then throws
        /// TypeInitializationException.
        /// </summary>
        static ProtoTuple()
        {
            ProtoTypeMap = new Dictionary<CommandType, Type>();
            ProtoFactoryMap = new Dictionary<CommandType, Func<ProtoTuple>>();
            InitProtoMap();
        }

        [ProtoMember(1, IsRequired = true, Name = "type")]
        public IList<byte> Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The decoded command number. FromProtoType and FromBinaryData set it, but the private
        /// two-argument constructor does not, so it stays 0 on a tuple built only that way.
        /// </summary>
        public int TypeValue { get; set; }

        [ProtoMember(2, IsRequired = true)]
        public IExtensible Proto
        {
            get { return _proto; }
            set { _proto = value; }
        }

        public byte[] Serialize()
        {
            // Returned unchanged when writing the prefix or body throws, so the caller gets a
            // zero-length array instead of an exception.
            var data = new byte[0];

            try
            {
                using (var stream = new MemoryStream())
                {
                    // The prefix goes first so a reader can find the command type before the body.
                    // The body carries no length marker and runs to the end of the array.
                    stream.Write(Type.ToArray(), 0, Type.Count);
                    Serializer.Serialize(stream, Proto);
                    // Copies the whole stream out after rewinding it. The result length is the
                    // prefix length plus the body length, for example 2 + 10 = 12 bytes for a
                    // two-byte prefix and a ten-byte body.
                    data = new byte[stream.Length];
                    stream.Position = 0;
                    stream.Read(data, 0, data.Length);
                }
            }
            catch (Exception e)
            {
                // Only the message text is logged, and the exception is not rethrown.
                Logger.CommonLogger.Error(Logger.Formatter2, "protobuf-net", e.Message);
            }

            return data;
        }

        /// <summary>
        /// Returns null for a number with no registered command type, so callers must check the
        /// result.
        /// </summary>
        public static ProtoTuple FromProtoType(int type)
        {
            if (!ProtoFactoryMap.ContainsKey((CommandType) type))
            {
                return null;
            }

            // Each call runs the factory, so every tuple gets its own fresh message. The
            // constructor sets only the prefix and the message, which is why TypeValue is assigned
            // here.
            ProtoTuple tuple = ProtoFactoryMap[(CommandType) type].Invoke();
            tuple.TypeValue = type;
            tuple.Type = ParseType((CommandType) type);
            return tuple;
        }

        /// <summary>
        /// Registers each listed command type with its message class; the Large commands use the
        /// classes in the LargeProto namespace. A command type not listed here cannot be built by
        /// FromProtoType, and when received it is decoded with a null Proto.
        /// </summary>
        private static void InitProtoMap()
        {
            AddProto<RoomInfoProto>(CommandType.RoomInfo);
            AddProto<MembershipProto>(CommandType.MemberShip);
            AddProto<StartClassProto>(CommandType.StartClass);
            AddProto<StartClassResultProto>(CommandType.StartClassResult);
            AddProto<EndClassProto>(CommandType.EndClass);
            AddProto<EndClassResultProto>(CommandType.EndClassResult);
            AddProto<SendMessageProto>(CommandType.SendMessage);
            AddProto<SendMessageResultProto>(CommandType.SendMessageResult);
            AddProto<PageToProto>(CommandType.PageTo);
            AddProto<StrokeProto>(CommandType.Stroke);
            AddProto<InsertPageAfterProto>(CommandType.InsertPageAfter);
            AddProto<InsertPageResultProto>(CommandType.InsertPageAfterResult);
            AddProto<StartExerciseProto>(CommandType.StartExercise);
            AddProto<SendAnswerProto>(CommandType.SendAnswer);
            AddProto<EndExerciseProto>(CommandType.EndExercise);
            AddProto<UpdateSectionProto>(CommandType.UpdateSection);
            AddProto<UpdateSectionResultProto>(CommandType.UpdateSectionResult);
            AddProto<StartSendProto>(CommandType.StartSend);
            AddProto<StopSendProto>(CommandType.StopSend);
            AddProto<StartReceiveProto>(CommandType.StartReceive);
            AddProto<StopReceiveProto>(CommandType.StopReceive);
            AddProto<OpenDeviceProto>(CommandType.OpenDevice);
            AddProto<CloseDeviceProto>(CommandType.CloseDevice);
            AddProto<SendImageProto>(CommandType.SendImage);
            AddProto<MouseMoveProto>(CommandType.MouseMove);
            AddProto<PageToResultProto>(CommandType.PageToResult);
            AddProto<StartExerciseResultProto>(CommandType.StartExerciseResult);
            AddProto<EndExerciseResultProto>(CommandType.EndExerciseResult);
            AddProto<PauseProto>(CommandType.Pause);
            AddProto<PauseResultProto>(CommandType.PauseResult);
            AddProto<ResumeProto>(CommandType.Resume);
            AddProto<ResumeResultProto>(CommandType.ResumeResult);
            AddProto<VodInfoProto>(CommandType.VodInfo);

            //Lecture
            AddProto<LargeProto.RoomInfoProto>(CommandType.LargeRoomInfo);
            AddProto<LargeProto.MembershipProto>(CommandType.LargeMemberShip);
            AddProto<LargeProto.StartClassProto>(CommandType.LargeStartClass);
            AddProto<LargeProto.StartClassResultProto>(CommandType.LargeStartClassResult);
            AddProto<LargeProto.EndClassProto>(CommandType.LargeEndClass);
            AddProto<LargeProto.EndClassResultProto>(CommandType.LargeEndClassResult);
            AddProto<LargeProto.SendMessageProto>(CommandType.LargeSendMessage);
            AddProto<LargeProto.SendMessageResultProto>(CommandType.LargeSendMessageResult);
            AddProto<LargeProto.KeynoteInfoProto>(CommandType.LargeKeynoteInfo);
            AddProto<LargeProto.StrokeInfoProto>(CommandType.LargeStrokeInfo);
            AddProto<LargeProto.PageToProto>(CommandType.LargePageTo);
            AddProto<LargeProto.PageToResultProto>(CommandType.LargePageToResult);
            AddProto<LargeProto.InsertPageAfterProto>(CommandType.LargeInsertPageAfter);
            AddProto<LargeProto.InsertPageResultProto>(CommandType.LargeInsertPageAfterResult);
            AddProto<LargeProto.StrokeProto>(CommandType.LargeStroke);
            AddProto<LargeProto.ExerciseStatisticsProto>(CommandType.LargeExerciseStatistics);
            AddProto<LargeProto.StartExerciseProto>(CommandType.LargeStartExercise);
            AddProto<LargeProto.StartExerciseResultProto>(CommandType.LargeStartExerciseResult);
            AddProto<LargeProto.EndExerciseProto>(CommandType.LargeEndExercise);
            AddProto<LargeProto.EndExerciseResultProto>(CommandType.LargeEndExerciseResult);
            AddProto<LargeProto.OpenDeviceProto>(CommandType.LargeOpenDevice);
            AddProto<LargeProto.CloseDeviceProto>(CommandType.LargeCloseDevice);
            AddProto<LargeProto.StartReceiveProto>(CommandType.LargeStartReceive);
            AddProto<LargeProto.StopReceiveProto>(CommandType.LargeStopReceive);
            AddProto<LargeProto.StartSendProto>(CommandType.LargeStartSend);
            AddProto<LargeProto.StopSendProto>(CommandType.LargeStopSend);
            AddProto<LargeProto.RoomSnapshotProto>(CommandType.LargeRoomSnapshot);
            AddProto<LargeProto.BanProto>(CommandType.LargeBan);
            AddProto<LargeProto.BanResultProto>(CommandType.LargeBanResult);
            AddProto<LargeProto.UnbanProto>(CommandType.LargeUnBan);
            AddProto<LargeProto.UnbanResultProto>(CommandType.LargeUnBanResult);
            AddProto<LargeProto.BanSnapshotProto>(CommandType.LargeBanSnapshot);
            AddProto<LargeProto.ApplyMicProto>(CommandType.LargeApplyMic);
            AddProto<LargeProto.ApplyMicResultProto>(CommandType.LargeApplyMicResult);
            AddProto<LargeProto.CancelMicProto>(CommandType.LargeCancelMic);
            AddProto<LargeProto.CancelMicResultProto>(CommandType.LargeCancelMicResult);
            AddProto<LargeProto.ApproveMicProto>(CommandType.LargeApproveMic);
            AddProto<LargeProto.ApproveMicResultProto>(CommandType.LargeApproveMicResult);
            AddProto<LargeProto.CancelAllMicProto>(CommandType.LargeCancelAllMic);
            AddProto<LargeProto.CancelAllMicResultProto>(CommandType.LargeCancelAllMicResult);
            AddProto<LargeProto.MicQueueProto>(CommandType.LargeMicQueue);
            AddProto<LargeProto.RoomApplyMicStateProto>(CommandType.LargeRoomApplyMicState);
            AddProto<LargeProto.BanInfoProto>(CommandType.LargeBanInfo);
            AddProto<LargeProto.UpdateExerciseStatsProto>(CommandType.LargeUpdateExerciseStats);
            AddProto<LargeProto.UpdateExerciseStatsResultProto>(CommandType.LargeUpdateExerciseStatsResult);
            AddProto<LargeProto.UpdateSectionProto>(CommandType.LargeUpdateSection);
            AddProto<LargeProto.InsertSectionProto>(CommandType.LargeInsertSection);
            AddProto<LargeProto.StageInfoProto>(CommandType.LargeStageInfo);
            AddProto<LargeProto.UpdateStageProto>(CommandType.LargeUpdateStage);
            AddProto<LargeProto.ActiveStageProto>(CommandType.LargeActiveStage);
            AddProto<LargeProto.ActiveStageResultProto>(CommandType.LargeActiveStageResult);
            AddProto<LargeProto.ServerNotifyProto>(CommandType.LargeServerNotify);
            AddProto<LargeProto.BallotStatisticsProto>(CommandType.LargeBallotStatistics);
            AddProto<LargeProto.StartBallotProto>(CommandType.LargeStartBallot);
            AddProto<LargeProto.StartBallotResultProto>(CommandType.LargeStartBallotResult);
            AddProto<LargeProto.EndBallotProto>(CommandType.LargeEndBallot);
            AddProto<LargeProto.EndBallotResultProto>(CommandType.LargeEndBallotResult);
            AddProto<LargeProto.AllBanProto>(CommandType.LargeAllBan);
            AddProto<LargeProto.AllBanResultProto>(CommandType.LargeAllBanResult);
            AddProto<LargeProto.RealTimeStrokeHeaderProto>(CommandType.LargeRealTimeStrokeHeader);
            AddProto<LargeProto.RealTimeStrokeProto>(CommandType.LargeRealTimeStroke);
            AddProto<LargeProto.TeamInfoProto>(CommandType.LargeTeamInfo);
        }

        private static void AddProto<T>(CommandType type) where T : IExtensible, new()
        {
            // The lambda captures type, so each factory always builds tuples for its own command.
            // new T() runs on every call, not once at registration.
            ProtoFactoryMap.Add(type, () => new ProtoTuple(type, new T()));
            ProtoTypeMap.Add(type, typeof(T));
        }

        /// <summary>
        /// Encodes a command number as a prefix of one to four bytes. For 200 (0xC8), the length is
        /// 2. The loop puts 200 &amp; 0x3F = 8 into the last byte as 0x88 and shifts the value down
        /// to 3, then the switch puts 3 into the lead byte as 0xC3, giving C3 88.
        /// </summary>
        private static IList<byte> ParseType(CommandType commandType)
        {
            int type = (int) commandType;
            int len = GetProtoTypeLength(type);
            byte[] value = new byte[len];

            // Fills the array from the last byte backwards, six bits per byte starting from the
            // low end, which leaves the highest bits in type for the lead byte.
            for (int i = len - 1; i > 0; i--)
            {
                // following 10 | 6 bits
                value[i] = (byte) (type & 0x3F);
                // Sets the 10 marker on the continuation byte; the decoder reads back only the low
                // six bits.
                value[i] |= 0x80;
                // reduce type value
                type = type >> 6;
            }

            // For numbers below 0x1FFFFF, the length limits in GetProtoTypeLength guarantee that
            // what remains after the shifts fits in the lead byte's payload bits. For example, a
            // two-byte value is below 0x7FF, so after one six-bit shift it is below 0x20.
            switch (len)
            {
                case 1: // first 0 | 7 bits
                    value[0] = (byte) (type & 0x7F);
                    break;
                case 2: // first 110 | 5 bits
                    value[0] = (byte) (type & 0x1F);
                    value[0] |= 0xC0;
                    break;
                case 3: // first 1110 | 4 bits
                    value[0] = (byte) (type & 0xF);
                    value[0] |= 0xE0;
                    break;
                case 4: // first 11110 | 3 bits
                    value[0] = (byte) (type & 0x7);
                    value[0] |= 0xF0;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Parses a received frame. The first byte gives the prefix length, the prefix bytes are
        /// copied and decoded back into TypeValue, and the remaining bytes are deserialized as the
        /// class registered for that number. A null array throws at the first length check.
        /// </summary>
        public static ProtoTuple FromBinaryData(byte[] data)
        {
            var tuple = new ProtoTuple();
            if (data.Length < 1)
            {
                // An empty array has no lead byte to read.
                throw new InvalidDataException();
            }

            int len = GetProtoTypeLength(data[0]);

            // Rejects a lead byte that announces more bytes than the array holds; for example,
            // 0xE1 announces three bytes, so a two-byte array fails here.
            if (data.Length < len)
            {
                throw new InvalidDataException();
            }

            tuple._type = new byte[len];
            for (int i = 0; i < len; i++)
            {
                tuple._type[i] = data[i];
            }

            int type = tuple._type[0];
            switch (len)
            {
                case 1: // first 0 | 7 bits
                    type &= 0x7F;
                    break;
                case 2: // first 110 | 5 bits
                    type &= 0x1F;
                    break;
                case 3: // first 1110 | 4 bits
                    type &= 0xF;
                    break;
                case 4: // first 11110 | 3 bits
                    type &= 0x7;
                    break;
            }

            // Each following byte shifts the total six bits left and adds its own low six bits.
            // For C3 88, the lead byte gives 3, then 3 * 64 + 8 = 200.
            for (int i = 1; i < len; i++)
            {
                type <<= 6;
                var v = tuple._type[i];
                // The top two bits of a following byte are taken as they are; only its low six
                // bits count.
                type += v & 0x3F;
            }

            tuple.TypeValue = type;

            // Wraps the bytes after the prefix without copying them. A frame that holds only a
            // prefix gives an empty body, which deserializes to a message with every field unset.
            using (var buffer = new MemoryStream(data, len, data.Length - len))
            {
                if (ProtoTypeMap.ContainsKey((CommandType) tuple.TypeValue))
                {
                    Type protoType = ProtoTypeMap[(CommandType) tuple.TypeValue];
                    // Deserialize with a runtime Type returns object, hence the cast. Every
                    // registered class implements IExtensible because of AddProto's constraint.
                    tuple._proto = (IExtensible)Serializer.Deserialize(protoType, buffer);
                }
                else
                {
                    // An unregistered number is only logged. The tuple is still returned, with
                    // TypeValue and the prefix set and Proto left null.
                    Logger.CommonLogger.Warn(Logger.Formatter2, "Proto Deserialize failed, unknown prototype", type);
                }
            }

            return tuple;
        }

        /// <summary>
        /// Reads the prefix length from the lead byte. The tests run from the longest marker down,
        /// because a four-byte lead such as 0xF2 also passes the 0xE0 and 0xC0 tests. Any other
        /// byte, including one of the form 10xxxxxx, counts as a one-byte prefix.
        /// </summary>
        private static int GetProtoTypeLength(byte first)
        {
            int len = 1;
            if ((first & 0xF0) == 0xF0)
            {
                len = 4;
            }
            else if ((first & 0xE0) == 0xE0)
            {
                len = 3;
            }
            else if ((first & 0xC0) == 0xC0)
            {
                len = 2;
            }
            return len;
        }

        /// <summary>
        /// Chooses the prefix length from the size of the number. Each limit sits one below that
        /// length's capacity, so the capacity value itself moves up a size. For example, 126 takes
        /// one byte, 127 takes two (C1 BF), and 0x7FF takes three.
        /// </summary>
        private static int GetProtoTypeLength(int type)
        {
            int len = 1;
            if (type < 0x7F)
            {
                len = 1;
            }
            else if (type < 0x7FF)
            {
                len = 2;
            }
            else if (type < 0xFFFF)
            {
                len = 3;
            }
            else if (type < 0x1FFFFF)
            {
                len = 4;
            }
            return len;
        }
    }
}
