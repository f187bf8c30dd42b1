/* A button with an image and a caption; TextBlockFontSize sets the size of the caption text, and Clicked tells handlers that an earlier click was already handled. */
using System.Windows;
using System.Windows.Controls;

namespace Tutor.UI.Control
{
    public class ImageButtonWithText : Button
    {
        public static readonly DependencyProperty TextBlockFontSizeProperty =
            DependencyProperty.Register("TextBlockFontSize", typeof(double), typeof(ImageButtonWithText),
                new PropertyMetadata(SystemFonts.MessageFontSize, OnTextBlockFontSizeChanged));

        public ImageButtonWithText()
        {
            Unloaded += (sender, e) => Clicked = false;
        }

        /// <summary>
        /// True from the end of the first click until the button is unloaded, so a handler can
        /// ignore repeated clicks while its page stays shown.
        /// </summary>
        public bool Clicked { get; private set; }

        public double TextBlockFontSize
        {
            get { return (double)GetValue(TextBlockFontSizeProperty); }
            set { SetValue(TextBlockFontSizeProperty, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            Clicked = true;
        }

        private static void OnTextBlockFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ImageButtonWithText)d).FontSize = (double)e.NewValue;
        }
    }
}
