// Stand-in for the outside library CurlCLIWrapper: only the members this project calls.
namespace CurlCLIWrapper
{
    public class CurlConfiguration
    {
        public string Proxy { get; set; }

        public bool SslVerifyHost { get; set; }

        public bool SslVerifyPeer { get; set; }

        public bool AutomaticDecompression { get; set; }
    }
}
