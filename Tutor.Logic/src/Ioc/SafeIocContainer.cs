/*
 * Resolves T from SimpleIoc.Default only if it is registered; otherwise it returns null without
 * asking the container.
 */
using GalaSoft.MvvmLight.Ioc;
namespace Tutor.Logic.Ioc
{
    public static class SafeIocContainer
    {
        public static T GetInstance<T>() where T : class
        {
            if (SimpleIoc.Default.IsRegistered<T>())
            {
                return SimpleIoc.Default.GetInstance<T>();
            }
            return null;
        }
    }
}
