// Stand-in for the outside library OpenSSL.NET (ManagedOpenSsl): only the members this project calls, handed on to RSACryptoServiceProvider.
using System;
using System.Security.Cryptography;
using System.Text;
using OpenSSL.Core;

namespace OpenSSL.Crypto
{
    public class RSA : IDisposable
    {
        public enum Padding
        {
            PKCS1
        }

        private readonly RSACryptoServiceProvider _provider;

        private RSA(RSAParameters parameters)
        {
            _provider = new RSACryptoServiceProvider { PersistKeyInCsp = false };
            _provider.ImportParameters(parameters);
        }

        /// <summary>
        /// Reads a PEM public key, either "PUBLIC KEY" (SubjectPublicKeyInfo) or "RSA PUBLIC KEY" (PKCS#1).
        /// </summary>
        public static RSA FromPublicKey(BIO bio)
        {
            return new RSA(PemPublicKeyReader.Read(Encoding.ASCII.GetString(bio.Bytes)));
        }

        public byte[] PublicEncrypt(byte[] msg, Padding padding)
        {
            return _provider.Encrypt(msg, false);
        }

        public void Dispose()
        {
            _provider.Dispose();
        }
    }
}
