/*
 * Runs a drop-down menu behind a toggle button, with entries for a device test, a help center, an
 * about-us page and logout. The button flips IsMenuVisible, opens or closes MenuPopup and swaps
 * its own image; the popup's Closed handler restores the normal image and usually clears the flag.
 * The device test and help center open as modal windows owned by the containing window, and both
 * are closed if the control unloads. About-us is raised as the ClickAboutUs event and logout runs
 * the bound ClickLogout command, so the host decides what each one does.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Tutor.Logic.Frog;
using Tutor.Student.Agent;
using Tutor.UI.View;

using GalaSoft.MvvmLight.Ioc;
using System.Windows.Input;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Foundation.Util.Extension;

namespace Tutor.Student.MVVM.Control
{
    public partial class MenuControl
    {
        private const string MenuButtonNormalImageUri = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/menu.normal.png";
        private const string MenuButtonCheckedImageUri = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/menu.checked.png";
        private const string DeviceCheckerTitle = "设备测试";

        /// <summary>
        /// Defaults to collapsed, so the logout entry stays hidden unless a host shows it.
        /// </summary>
        public static readonly DependencyProperty LogoutVisiableProperty
            = DependencyProperty.Register("LogoutVisiable",
                                          typeof(Visibility),
                                          typeof(MenuControl),
                                          new FrameworkPropertyMetadata(Visibility.Collapsed));

        public Visibility LogoutVisiable
        {
            get
            {
                return (Visibility)this.GetValue(LogoutVisiableProperty);
            }

            set
            {
                this.SetValue(LogoutVisiableProperty, value);
                // Also sets the Logout element directly. This happens only when the CLR setter is
                // used; bindings and styles call SetValue and skip this line.
                this.Logout.Visibility = value;
            }
        }

        public static readonly DependencyProperty IsNightModeProperty =
            DependencyProperty.Register("IsNightMode",
                                        typeof(bool),
                                        typeof(MenuControl),
                                        new FrameworkPropertyMetadata(false));

        public bool IsNightMode
        {
            get { return (bool)GetValue(IsNightModeProperty); }
            set { SetValue(IsNightModeProperty, value); }
        }

        /// <summary>
        /// Registered under the name ClickLogout, which is the name XAML bindings must use.
        /// </summary>
        public static readonly DependencyProperty ClickLogoutCommandProperty =
            DependencyProperty.Register("ClickLogout", typeof(ICommand), typeof(MenuControl));
        public ICommand ClickLogout { 
            get
            {
                return (ICommand)this.GetValue(ClickLogoutCommandProperty);
            }
            set
            {
                this.SetValue(ClickLogoutCommandProperty, value);
            }
        }

        private bool IsMenuVisible
        {
            get;
            set;
        }

        private DeviceChecker _deviceChecker;

        private HelpCenter _helpCenter;

        public MenuControl()
        {
            InitializeComponent();
        }

        private void OnDeviceChecker(object sender, RoutedEventArgs e)
        {
            // The usage event is logged only when an IEpisodeService is registered in the
            // container; the device checker opens either way.
            if (SimpleIoc.Default.IsRegistered<IEpisodeService>())
            {
                FrogHelper.AddFrogItem(LiveFrogHelper.CurrentFrogEnv(null).Click("deviceTest"));
            }

            this.PageToDeviceChecker();
        }

        private void OnHelpCenter(object sender, RoutedEventArgs e)
        {
            if (SimpleIoc.Default.IsRegistered<IEpisodeService>())
            {
                FrogHelper.AddFrogItem(LiveFrogHelper.CurrentFrogEnv(null).Click("help"));
            }

            this.PageToHelpCenter();
        }

        public event RoutedEventHandler ClickAboutUs;

        private void OnAboutUs(object sender, RoutedEventArgs e)
        {
            ClickAboutUs?.Invoke(sender, e);
        }

        private void OnLogout(object sender, RoutedEventArgs e)
        {
            // Does nothing when no command is bound. The clicked element is passed as the command
            // parameter.
            ClickLogout?.Execute(sender);
        }

        private void PageToDeviceChecker()
        {
            // ShowDialog blocks until the window closes. The reference is kept so the unload
            // handler can close it.
            this._deviceChecker = new DeviceChecker(MenuControl.DeviceCheckerTitle)
            {
                Owner = this.GetContainerWindow()
            };

            this._deviceChecker.ShowDialog();
        }

        private void PageToHelpCenter()
        {
            this._helpCenter = new HelpCenter
            {
                Owner = this.GetContainerWindow()
            };

            this._helpCenter.ShowDialog();
        }

        private void MenuControl_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Closes any window still open from the menu and drops its reference. The
            // null-conditional calls cover windows that were never opened.
            this._deviceChecker?.Close();
            this._deviceChecker = null;

            this._helpCenter?.Close();
            this._helpCenter = null;
        }

        private void MenuButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Toggles the flag, then makes the popup and the button image follow it: the checked
            // image while open, the normal one while closed.
            this.IsMenuVisible = !this.IsMenuVisible;
            this.MenuPopup.IsOpen = this.IsMenuVisible;
            this.MenuButton.NormalImage = this.IsMenuVisible ? MenuControl.MenuButtonCheckedImageUri : MenuControl.MenuButtonNormalImageUri;
            // Handling the click stops it from bubbling on to parent elements.
            e.Handled = true;
        }

        private void MenuPopup_OnClosed(object sender, EventArgs e)
        {
            // The image resets on every close, including when the popup is dismissed from
            // elsewhere.
            this.MenuButton.NormalImage = MenuControl.MenuButtonNormalImageUri;
            // If the popup closes while the button is pressed, the flag stays true. The button's
            // click handler then flips it to false and keeps the menu closed instead of reopening
            // it.
            if (this.MenuButton.IsPressed)
            {
                return;
            }

            this.IsMenuVisible = false;
        }
    }
}
