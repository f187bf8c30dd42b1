/*
 * Reads big-endian integers out of a byte array at an offset and returns the offset just past
 * what was read (network byte order, as the server writes the replay data).
 */
using System.Collections.Generic;

namespace Tutor.Foundation.Util.Extension
{
    public static class ByteArrayExtension
    {
        public static int ReadIntTo(this byte[] data, int offset, ref int value)
        {
            value = (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
            return offset + sizeof(int);
        }

        public static int ReadLongTo(this byte[] data, int offset, ref long value)
        {
            long result = 0;
            for (var i = 0; i < sizeof(long); i++)
            {
                result = (result << 8) | data[offset + i];
            }
            value = result;
            return offset + sizeof(long);
        }

        /// <summary>
        /// Replaces values with a new list of the count longs read.
        /// </summary>
        public static int ReadLongArrayTo(this byte[] data, int offset, int count, ref List<long> values)
        {
            values = new List<long>();
            long value = 0;
            for (var i = 0; i < count; i++)
            {
                offset = data.ReadLongTo(offset, ref value);
                values.Add(value);
            }
            return offset;
        }
    }
}
