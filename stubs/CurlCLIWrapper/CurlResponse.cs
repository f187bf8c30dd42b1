// Stand-in for the outside library CurlCLIWrapper: only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace CurlCLIWrapper
{
    public class CurlResponse
    {
        public Stream Stream { get; set; }

        public IList<KeyValuePair<string, string>> Headers { get; set; }

        public int StatusCode { get; set; }

        public string ReasonPhase { get; set; }

        public Version HttpVersion { get; set; }

        public string ResponseString { get; set; }
    }
}
