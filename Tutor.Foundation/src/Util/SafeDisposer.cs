/*
 * Disposes an object that may be null, logging instead of throwing when Dispose fails.
 */
using System;

namespace Tutor.Foundation.Util
{
    public static class SafeDisposer<T> where T : IDisposable
    {
        public static void DisposeMe(T obj)
        {
            obj.DisposeMe();
        }
    }

    public static class SafeDisposerExtension
    {
        public static void DisposeMe<T>(this T obj) where T : IDisposable
        {
            if (obj == null)
            {
                return;
            }
            try
            {
                obj.Dispose();
            }
            catch (Exception ex)
            {
                Logger.CommonLogger.Warn(ex, "SafeDisposer");
            }
        }
    }
}
