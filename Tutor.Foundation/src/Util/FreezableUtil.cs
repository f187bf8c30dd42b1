/*
 * Freezes a WPF freezable (brush, geometry, ...) when it can be frozen, and hands it back for chaining.
 */
using System.Windows;

namespace Tutor.Foundation.Util
{
    public static class FreezableUtil
    {
        public static T TryFreeze<T>(this T freezable) where T : Freezable
        {
            if (freezable.CanFreeze)
            {
                freezable.Freeze();
            }
            return freezable;
        }
    }
}
