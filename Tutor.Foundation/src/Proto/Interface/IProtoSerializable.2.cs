/*
 * Loggable proto that can also turn itself into a byte array.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IProtoSerializable : IProtoLoggable
    {
        byte[] Serialize();
    }
}
