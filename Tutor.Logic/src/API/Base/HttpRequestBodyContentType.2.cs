/*
 * Ways an HTTP request body can be supplied, from plain strings and bytes to streams and forms.
 */
namespace Tutor.Logic.API.Base
{
    public enum HttpRequestBodyContentType
    {
        String = 0,
        Bytes = 1, 
        Stream = 2,
        FormUrlEncoded = 3,
        FormMultiPart = 4,
    }
}
