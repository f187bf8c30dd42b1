/* A button whose background is an image brush picked by its state: NormalImage, HoverImage or PressedImage. */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Tutor.UI.Control
{
    public class ImageBackgroundButton : Button
    {
        /// <summary>
        /// All three properties share OnImageChanged, so setting any of them, from code or markup,
        /// updates Background at once instead of waiting for the next mouse event.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.Register("NormalImage", typeof(Brush), typeof(ImageBackgroundButton), new PropertyMetadata(null, OnImageChanged));

        public static readonly DependencyProperty HoverImageProperty =
            DependencyProperty.Register("HoverImage", typeof(Brush), typeof(ImageBackgroundButton), new PropertyMetadata(null, OnImageChanged));

        public static readonly DependencyProperty PressedImageProperty =
            DependencyProperty.Register("PressedImage", typeof(Brush), typeof(ImageBackgroundButton), new PropertyMetadata(null, OnImageChanged));

        public Brush NormalImage
        {
            get { return (Brush)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public Brush HoverImage
        {
            get { return (Brush)GetValue(HoverImageProperty); }
            set { SetValue(HoverImageProperty, value); }
        }

        public Brush PressedImage
        {
            get { return (Brush)GetValue(PressedImageProperty); }
            set { SetValue(PressedImageProperty, value); }
        }

        private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ImageBackgroundButton)d).UpdateBackground();
        }

        /// <summary>
        /// Pressing and releasing both land here; base runs first, and IsPressed already holds the
        /// new state when UpdateBackground reads it.
        /// </summary>
        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            UpdateBackground();
        }

        /// <summary>
        /// Enter and leave re-pick the brush so the hover image shows and goes away; while the
        /// button is pressed the pressed image still wins.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            UpdateBackground();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            UpdateBackground();
        }

        private void UpdateBackground()
        {
            // Pressed beats hover beats normal, with no fallback between them: hovering over a
            // button whose HoverImage is null picks null here.
            var image = IsPressed ? PressedImage : IsMouseOver ? HoverImage : NormalImage;
            // A null pick leaves Background as it was, so in that hover case the last brush set,
            // such as NormalImage, simply stays shown.
            if (image != null)
            {
                Background = image;
            }
        }
    }
}
