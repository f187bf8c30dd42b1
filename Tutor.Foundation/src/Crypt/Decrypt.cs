/*
 * Decrypts RSA ciphertext with PKCS#1 v1.5 padding (the false argument selects it over OAEP) and
 * reads the plaintext as UTF-8; the string entry point Base64-decodes and hands off to the byte
 * entry point.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Tutor.Foundation.Crypt
{
    public static class Decrypt
    {
        public static string DecryptStringWithRsa(string s)
        {
            // The string form of RSA output here is Base64, as LoginUnit sends it.
            return DecryptBytesWithRsa(System.Convert.FromBase64String(s));
        }

        public static string DecryptBytesWithRsa(byte[] bytes)
        {
            var result = string.Empty;

            using (var rsaProvider1 = new RSACryptoServiceProvider())
            using (var rsaProvider = new RSACryptoServiceProvider())
            {
                rsaProvider.ImportParameters(rsaProvider1.ExportParameters(true));

                result = Encoding.UTF8.GetString(rsaProvider.Decrypt(bytes, false));
            }

            return result;
        }
    }
}
