/*
 * Lists the body formats an HTTP request can send, starting at zero.
 */
namespace Tutor.Logic.API.Base
{
    public enum HttpRequestBodyContentType
    {
        String = 0,
        Bytes,
        Stream,
        FormUrlEncoded,
        FormMultiPart,
    }
}
