/*
 * Runs the device check window around a DeviceCheckerViewModel that it creates as its own data
 * context. Once the native window exists it hooks the message loop, so a device change message
 * makes the view model re-enumerate devices. While the window is loaded its owner ignores mouse
 * input. Closing stops the tests, saves the device configuration and removes the hook. Dragging
 * with the left button moves the window only near the title.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Tutor.Foundation.NativeApi;
using Tutor.Logic.Table;
using Tutor.UI.Control;

namespace Tutor.UI.View
{
    public partial class DeviceChecker : Window
    {
        private HwndSource Source { get; set; }
        private DeviceCheckerViewModel Context { get; set; }
        private ScrollDragger ScrollDragger { get; set; }

        public string DeviceCheckerTitle { get; set; }

        public DeviceChecker(string deviceCheckerTitle)
        {
            DeviceCheckerTitle = deviceCheckerTitle;
            DataContext = Context = new DeviceCheckerViewModel();
            InitializeComponent();
            ScrollDragger = new ScrollDragger(AudioList, 1.0);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            Source = PresentationSource.FromVisual(this) as HwndSource;
            // The HwndSource exists only after the source is initialized, so the hook cannot be
            // added in the constructor; OnClosed removes it again.
            Source?.AddHook(WndProc);
        }

        protected override void OnClosed(EventArgs e)
        {
            Context.Cleanup();
            DeviceConfig.Save();
            ScrollDragger?.Dispose();
            Source?.RemoveHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            WindowMessage windowMessage = (WindowMessage) msg;
            if (windowMessage == WindowMessage.WM_DEVICECHANGE)
            {
                Context.OnDeviceChanged();
                // Copies the tab control's current index back into the view model's
                // SelectedTabIndex after the device refresh has been scheduled.
                Context.SelectedTabIndex = DeviceCheckerTabControl.SelectedIndex;
            }

            // handled is never set, so every message, device changes included, still goes on to
            // default processing.
            return IntPtr.Zero;
        }

        private void OnCloseButton(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnPageLoaded(object sender, RoutedEventArgs e)
        {
            // Needs an Owner set before showing; OnPageUnloaded restores hit testing on the owner.
            Owner.IsHitTestVisible = false;
            Context.InitDevices();
        }

        private void OnPageUnloaded(object sender, RoutedEventArgs e)
        {
            Owner.IsHitTestVisible = true;
        }

        private void OnCameraTabGotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;
            Point currentPoint = e.GetPosition(this);
            Point borderPoint = CheckerTitle.TranslatePoint(
                new Point(CheckerTitle.ActualWidth + 20, CheckerTitle.ActualHeight + 20), this);

            // Drags only inside the title block plus 20 pixels to its right and bottom, e.g. a
            // 100x20 title placed at (20,10) gives a corner of (140,50), so a press at (130,45)
            // drags and one at (150,45) does not.
            if (!(currentPoint.X > borderPoint.X) && !(currentPoint.Y > borderPoint.Y))
                DragMove();
        }
    }
}
