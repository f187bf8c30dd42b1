/*
 * Shows an image fetched by id, with settable border brush, background and hint font size. Setting
 * ImageId makes the view model load the image at the control's Width and Height. The reload button
 * repeats the load at ControlRoot's size. The constructor creates the view model and makes it the
 * DataContext before the XAML is built.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Tutor.UI.Control
{
    public partial class ImageCellControl : UserControl
    {
        public static readonly DependencyProperty ImageIdProperty = DependencyProperty.Register("ImageId",
            typeof(string), typeof(ImageCellControl), new PropertyMetadata(string.Empty, OnImageIdChanged));

        public string ImageId
        {
            get { return (string) GetValue(ImageIdProperty); }
            set { SetValue(ImageIdProperty, value); }
        }

        public static readonly DependencyProperty NormalBorderBrushProperty =
            DependencyProperty.Register("NormalBorderBrush", typeof(SolidColorBrush), typeof(ImageCellControl),
                new FrameworkPropertyMetadata(Brushes.Transparent));

        public SolidColorBrush NormalBorderBrush
        {
            get { return (SolidColorBrush)GetValue(NormalBorderBrushProperty); }
            set { SetValue(NormalBorderBrushProperty, value); }
        }

        public static readonly DependencyProperty NormalBackgroundProperty =
            DependencyProperty.Register("NormalBackground", typeof(SolidColorBrush), typeof(ImageCellControl),
                new FrameworkPropertyMetadata(Brushes.Transparent));
        public SolidColorBrush NormalBackground
        {
            get { return (SolidColorBrush)GetValue(NormalBackgroundProperty); }
            set { SetValue(NormalBackgroundProperty, value); }
        }

        public static readonly DependencyProperty HintFontSizeProperty =
            DependencyProperty.Register("HintFontSize", typeof(double), typeof(ImageCellControl),new PropertyMetadata(12d));
        public double HintFontSize
        {
            get { return (double)GetValue(HintFontSizeProperty); }
            set { SetValue(HintFontSizeProperty, value); }
        }

        /// <summary>
        /// Runs only when the stored value actually changes, so assigning the same id again does
        /// not reload. Width and Height are truncated to int before being passed as the requested
        /// image size.
        /// </summary>
        private static void OnImageIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ImageCellControl;
            control?.Context.LoadImage(control.ImageId, (int)control.Width, (int)control.Height);
        }

        public ImageCellViewModel Context { get; set; }

        public ImageCellControl()
        {
            // Assigned before InitializeComponent so bindings created while the XAML loads already
            // find the view model as DataContext.
            DataContext = Context = new ImageCellViewModel();
            InitializeComponent();
        }

        /// <summary>
        /// Calls LoadImage directly, so it reloads even though ImageId is unchanged; the size comes
        /// from ControlRoot rather than from this control's own Width and Height.
        /// </summary>
        private void ReloadButton_OnClick(object sender, RoutedEventArgs e)
        {
            Context.LoadImage(ImageId, (int)ControlRoot.Width, (int)ControlRoot.Height);
        }
    }
}
