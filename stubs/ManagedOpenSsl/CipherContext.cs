// Stand-in for the outside library OpenSSL.NET (ManagedOpenSsl): only the members this project calls, handed on to System.Security.Cryptography DES in ECB mode with PKCS#7 padding.
using System;
using System.Security.Cryptography;

namespace OpenSSL.Crypto
{
    public class CipherContext : IDisposable
    {
        private readonly Cipher _cipher;
        private readonly DES _des;

        public CipherContext(Cipher cipher)
        {
            _cipher = cipher;
            _des = DES.Create();
            _des.Mode = CipherMode.ECB;
            _des.Padding = PaddingMode.PKCS7;
        }

        public byte[] Encrypt(byte[] input, byte[] key, byte[] iv)
        {
            // The iv argument is ignored in favour of a zero IV, which ECB never reads, so with
            // DES_ECB the output is the same as with any IV.
            using (var transform = _des.CreateEncryptor(CutKey(key), new byte[_des.BlockSize / 8]))
            {
                return transform.TransformFinalBlock(input, 0, input.Length);
            }
        }

        public byte[] Decrypt(byte[] input, byte[] key, byte[] iv)
        {
            using (var transform = _des.CreateDecryptor(CutKey(key), new byte[_des.BlockSize / 8]))
            {
                return transform.TransformFinalBlock(input, 0, input.Length);
            }
        }

        private byte[] CutKey(byte[] key)
        {
            var result = new byte[_cipher.KeyLength];
            Array.Copy(key, result, Math.Min(key.Length, result.Length));
            return result;
        }

        public void Dispose()
        {
            _des.Dispose();
        }
    }
}
