/*
 * Start-class reply: an integer result code and a start time.
 */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IStartClassResultProto
    {
        int Result { get; set; }

        long StartTime { get; set; }
    }
}
