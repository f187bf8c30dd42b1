/*
 * The application-wide view models: the main window's and the settings' one, which the settings
 * control also resolves through the common service locator.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using Tutor.Student.MVVM.Control;

namespace Tutor.Student.MVVM.ViewModel
{
    public static class ViewModelLocator
    {
        private static MainViewModel _main;

        static ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
        }

        public static MainViewModel Main => _main ?? (_main = new MainViewModel());

        public static SettingsViewModel Settings => ServiceLocator.Current.GetInstance<SettingsViewModel>();

        public static void CreateSettingsViewModel()
        {
            if (!SimpleIoc.Default.IsRegistered<SettingsViewModel>())
            {
                SimpleIoc.Default.Register<SettingsViewModel>();
            }
        }

        public static void Cleanup()
        {
            _main?.Cleanup();
            if (SimpleIoc.Default.IsRegistered<SettingsViewModel>())
            {
                Settings.Cleanup();
            }
        }
    }
}
