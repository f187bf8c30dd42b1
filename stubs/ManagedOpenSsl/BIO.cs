// Stand-in for the outside library OpenSSL.NET (ManagedOpenSsl): only the members this project calls.
using System;
using System.Text;

namespace OpenSSL.Core
{
    public class BIO : IDisposable
    {
        public BIO(string str)
        {
            Bytes = Encoding.ASCII.GetBytes(str);
        }

        internal byte[] Bytes { get; }

        public void Dispose()
        {
        }
    }
}
