/*
 * Encrypts text or bytes with RSA using the public key embedded as PEM text, returning raw
 * ciphertext bytes; text is turned into bytes first, as UTF-8 unless a caller passes another
 * Encoding.
 */
using System.Security.Cryptography;
using System.Text;

namespace Tutor.Foundation.Crypt
{
    public static class Encrypt
    {
        private static readonly string publicKey = @"-----BEGIN PUBLIC KEY-----
MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDSovT1
rrwzrGoMCFb6z8e+5lzVdAD5o8krGIwdfxrVE2OnMijUZdkQk7etPJvZ2JO
VXghthAGUUJkDUE8n2ZMNFKPjMrQJI49ewVzqWOKOvgU6Iu60Sn0xpeietP
1wWXBkszdV1WfNBJUo2hhPDnIPMGzzdfLW5rMu+tczeUriJQIDAQAB
-----END PUBLIC KEY-----
";

        public static byte[] EncryptStringWithRsa(string s, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.UTF8;

            return EncryptBytesWithRsa(encoding.GetBytes(s));
        }

        public static byte[] EncryptBytesWithRsa(byte[] bytes)
        {
            byte[] encryptResult;

            using (var rsaProvider = new RSACryptoServiceProvider())
            {
                // Stops the provider from saving its key in a Windows key container when it is
                // disposed.
                rsaProvider.PersistKeyInCsp = false;
                rsaProvider.LoadPublicKeyPEM(publicKey);

                // False selects PKCS#1 v1.5 padding, which caps the input at the key size in bytes
                // minus 11; longer input throws.
                encryptResult = rsaProvider.Encrypt(bytes, false);
            }

            return encryptResult;
        }
    }
}
