/*
 * Acts as the custom title bar of a playback window. While loaded it hides the main window's menu
 * bar, and it handles exit, minimize, maximize or restore, dragging and going back.
 * IsWindowMaximized reads and writes the maximized state of the containing window. From load until
 * unload, the resize button's checked state follows PlayWindowStateChangedMessage messages sent
 * through the MVVM Light messenger.
 */
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util.Extension;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.View;
using Tutor.Student.MVVM.View;
using Xceed.Wpf.Toolkit.Core.Utilities;
using WindowState = System.Windows.WindowState;

namespace Tutor.Student.MVVM.Control
{
    public partial class PlayPageTopBarControl
    {
        public static readonly DependencyProperty ShowTitleProperty = DependencyProperty.Register("ShowTitle",
                                                                                                  typeof(bool),
                                                                                                  typeof(PlayPageTopBarControl),
                                                                                                  new PropertyMetadata(true));
        public bool ShowTitle
        {
            get { return (bool)GetValue(ShowTitleProperty); }
            set { SetValue(ShowTitleProperty, value); }
        }

        private IEpisodeService _episodeService => SimpleIoc.Default.GetInstance<IEpisodeService>();

        public PlayPageTopBarControl()
        {
            InitializeComponent();
        }

        private void PlayPageTopBarControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The menu bar stays hidden while this bar is loaded; the unload handler shows it
            // again.
            MainWindowProvider.ViewModel.HideMenuBar = true;

            // Registered on load and removed on unload, so only a loaded bar gets messages.
            Messenger.Default.Register<PlayWindowStateChangedMessage>(this, OnPlayWindowStateChangedMessage);
        }

        private void PlayPageTopBarControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            MainWindowProvider.ViewModel.HideMenuBar = false;

            // Removes every messenger registration this control holds.
            Messenger.Default.Unregister(this);
        }

        private void ExitButton_OnClick(object sender, RoutedEventArgs e)
        {
            MainWindowProvider.ViewModel.SetFlashObject(0);
            System.Windows.Window.GetWindow(this)?.Close();
        }

        private void MinimizedButton_OnClick(object sender, RoutedEventArgs e)
        {
            var window = this.GetContainerWindow();
            if (window == null)
            {
                return;
            }

            window.WindowState = System.Windows.WindowState.Minimized;
        }

        private bool IsWindowMaximized
        {
            get
            {
                var window = this.GetContainerWindow();

                // A missing window counts as maximized. Because of this, the drag path never calls
                // DragMove without a window, and the setter then returns early.
                return window == null || window.WindowState == System.Windows.WindowState.Maximized;
            }
            set
            {
                var window = this.GetContainerWindow();
                if (window == null)
                {
                    return;
                }

                if (value)
                {
                    window.WindowState = System.Windows.WindowState.Maximized;
                    return;
                }

                // Restoring also resets the window to 1040 × 710 and centres it on the primary
                // screen. For example, on a 1920 × 1080 screen it lands at left 440, top 185.
                window.WindowState = System.Windows.WindowState.Normal;
                window.Width = 1040;
                window.Height = 710;
                var screenWidth = SystemParameters.PrimaryScreenWidth;
                var screenHeight = SystemParameters.PrimaryScreenHeight;
                window.Left = screenWidth / 2 - window.Width / 2;
                window.Top = screenHeight / 2 - window.Height / 2;
            }
        }

        private void Bar_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A single press drags the window only when it is not maximized. A double click
            // toggles between maximized and the centred normal size. Either way the event is
            // marked handled.
            if (e.ClickCount == 1 && !IsWindowMaximized)
            {
                this.GetContainerWindow().DragMove();
            }
            else if (e.ClickCount == 2)
            {
                IsWindowMaximized = !IsWindowMaximized;
            }
            e.Handled = true;
        }

        private void ResizeButton_OnClick(object sender, RoutedEventArgs e)
        {
            IsWindowMaximized = !IsWindowMaximized;
        }

        private void OnPlayWindowStateChangedMessage(PlayWindowStateChangedMessage message)
        {
            // The button is checked for every reported state except maximized, which includes
            // minimized.
            this.ResizeButton.IsChecked = message.State != System.Windows.WindowState.Maximized;
        }

        private void BackButton_OnClick(object sender, RoutedEventArgs e)
        {
            CommonLogger.Info("logic page cleanup on click back button");

            // Finds the hosting Page, asks it to clean up if it is an ILogicPage, then navigates
            // back.
            var page = VisualTreeHelperEx.FindAncestorByType<Page>(this);

            (page as ILogicPage)?.Cleanup();

            page.NavigationService?.GoBack();
        }
    }
}
