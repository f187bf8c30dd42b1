/*
 * Copies a slice of an array, returning an empty array instead of throwing for null input or
 * out-of-range bounds.
 */
using System;

namespace Tutor.Foundation.Util.Extension
{
    public static class ArrayExtension
    {
        public static T[] SubArray<T>(this T[] array, int startIndex, int length)
        {
            if (array == null)
            {
                return new T[0];
            }
            var count = array.Length;
            if (count == 0)
            {
                return new T[0];
            }
            // For example, a 3-element array with start 2 and length 2 gives 4 > 3, so the result
            // is empty.
            if (startIndex < 0 || length <= 0 || startIndex + length > count)
            {
                return new T[0];
            }
            // This returns the caller's own array, not a copy, so writes to the result change the
            // source.
            if (startIndex == 0 && length == count)
            {
                return array;
            }
            var newArray = new T[length];
            Array.Copy(array, startIndex, newArray, 0, length);
            return newArray;
        }
    }
}
