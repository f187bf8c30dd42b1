/*
 * Gzip-compresses a byte array, or a string as its UTF-8 bytes, into a new byte array.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Tutor.Foundation.Util
{
    public static class GZip
    {
        public static byte[] Compress(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                // The gzip trailer is written when the GZipStream closes, so the bytes are read
                // only after it is disposed.
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }
                return output.ToArray();
            }
        }

        public static byte[] Compress(string text)
        {
            return Compress(Encoding.UTF8.GetBytes(text));
        }
    }
}
