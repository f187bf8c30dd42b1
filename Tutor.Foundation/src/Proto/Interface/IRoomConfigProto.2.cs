/*
 * Room configuration holding the full attendance and sign-in config protos, both read-only.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using Tutor.Foundation.Proto.CommonProto;

    public interface IRoomConfigProto
    {
        FullAttendanceConfigProto FullAttendanceConfig { get; }

        SignInConfigProto SignInConfig { get; }
    }
}
