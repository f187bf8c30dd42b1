/*
 * Resolves the main view model from the MVVM Light default container on every access, rather than
 * caching it.
 */
using GalaSoft.MvvmLight.Ioc;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.View
{
    public static class MainWindowProvider
    {
        public static IMainViewModel ViewModel => SimpleIoc.Default.GetInstance<IMainViewModel>();
    }
}
