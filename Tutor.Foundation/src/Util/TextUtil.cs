/*
 * Text helpers: one re-reads a string's bytes under the system default code page as UTF-8, and an
 * Encoding extension decodes a byte array, optionally stopping at the first zero byte.
 */
using System.Text;

namespace Tutor.Foundation.Util
{
    /// <summary>
    /// 文本的一些处理类
    /// </summary>
    public static class TextUtil
    {
        /// <summary>
        /// 将默认编码转成 UTF-8 编码
        /// </summary>
        /// <param name="defaultString"></param>
        public static string DefaultToUtf8(string defaultString)
        {
            if (string.IsNullOrEmpty(defaultString))
                return string.Empty;
            // Encodes with Encoding.Default, then decodes those same bytes as UTF-8. Byte
            // sequences that are not valid UTF-8 come out as replacement characters.
            return Encoding.UTF8.GetString(Encoding.Default.GetBytes(defaultString));
        }

        /// <summary>
        /// 根据编码类型得到字符串
        /// </summary>
        /// <param name="encoding">编码类型（如ASCI,UTF8）</param>
        /// <param name="bytes">字节集</param>
        /// <param name="cut">是否需要截断0单位</param>
        /// <returns>经过编码过的字符串</returns>
        public static string GetString(this Encoding encoding, byte[] bytes, bool cut = false)
        {
            if (bytes == null)
                return string.Empty;
            var length = bytes.Length;
            if (length == 0)
                return string.Empty;

            // With cut, decoding stops at the first zero byte, so { 0x41, 0x42, 0, 0x43 } decodes
            // only the first two bytes, "AB" in ASCII. With no zero byte, the whole array is used.
            if (cut)
            {
                int i;
                for (i = 0; i < bytes.Length; i++)
                    if (bytes[i] == 0)
                        break;
                length = i;
            }
            return encoding.GetString(bytes, 0, length);
        }
    }
}
