// Stand-in for the outside library OpenSSL.NET (ManagedOpenSsl): only the members this project calls.
namespace OpenSSL.Crypto
{
    public class Cipher
    {
        public static readonly Cipher DES_ECB = new Cipher(8);

        private Cipher(int keyLength)
        {
            KeyLength = keyLength;
        }

        /// <summary>
        /// Bytes of the key the cipher uses; a longer key is cut to this length.
        /// </summary>
        public int KeyLength { get; }
    }
}
