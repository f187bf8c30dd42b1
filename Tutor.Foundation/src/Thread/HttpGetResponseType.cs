/*
 * Whether an HTTP GET response is read as a string or a stream.
 */
namespace Tutor.Foundation.Thread
{
    public enum HttpGetResponseType
    {
        String = 0,
        Stream
    }
}
