/*
 * Whether an HTTP response body is handled as text or as binary.
 */
namespace Tutor.Logic.API.Base
{
    public enum HttpResponseContentType
    {
        String = 0,
        Binary = 1,
    }
}
