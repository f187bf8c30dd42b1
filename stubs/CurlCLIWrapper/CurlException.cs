// Stand-in for the outside library CurlCLIWrapper: only the members this project calls.
using System;

namespace CurlCLIWrapper
{
    public class CurlException : Exception
    {
        public CurlException(string message, int easyCode, Exception innerException)
            : base(message, innerException)
        {
            EasyCode = easyCode;
        }

        public int EasyCode { get; }

        public int MultiCode { get; }

        public int ShareCode { get; }
    }
}
