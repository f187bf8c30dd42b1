/*
 * Holds the state the main window binds to: titles, version, back-button availability and handler,
 * menu-bar margin and user count. Most properties go through Set, so bindings are notified, while
 * the red point and update flag live in the settings view model. Other code drives the shell
 * through the Set methods and Reset. It can also pass one object to the next screen through the
 * flash slot, which a single GetFlashObject call empties.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Tutor.Foundation.Util;
using Tutor.Logic.Message;
using Tutor.Student.MVVM.Interface;
using Tutor.Student.MVVM.View;

namespace Tutor.Student.MVVM.ViewModel
{
    public class MainViewModel : ViewModelBase, IMainViewModel
    {
        private string _applicationTitle = "Tutor.Student";
        public string ApplicationTitle
        {
            get
            {
                return _applicationTitle;
            }
            set
            {
                Set(() => ApplicationTitle, ref _applicationTitle, value);
            }
        }

        private string _episodeTitle = string.Empty;
        public string EpisodeTitle
        {
            get
            {
                return _episodeTitle;
            }
            set
            {
                Set(() => EpisodeTitle, ref _episodeTitle, value);
            }
        }                                                             

        /// <summary>
        /// Read once at construction; as a plain auto-property, assigning it later raises no change
        /// notification.
        /// </summary>
        public string AppVersion { get; set; } = VersionHelper.GetShortExecutionVersion();

        public bool IsLoggedIn { get; set; } = false;

        private object _flashStorage;

        private bool _canGoback;
        public bool CanGoback
        {
            get
            {
                return _canGoback;
            }
            set
            {
                Set(() => CanGoback, ref _canGoback, value);
            }
        }

        /// <summary>
        /// The default handler returns true for every click, so the property is never null even if
        /// no caller sets one.
        /// </summary>
        public Func<object, RoutedEventArgs, bool> OnReturnButtonClick { get; set; }= new Func<object, RoutedEventArgs, bool>((sender, e) => true);

        private bool _hideMenuBar;
        public bool HideMenuBar
        {
            get { return _hideMenuBar; }
            set
            {
                Set(() => HideMenuBar, ref _hideMenuBar, value);
                // Derived from the new value: hiding the menu bar gives a 32-unit top margin, and
                // showing it gives a zero Thickness.
                BorderMargin = !HideMenuBar
                    ? new Thickness()
                    : new Thickness(0, 32, 0, 0);
            } 
        }

        private Thickness _borderMargin;
        public Thickness BorderMargin
        {
            get { return _borderMargin; }
            set
            {
                Set(() => BorderMargin, ref _borderMargin, value);
            } 
        }

        private int _userCount;
        public int UserCount
        {
            get { return _userCount; }
            set { Set(() => UserCount, ref _userCount, value); }
        }

        // The red point and the update flag are the settings' ones, which the update check fills.
        public bool NeedDisplayRedPoint
        {
            get { return ViewModelLocator.Settings.NeedDisplayRedPoint; }
            set { ViewModelLocator.Settings.NeedDisplayRedPoint = value; }
        }

        public bool GetUpdateAvailable()
        {
            return ViewModelLocator.Settings.UpdateAvailable;
        }

        public void SetUserCount(int userCount)
        {
            UserCount = userCount;
        }

        public void SetNeedDisplayRedPoint(bool needDisplayRedPoint)
        {
            NeedDisplayRedPoint = needDisplayRedPoint;
        }

        public bool GetNeedDisplayRedPoint()
        {
            return NeedDisplayRedPoint;
        }

        public void SetCanGoback(bool canGoBack)
        {
            CanGoback = canGoBack;
        }

        public void SetEpisodeTitle(string episodeTitle)
        {
            EpisodeTitle = episodeTitle;
        }

        public void SetReturnButtonClickAction(Func<object, RoutedEventArgs, bool> onReturnButtonClick)
        {
            OnReturnButtonClick = onReturnButtonClick;
        }

        public void Reset()
        {
            // Clears only back navigation and the episode title; the return handler, user count
            // and flash object keep their values.
            CanGoback = false;
            EpisodeTitle = string.Empty;
        }

        public void SetFlashObject<T>(T obj)
        {
            _flashStorage = obj;
        }

        public T GetFlashObject<T>()
        {
            try
            {
                // A null slot or an object of another type fails this test, so the caller gets
                // default(T); for example, after SetFlashObject(5), GetFlashObject<string>()
                // returns null.
                if (_flashStorage is T)
                {
                    return (T)_flashStorage;
                }
                return default(T);
            }
            finally
            {
                // Runs on both return paths, so the slot is emptied even when the type did not
                // match and the stored object is dropped.
                _flashStorage = null;   
            }
        }

        private RelayCommand _logoutCommand;

        public ICommand Logout
        {
            get
            {
                // Built on first read and then cached, so every binding reuses one command
                // instance.
                return _logoutCommand ?? (_logoutCommand = new RelayCommand(() =>
                {
                    // MVVM Light delivers this only to registered recipients of type MainWindow;
                    // the view model does no logout work itself.
                    Messenger.Default.Send<LogoutMessage, MainWindow>(new LogoutMessage());
                }));
            }
        }
    }
} 
