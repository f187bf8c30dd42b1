// Stand-in for Xceed.Wpf.Toolkit (outside code no registry serves): only the members this project calls.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register(
            nameof(Watermark), typeof(object), typeof(WatermarkTextBox), new PropertyMetadata(null, (d, e) => ((WatermarkTextBox)d).UpdateWatermark()));

        private WatermarkAdorner _adorner;

        public WatermarkTextBox()
        {
            Loaded += (sender, e) => UpdateWatermark();
            TextChanged += (sender, e) => UpdateWatermark();
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        private void UpdateWatermark()
        {
            if (_adorner == null)
            {
                var layer = AdornerLayer.GetAdornerLayer(this);
                if (layer == null)
                {
                    return;
                }
                _adorner = new WatermarkAdorner(this);
                layer.Add(_adorner);
            }
            // The watermark stays visible while the box has focus, unlike the toolkit control,
            // which hides it on focus by default.
            _adorner.Visibility = Watermark != null && string.IsNullOrEmpty(Text) ? Visibility.Visible : Visibility.Collapsed;
            _adorner.InvalidateVisual();
        }

        private sealed class WatermarkAdorner : Adorner
        {
            private readonly WatermarkTextBox _textBox;

            public WatermarkAdorner(WatermarkTextBox textBox) : base(textBox)
            {
                _textBox = textBox;
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                // A non-text Watermark is drawn as gray ToString text, where the toolkit presents
                // it as content.
                var text = new FormattedText(
                    _textBox.Watermark?.ToString() ?? string.Empty,
                    CultureInfo.CurrentUICulture,
                    _textBox.FlowDirection,
                    new Typeface(_textBox.FontFamily, _textBox.FontStyle, _textBox.FontWeight, _textBox.FontStretch),
                    _textBox.FontSize,
                    Brushes.Gray,
                    VisualTreeHelper.GetDpi(_textBox).PixelsPerDip);
                var origin = new Point(
                    _textBox.BorderThickness.Left + _textBox.Padding.Left + 2,
                    Math.Max(0, (_textBox.ActualHeight - text.Height) / 2));
                drawingContext.DrawText(text, origin);
            }
        }
    }
}
