/*
 * A loggable message that can also serialize itself to a byte array.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IProtoSerializable : IProtoLoggable
    {
        byte[] Serialize();
    }
}
