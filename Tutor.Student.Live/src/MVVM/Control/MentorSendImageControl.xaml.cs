/*
 * Lets the user paste an image while a toggleable popup is open, and hands the accepted bitmap to
 * the MentorSendImageViewModel in DataContext. The send button flips a private flag, the popup's
 * IsOpen and the button icon together. It also focuses this control so its PreviewKeyDown sees
 * Ctrl+V. A paste takes a clipboard bitmap, or else the last picture inside clipboard RTF. Images
 * larger than the holder are rejected with a blinking hint; otherwise the image is stored on the
 * view model, which can close the popup through CloseImagePopupAction.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using DCSoft.RTF;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.UI.Control;
using Clipboard = System.Windows.Clipboard;

namespace Tutor.Student.MVVM.Control
{
    public partial class MentorSendImageControl
    {
        public MentorSendImageViewModel Context
        {
            get
            {
                return DataContext as MentorSendImageViewModel;
            }
        }

        public static readonly DependencyProperty IsNightModeProperty =
            DependencyProperty.Register("IsNightMode", typeof(bool),
                typeof(MentorSendImageControl), new FrameworkPropertyMetadata(false));
        public bool IsNightMode
        {
            get { return (bool)GetValue(IsNightModeProperty); }
            set { SetValue(IsNightModeProperty, value); }
        }

        public static readonly DependencyProperty IsBanedProperty =
           DependencyProperty.Register("IsBaned", typeof(bool),
               typeof(MentorSendImageControl), new PropertyMetadata(false));

        public bool IsBaned
        {
            get { return (bool)GetValue(IsBanedProperty); }
            set { SetValue(IsBanedProperty, value); }
        }

        private const string SendImageButtonNormalImageUri = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/send.image.normal.png";
        private const string SendImageButtonCheckedImageUri = "pack://application:,,,/Tutor.Student.Live;component/Resource/Image/send.image.checked.png";

        /// <summary>
        /// Mirrors ImagePopup.IsOpen; paste is ignored while it is false.
        /// </summary>
        private bool _isImagePopupVisible;

        public MentorSendImageControl()
        {
            InitializeComponent();
        }

        private void MentorSendImageControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Context == null)
                return;

            Context.CloseImagePopupAction += CloseImagePopup;
        }

        private void SendImageButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Focus must be inside this control for the Ctrl+V preview handler to fire.
            Keyboard.Focus(this);

            Context.Reset();
            _isImagePopupVisible = !_isImagePopupVisible;
            ImagePopup.IsOpen = _isImagePopupVisible;
            SendImageButton.NormalImage = _isImagePopupVisible ? SendImageButtonCheckedImageUri : SendImageButtonNormalImageUri;

            e.Handled = true;
        }

        private void ImagePopup_OnClosed(object sender, EventArgs e)
        {
            // If the popup closes while the button is held down, the click handler that follows
            // flips the flag itself. Resetting it here first would make that click reopen the
            // popup.
            if (SendImageButton.IsPressed)
                return;

            Keyboard.ClearFocus();

            _isImagePopupVisible = false;
            SendImageButton.NormalImage = SendImageButtonNormalImageUri;
        }

        private void CloseImagePopup(object sender, EventArgs e)
        {
            // Setting IsOpen to false raises Closed, where the flag and icon are reset.
            ImagePopup.IsOpen = false;
        }

        private void MentorSendImageControl_OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var key = e.Key;
            // Modifiers is masked, so Ctrl+Shift+V also matches; the key event is not marked
            // handled.
            if(key == Key.V && ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                HandlePasteImage();
            }
        }

        private void HandlePasteImage()
        {
            // Only one image at a time: a paste is ignored while the popup is closed or
            // Context.Image is already set.
            if (!_isImagePopupVisible)
                return;

            if (Context.Image != null)
                return;

            var copiedImage = this.GetImageFromClipboard();
            if (copiedImage == null)
                return;
            else
            {
                // Either dimension over the holder's DpiUtils-scaled size rejects the image. For
                // example, a 400 by 200 image against a 300 by 300 holder blinks the hint and
                // leaves Context.Image null.
                if (copiedImage.Width > DpiUtils.GetScaledWidth(ImageHolder.ActualWidth) || copiedImage.Height > DpiUtils.GetScaledHeight(ImageHolder.ActualHeight))
                {
                    ShowImageSizeHintAnimation();
                    return;
                }

                Context.SendHintText = "请预览效果";
                Context.Image = copiedImage;
            }
        }

        private BitmapSource GetImageFromClipboard()
        {
            try
            {
                if (Clipboard.ContainsImage())
                    return Clipboard.GetImage();
                else
                {
                    if (Clipboard.ContainsData(DataFormats.Rtf))
                    {
                        var clipboardData = (string)Clipboard.GetData(DataFormats.Rtf);
                        var rtfDocument = new RTFDomDocument();
                        // Load runs inside the writer's using block because disposing the
                        // StreamWriter also closes the MemoryStream. The flush and the rewind to 0
                        // let Load read the text from the start.
                        using (var memoryStream = new System.IO.MemoryStream())
                        {
                            using (var sw = new System.IO.StreamWriter(memoryStream))
                            {
                                sw.Write(clipboardData);
                                sw.Flush();
                                memoryStream.Position = 0;
                                rtfDocument.Load(memoryStream);
                            }
                        }
                        return GetLastImageFromElement(rtfDocument);
                    }
                }
            }
            catch(Exception ex)
            {
                CommonLogger.Warn(ex, "Clipboard image data parse failed");
            }

            return null;
        }

        /// <summary>
        /// Searches depth-first with children visited last to first, so the first hit is the last
        /// picture in document order. With images A then B, B is returned; if there is no image,
        /// null is returned.
        /// </summary>
        private BitmapImage GetLastImageFromElement(RTFDomElement element)
        {
            if (element is RTFDomImage)
            {
                return ImageUtility.ToBitmapImage((element as RTFDomImage).Data);
            }
            else
            {
                foreach (var subElement in element.Elements.ToArray().Reverse())
                {
                    var image = GetLastImageFromElement(subElement);
                    if (image != null)
                        return image;
                }
            }
            return null;
        }

        /// <summary>
        /// Blinks the hint's opacity linearly 1, 0, 1, 0, 1 in 0.3 s steps, then holds 1 until 1.5
        /// s.
        /// </summary>
        public void ShowImageSizeHintAnimation()
        {
            var doubleAnimation = new DoubleAnimationUsingKeyFrames();
            doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(1.5));
            doubleAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, TimeSpan.FromSeconds(0)));
            doubleAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, TimeSpan.FromSeconds(0.3)));
            doubleAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, TimeSpan.FromSeconds(0.6)));
            doubleAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(0.0, TimeSpan.FromSeconds(0.9)));
            doubleAnimation.KeyFrames.Add(new LinearDoubleKeyFrame(1.0, TimeSpan.FromSeconds(1.2)));
            ImageSizeHintTextBlock.BeginAnimation(UIElement.OpacityProperty, doubleAnimation);
        }
    }
}
