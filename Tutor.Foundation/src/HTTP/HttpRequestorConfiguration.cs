/*
 * Carries the switch that makes requestors log each request as curl.
 */
namespace Tutor.Foundation.HTTP
{
    public class HttpRequestorConfiguration
    {
        public bool VerboseLogging { get; set; }
    }
}
