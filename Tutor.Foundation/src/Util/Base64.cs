/* Base64 text of a UTF-8 string or of raw bytes. */
using System.Text;

namespace Tutor.Foundation.Util
{
    public static class Base64
    {
        public static string Encode(string value)
        {
            return EncodeFromBytes(Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        public static string EncodeFromBytes(byte[] bytes)
        {
            return System.Convert.ToBase64String(bytes ?? new byte[0]);
        }
    }
}
