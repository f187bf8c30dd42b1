/*
 * Lists whether an HTTP response body is read as text or binary.
 */
namespace Tutor.Logic.API.Base
{
    public enum HttpResponseContentType
    {
        String,
        Binary,
    }
}
