/*
 * bool <-> int for flags kept as ints so Interlocked can test and set them: true is 1, false 0;
 * any non-zero int reads as true.
 */
namespace Tutor.Foundation.Util.Extension
{
    public static class BoolExtension
    {
        public static int ToInt(this bool value)
        {
            return value ? 1 : 0;
        }

        public static bool ToBool(this int value)
        {
            return value != 0;
        }
    }
}
