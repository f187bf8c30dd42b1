/*
 * Resolves a type from the default SimpleIoc container, returning null when it isn't registered
 * instead of calling GetInstance.
 */
using GalaSoft.MvvmLight.Ioc;

namespace Tutor.Logic.Ioc
{
    public static class SafeIocContainer
    {
        public static T GetInstance<T>() where T : class
        {
            return SimpleIoc.Default.IsRegistered<T>() ? SimpleIoc.Default.GetInstance<T>() : null;
        }
    }
}
