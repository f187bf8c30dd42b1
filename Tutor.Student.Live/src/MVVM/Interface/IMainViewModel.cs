/*
 * Contract the main view model offers to pages: title, back navigation, login and menu state, and
 * a typed slot for a flash object.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Tutor.Student.MVVM.Interface
{
    public interface IMainViewModel
    {
        void SetCanGoback(bool canGoBack);

        void SetEpisodeTitle(string episodeTitle);

        /// <summary>
        /// The callback receives the click's sender and event arguments and returns a bool.
        /// </summary>
        void SetReturnButtonClickAction(Func<object, RoutedEventArgs, bool> onReturnButtonClick);

        void Reset();

        void SetFlashObject<T>(T obj);

        T GetFlashObject<T>();

        ICommand Logout { get; }

        bool IsLoggedIn { get; set; }

        bool HideMenuBar { get; set; }

        String AppVersion { get; set; }
    }
}
