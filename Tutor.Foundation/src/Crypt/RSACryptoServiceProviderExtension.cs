/*
 * Loads a PEM public key into an RSACryptoServiceProvider: the base64 body is read as DER, either a
 * SubjectPublicKeyInfo ("PUBLIC KEY") or a PKCS#1 RSAPublicKey ("RSA PUBLIC KEY"), and its modulus
 * and exponent are imported.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Tutor.Foundation.Crypt
{
    public static class RSACryptoServiceProviderExtension
    {
        private static readonly byte[] RsaEncryptionOid = { 0x2A, 0x86, 0x48, 0x86, 0xF7, 0x0D, 0x01, 0x01, 0x01 };

        public static void LoadPublicKeyPEM(this RSACryptoServiceProvider provider, string pem)
        {
            provider.ImportParameters(GetPublicKeyParameters(pem));
        }

        private static RSAParameters GetPublicKeyParameters(string pem)
        {
            var base64 = new StringBuilder();
            foreach (var line in pem.Split('\r', '\n'))
            {
                var trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("-----"))
                {
                    continue;
                }
                base64.Append(trimmed);
            }

            var der = System.Convert.FromBase64String(base64.ToString());
            var pos = 0;

            // SEQUENCE { SEQUENCE { OID rsaEncryption, NULL }, BIT STRING { RSAPublicKey } }
            if (!pem.Contains("BEGIN RSA PUBLIC KEY"))
            {
                ReadHeader(der, ref pos, 0x30);
                var algorithmLength = ReadHeader(der, ref pos, 0x30);
                var algorithmEnd = pos + algorithmLength;
                var oidLength = ReadHeader(der, ref pos, 0x06);
                if (oidLength != RsaEncryptionOid.Length)
                {
                    throw new CryptographicException("Not an RSA public key.");
                }
                for (var i = 0; i < oidLength; i++)
                {
                    if (der[pos + i] != RsaEncryptionOid[i])
                    {
                        throw new CryptographicException("Not an RSA public key.");
                    }
                }
                pos = algorithmEnd;
                ReadHeader(der, ref pos, 0x03);
                // The first byte of the bit string counts its unused bits.
                pos++;
            }

            // RSAPublicKey: SEQUENCE { INTEGER modulus, INTEGER publicExponent }
            ReadHeader(der, ref pos, 0x30);
            return new RSAParameters
            {
                Modulus = ReadInteger(der, ref pos),
                Exponent = ReadInteger(der, ref pos)
            };
        }

        private static int ReadHeader(byte[] der, ref int pos, byte tag)
        {
            if (der[pos++] != tag)
            {
                throw new CryptographicException("Unexpected DER tag in public key.");
            }

            int length = der[pos++];
            if (length < 0x80)
            {
                return length;
            }

            var count = length & 0x7F;
            length = 0;
            for (var i = 0; i < count; i++)
            {
                length = (length << 8) | der[pos++];
            }
            return length;
        }

        private static byte[] ReadInteger(byte[] der, ref int pos)
        {
            var length = ReadHeader(der, ref pos, 0x02);
            var start = pos;
            pos += length;

            // A leading zero byte only keeps a DER integer positive; RSAParameters takes it without.
            while (length > 1 && der[start] == 0)
            {
                start++;
                length--;
            }

            var value = new byte[length];
            Array.Copy(der, start, value, 0, length);
            return value;
        }
    }
}
