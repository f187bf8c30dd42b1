// Stand-in for the outside library CurlCLIWrapper: only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace CurlCLIWrapper
{
    public class CurlRequest
    {
        public ProtocolEnum Protocol { get; set; }

        public string Url { get; set; }

        public bool AutoReferer { get; set; }

        public bool FollowLocation { get; set; }

        public string HttpMethod { get; set; }

        public Version HttpVersion { get; set; }

        public IList<KeyValuePair<string, string>> Headers { get; set; }

        public string Cookie { get; set; }

        public Stream InStream { get; set; }

        /// <summary>
        /// Seconds; zero or less keeps the default timeout.
        /// </summary>
        public int Timeout { get; set; }
    }
}
