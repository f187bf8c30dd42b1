/* A button drawn as an image: NormalImage, HoverImage and PressedImage are image URIs picked by the button's state. */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Tutor.UI.Control
{
    public class ImageButton : Button
    {
        /// <summary>
        /// These hold URI strings rather than brushes; any change reruns UpdateImage, which turns
        /// the chosen string into a bitmap.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register("NormalImage", typeof(string), typeof(ImageButton), new PropertyMetadata(null, OnImageChanged));

        public static readonly DependencyProperty HoverImageProperty =
            DependencyProperty.Register("HoverImage", typeof(string), typeof(ImageButton), new PropertyMetadata(null, OnImageChanged));

        public static readonly DependencyProperty PressedImageProperty =
            DependencyProperty.Register("PressedImage", typeof(string), typeof(ImageButton), new PropertyMetadata(null, OnImageChanged));

        /// <summary>
        /// The bitmap actually shown: only UpdateImage sets it and the template's Image binds to
        /// it, so the three public properties are never bound directly.
        /// </summary>
        private static readonly DependencyProperty CurrentImageProperty =
            DependencyProperty.Register("CurrentImage", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null));

        /// <summary>
        /// The image is part of the template, so its TemplatedParent is this button.
        /// </summary>
        public ImageButton()
        {
            var image = new FrameworkElementFactory(typeof(Image));
            // Stretch.None draws the bitmap at its own pixel size, so the button's layout size
            // follows the image.
            image.SetValue(Image.StretchProperty, Stretch.None);
            image.SetValue(Image.SourceProperty, new TemplateBindingExtension(CurrentImageProperty));
            var border = new FrameworkElementFactory(typeof(Border));
            // A transparent rather than null background makes the whole border hit-testable, so
            // clicks on see-through parts of the image still reach the button.
            border.SetValue(Border.BackgroundProperty, Brushes.Transparent);
            border.AppendChild(image);
            // This is a local value, so a Template set by a Style is outranked by it; a different
            // look has to set Template on the button itself.
            Template = new ControlTemplate(typeof(ImageButton)) { VisualTree = border };
        }

        public string NormalImage
        {
            get { return (string)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public string HoverImage
        {
            get { return (string)GetValue(HoverImageProperty); }
            set { SetValue(HoverImageProperty, value); }
        }

        public string PressedImage
        {
            get { return (string)GetValue(PressedImageProperty); }
            set { SetValue(PressedImageProperty, value); }
        }

        private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ImageButton)d).UpdateImage();
        }

        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            UpdateImage();
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            UpdateImage();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            UpdateImage();
        }

        /// <summary>
        /// The pressed image wins over the hover image, and a state without its own image shows
        /// the normal one.
        /// </summary>
        private void UpdateImage()
        {
            var uri = NormalImage;
            // Example: pressed with an empty PressedImage while the mouse is over and HoverImage
            // is set skips this branch and shows HoverImage below.
            if (IsPressed && !string.IsNullOrEmpty(PressedImage))
            {
                uri = PressedImage;
            }
            else if (IsMouseOver && !string.IsNullOrEmpty(HoverImage))
            {
                uri = HoverImage;
            }
            // A new BitmapImage is built on every call even for an unchanged URI, and an empty
            // NormalImage with no override clears the image.
            SetValue(CurrentImageProperty, string.IsNullOrEmpty(uri) ? null : new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute)));
        }
    }
}
