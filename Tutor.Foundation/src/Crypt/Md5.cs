/*
 * Computes MD5 digests of a UTF-8 string, a file or a stream and returns them as lowercase hex.
 * The file form opens the file and passes it to the stream form, and both the string and stream
 * forms format the hash through GetMd5String. Each public method catches every exception, logs it
 * as a warning and then returns an empty string, so callers must treat empty as failure.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;

namespace Tutor.Foundation.Crypt
{
    public static class Md5
    {
        public static string ComputeString(string data)
        {
            var result = string.Empty;

            try
            {
                using (var md5 = MD5.Create())
                {
                    var computeBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(data));

                    result = GetMd5String(computeBytes);
                }

            }
            catch (Exception e)
            {
                CommonLogger.Warn(Logger.Formatter4, "Compute md5", e.Message, e.StackTrace, e.InnerException?.Message);
            }

            return result;
        }

        public static string ComputeFile(string fileName)
        {
            var result = string.Empty;

            try
            {
                using (var fsIn = FileHelper.OpenToRead(fileName))
                {
                    result = ComputeStream(fsIn);
                }
            }
            catch (Exception e)
            {

                CommonLogger.Warn(Logger.Formatter4, "Compute md5", e.Message, e.StackTrace, e.InnerException?.Message);
            }

            return result;
        }

        public static string ComputeStream(Stream stream)
        {
            var result = string.Empty;
            try
            {
                // Rewinds so the whole stream is hashed whatever was read before; a stream that
                // cannot seek throws here, which ends in an empty result.
                stream.Position = 0;
                using (var md5 = MD5.Create())
                {
                    var computeBytes = md5.ComputeHash(stream);

                    result = GetMd5String(computeBytes);
                }

            }
            catch (Exception e)
            {
                CommonLogger.Warn(Logger.Formatter4, "Compute md5", e.Message, e.StackTrace, e.InnerException?.Message);
            }

            return result;
        }

        private static string GetMd5String(byte[] data)
        {
            if (data == null) return string.Empty;

            var sb = new StringBuilder();
            // Two lowercase hex digits per byte: 10 becomes "0a", so a 16-byte MD5 hash gives 32
            // characters.
            for (var i = 0; i < data.Length; i++)
                sb.Append(data[i].ToString("x2"));

            return sb.ToString();
        }
    }
}
