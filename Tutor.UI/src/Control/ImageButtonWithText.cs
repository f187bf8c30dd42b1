/* A button with an image and a caption; TextBlockFontSize sets the size of the caption text, and Clicked tells handlers that an earlier click is still being handled. */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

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
        /// True from the end of a click until the dispatcher has handled the input queued behind it,
        /// so a handler can ignore repeated clicks while a click is being handled.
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
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => Clicked = false));
        }

        private static void OnTextBlockFontSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ImageButtonWithText)d).FontSize = (double)e.NewValue;
        }
    }
}
