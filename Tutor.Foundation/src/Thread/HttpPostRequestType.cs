/*
 * Form of an HTTP POST body, from String (0) to Json (5).
 */
namespace Tutor.Foundation.Thread
{
    public enum HttpPostRequestType
    {
        String = 0,
        Bytes,
        Stream,
        FormData,
        File,
        Json
    }
}
