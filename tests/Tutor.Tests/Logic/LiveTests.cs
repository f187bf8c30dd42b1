using System.IO;
using System.Linq;
using System.Threading;
using ProtoBuf;
using Tutor.EngineWrapper;
using Tutor.Foundation.Proto;
using Tutor.Logic.Live;
using Xunit;
using Large = Tutor.Foundation.Proto.LargeProto;
using Tutorial = Tutor.Foundation.Proto.TutorProto;

namespace Tutor.Tests.Logic.Live
{
    public class ProtoConstructorTests
    {
        private static byte[] Wire<T>(byte[] code, T proto)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(code, 0, code.Length);
                Serializer.Serialize(stream, proto);
                return stream.ToArray();
            }
        }

        [Fact]
        public void A_one_byte_command_builds_its_mapped_message()
        {
            var data = Wire(new byte[] { 0x01 }, new Tutorial.RoomInfoProto { Teacher = 7, Student = 9 });

            var proto = ProtoConstructor.ConstructFromBinaryData(data);

            Assert.Equal(CommandType.RoomInfo, proto.TypeValue);
            var room = Assert.IsType<Tutorial.RoomInfoProto>(proto.Proto);
            Assert.Equal(7, room.Teacher);
            Assert.Equal(9, room.Student);
        }

        [Fact]
        public void A_multi_byte_command_builds_its_mapped_message()
        {
            // 128 = C2 80: a two-byte code.
            var data = Wire(new byte[] { 0xC2, 0x80 }, new Large.RoomInfoProto { Membership = new Large.MembershipProto { UserCount = 30 } });

            var proto = ProtoConstructor.ConstructFromBinaryData(data);

            Assert.Equal(CommandType.LargeRoomInfo, proto.TypeValue);
            var room = Assert.IsType<Large.RoomInfoProto>(proto.Proto);
            Assert.Equal(30, room.Membership.UserCount);
        }

        [Fact]
        public void An_unknown_command_gives_no_message()
        {
            // F0 9F BF B0 = 0x1FFF0, a code no CommandType maps.
            var proto = ProtoConstructor.ConstructFromBinaryData(new byte[] { 0xF0, 0x9F, 0xBF, 0xB0, 0x08, 0x01 });

            Assert.Equal((CommandType)0x1FFF0, proto.TypeValue);
            Assert.Null(proto.Proto);
        }
    }

    public class LiveEngineHelperTests
    {
        [Fact]
        public void A_sent_message_reaches_the_command_client_as_code_bytes_and_payload()
        {
            var expected = ProtoTuple.FromProtoType((int)CommandType.SendMessage);
            var message = (Tutorial.SendMessageProto)expected.Proto;
            message.UserId = 42;
            message.Content = "你好";
            var expectedBytes = expected.Serialize();

            CommandClientFactory.StartCommandClient(new CommandClientConfig(), new CommandClientCallbacks());
            try
            {
                LiveEngineHelper.SendProto<Tutorial.SendMessageProto>(m =>
                {
                    m.UserId = 42;
                    m.Content = "你好";
                });

                Assert.True(SpinWait.SpinUntil(
                    () => expectedBytes.SequenceEqual(Tutor.EngineWrapper.TutorEngineAdapter.LastSentUserData ?? new byte[0]), 5000));
            }
            finally
            {
                CommandClientFactory.StopCommandClient();
            }
        }
    }
}
